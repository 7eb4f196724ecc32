/*
 * Scene tests for light-reactive objects: each places lamps with the Lamp helper, then moves,
 * recolours, dims, disables or destroys them, steps frames, and checks how renderers, colliders,
 * navmesh obstacles and child objects respond. Light below an object's lightTreshold is expected
 * to count as darkness. Because most responses are gradual, assertions sample partway through a
 * fade as well as after it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;

public class LightObjectTests : SceneTest
{
    [Fact]
    public void BlocAppearFadesInUnderLightAndOutInDarkness()
    {
        GameObject bloc = Make("Bloc", Vector3.zero, null, typeof(MeshRenderer), typeof(BoxCollider));
        // With threshold 1 and isVisibleWhenNighted false, the block starts hidden in the unlit
        // scene.
        BlocAppear appear = Add<BlocAppear>(bloc, b => { b.lightTreshold = 1; b.isVisibleWhenNighted = false; });
        bloc.SetActive(true);
        Renderer rend = bloc.GetComponent<Renderer>();
        PlayerLoop.Run(5);
        Assert.False(rend.enabled);

        // Lit by a cyan lamp 0.8 away, the block is near half alpha after 25 frames and fully
        // opaque after 30 more.
        GameObject lamp = Lamp(new Vector3(0.8f, 0, 0), Color.cyan);
        PlayerLoop.Run(25);
        Assert.True(rend.enabled);
        Assert.InRange(rend.material.color.a, 0.4f, 0.6f);
        PlayerLoop.Run(30);
        Assert.Equal(1f, rend.material.color.a);

        Object.Destroy(lamp);
        // Removing the lamp reverses the fade down to zero alpha.
        PlayerLoop.Run(60);
        Assert.Equal(0f, rend.material.color.a);

        // A light under lightTreshold acts as darkness.
        appear.lightTreshold = 2;
        Lamp(Vector3.zero, Color.cyan, 1);
        PlayerLoop.Run(30);
        Assert.Equal(0f, rend.material.color.a);
    }

    [Fact]
    public void InvisibleBridgeShowsUnderLightAndDropsThePlayerWhenTheLightLeaves()
    {
        // The player stands over Bloc1, lit from the first frame.
        GameObject player = Player(new Vector3(1.2f, 1.5f, 0.3f));
        // The lamp at x 0.5 sits between the blocks at x 0 and 1, so both are lit.
        GameObject lamp = Lamp(new Vector3(0.5f, 0, 0), Color.cyan);
        // The bridge root's NavMeshObstacle stays off while the blocks are lit and comes back once
        // they go dark.
        GameObject bridge = Make("Pont", Vector3.zero, null, typeof(NavMeshObstacle), typeof(PontInvisibleController));
        Renderer[] blocks = new Renderer[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject block = Make("Bloc" + i, new Vector3(i, 0, 0), bridge.transform, typeof(MeshRenderer), typeof(BoxCollider));
            Add<PontInvisibleBlock>(block, b => { b.lightTreshold = 1; b.isVisibleWhenNighted = false; });
            blocks[i] = block.GetComponent<Renderer>();
            block.SetActive(true);
        }
        bridge.SetActive(true);
        NavMeshObstacle obstacle = bridge.GetComponent<NavMeshObstacle>();
        PlayerLoop.Run(60);
        Assert.False(obstacle.enabled);
        Assert.All(blocks, b => Assert.Equal(1f, b.material.color.a));
        Assert.False(Dead(player));

        // The light leaves: the obstacle is back and the player over Bloc1 falls.
        Object.Destroy(lamp);
        PlayerLoop.Run(3);
        Assert.True(obstacle.enabled);
        Assert.True(Dead(player));
    }

    [Fact]
    public void BlocEmissionControlTakesTheColourOfItsLight()
    {
        // No threshold is set: the emission copies the colour of the light on the block and
        // follows a change of that colour within one frame.
        GameObject bloc = Make("Bloc", Vector3.zero, null, typeof(MeshRenderer), typeof(BoxCollider), typeof(BlocEmissionControl));
        bloc.SetActive(true);
        Material material = bloc.GetComponent<Renderer>().material;
        GameObject lamp = Lamp(Vector3.zero, Color.magenta);
        PlayerLoop.Run(2);
        Assert.Equal(Color.magenta, material.GetColor("_EmissionColor"));

        lamp.GetComponent<Light>().color = Color.yellow;
        PlayerLoop.Run(1);
        Assert.Equal(Color.yellow, material.GetColor("_EmissionColor"));
    }

    [Fact]
    public void CubeAppearingShowsItsChildOnlyUnderAPositiveLightAndCubeDisappearingHidesIt()
    {
        GameObject appearing = Make("Appearing", Vector3.zero, null, typeof(BoxCollider), typeof(CubeAppearing));
        GameObject shown = Make("Shown", Vector3.zero, appearing.transform);
        GameObject disappearing = Make("Disappearing", new Vector3(10, 0, 0), null, typeof(BoxCollider), typeof(CubeDisappearing));
        GameObject hidden = Make("Hidden", new Vector3(10, 0, 0), disappearing.transform);
        // Children are set active before their parents, so when each parent turns on, its child is
        // already active in its own right.
        foreach (GameObject go in new[] { shown, appearing, hidden, disappearing })
        {
            go.SetActive(true);
        }
        PlayerLoop.Run(2);
        Assert.False(shown.activeSelf);
        Assert.True(hidden.activeSelf);

        // A light of intensity 0 has priority 0: it lights the cube without showing the child.
        Light weak = Lamp(Vector3.zero, Color.cyan, 0).GetComponent<Light>();
        PlayerLoop.Run(2);
        Assert.True(appearing.GetComponent<CubeAppearing>().boolLight());
        Assert.False(shown.activeSelf);

        weak.intensity = 1;
        // This lamp lights the CubeDisappearing at x 10, which hides its child: the opposite of
        // CubeAppearing.
        Light other = Lamp(new Vector3(10, 0, 0), Color.cyan).GetComponent<Light>();
        PlayerLoop.Run(2);
        Assert.True(shown.activeSelf);
        Assert.False(hidden.activeSelf);

        Object.Destroy(weak.gameObject);
        Object.Destroy(other.gameObject);
        // With both lamps gone, each cube returns to its unlit state within three frames.
        PlayerLoop.Run(3);
        Assert.False(shown.activeSelf);
        Assert.True(hidden.activeSelf);
    }

    [Fact]
    public void AnimationDestructurationBreaksIntoCubesThatJitterThenFlyOffAndVanish()
    {
        // CubeMoving marks each piece the wall breaks into, so FindObjectsOfType can count them.
        GameObject cube = PlayerLoop.Prefab("Cube");
        cube.AddComponent<CubeMoving>();
        cube.AddComponent<MeshRenderer>();
        cube.AddComponent<Rigidbody>();
        GameObject wall = Make("Mur", Vector3.zero, null, typeof(MeshRenderer), typeof(BoxCollider));
        // A subdivision of 2 splits the wall into 2 × 2 × 2 = 8 cubes of scale 0.5, as the checks
        // below expect.
        Add<AnimationDestructuration>(wall, a => { a.cube = cube; a.subdivision = 2; a.preExplosionTime = 0.5f; a.lifeTime = 0.4f; a.color = Color.magenta; });
        wall.SetActive(true);
        Renderer rend = wall.GetComponent<Renderer>();

        // Under lightTreshold the light acts as darkness.
        Light lamp = Lamp(new Vector3(0.8f, 0, 0), Color.cyan, 0.4f).GetComponent<Light>();
        PlayerLoop.Run(5);
        Assert.True(rend.enabled);
        Assert.Empty(Object.FindObjectsOfType<CubeMoving>());

        lamp.intensity = 1;
        PlayerLoop.Run(5);
        CubeMoving[] cubes = Object.FindObjectsOfType<CubeMoving>();
        Assert.Equal(8, cubes.Length);
        Assert.False(rend.enabled);
        Assert.All(cubes, c => Assert.Equal(Color.magenta, c.GetComponent<Renderer>().material.GetColor("_EmissionColor")));
        Assert.All(cubes, c => Assert.Equal(0.5f, c.transform.localScale.x, 3));
        Vector3[] before = cubes.Select(c => c.transform.position).ToArray();
        PlayerLoop.Run(1);
        // A frame later at least one cube has moved: lit but before preExplosionTime, the pieces
        // jitter.
        Assert.Contains(cubes, c => c.transform.position != before[System.Array.IndexOf(cubes, c)]);

        // Darkness before preExplosionTime shows the wall again and stills the cubes.
        lamp.enabled = false;
        PlayerLoop.Run(2);
        before = cubes.Select(c => c.transform.position).ToArray();
        PlayerLoop.Run(2);
        Assert.True(rend.enabled);
        Assert.Equal(before, cubes.Select(c => c.transform.position).ToArray());
        // Stilled, each cube stands on its own point of the grid centred on the wall.
        float[] grid = { -0.25f, 0.25f };
        // Eight distinct points on the ±0.25 grid are the centres of the eight half-size cubes of
        // a unit wall at the origin.
        Assert.Equal(8, before.Distinct().Count());
        Assert.All(before, p => Assert.True(grid.Contains(p.x) && grid.Contains(p.y) && grid.Contains(p.z)));

        // The time spent lit adds up: past preExplosionTime the cubes fly off, shrink and go.
        lamp.enabled = true;
        // The lit time before the dark spell plus these 25 frames passes the 0.5 s
        // preExplosionTime.
        PlayerLoop.Run(25);
        Assert.True(wall == null);
        Assert.All(cubes, c => Assert.True(c.transform.localScale.x < 0.5f));
        Assert.All(cubes, c => Assert.NotEqual(before[System.Array.IndexOf(cubes, c)], c.transform.position));
        PlayerLoop.Run(20);
        // Twenty more frames exceed the 0.4 s lifeTime, and every cube is gone.
        Assert.Empty(Object.FindObjectsOfType<CubeMoving>());
    }

    [Fact]
    public void EndLevelLoadsItsSceneWhenThePlayerTouchesIt()
    {
        GameObject end = Make("Fin", Vector3.zero, null, typeof(BoxCollider));
        Add<EndLevel>(end, e => e.sceneToLoad = 3);
        end.SetActive(true);
        // A collider that is not the player touches the end, and the scene stays at build index 0.
        Make("Rocher", new Vector3(0.5f, 0, 0), null, typeof(BoxCollider)).SetActive(true);
        PlayerLoop.Run(2);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);

        // At x -0.5 the player touches the end's unit box at its edge.
        Player(new Vector3(-0.5f, 0, 0));
        PlayerLoop.Run(1);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
    }
}
