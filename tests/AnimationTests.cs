/*
 * Drives the animation components frame by frame in a fresh scene and checks how they move, turn
 * and scale, what colour they emit and when they are destroyed. Each test builds its objects
 * through the SceneTest helpers and fills a component's fields before it wakes. It then advances
 * the shared PlayerLoop, with Run for a count of frames or Frame for one, and asserts on
 * transforms, materials and component fields. The timings in these tests read each frame as 0.02
 * s, so 50 frames make one second.
 */
using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class AnimationTests : SceneTest
{
    /// <summary>
    /// The listed components are added first, so T finds them when it wakes. set runs while the
    /// object is still inactive, and the object is switched on only afterwards, so T wakes with its
    /// fields already filled. A null set leaves T's defaults.
    /// </summary>
    static T Thing<T>(Vector3 position, Action<T> set, params Type[] components) where T : Component
    {
        GameObject go = Make(typeof(T).Name, position, null, components);
        T thing = Add(go, set);
        go.SetActive(true);
        return thing;
    }

    /// <summary>
    /// Make parents the child before placing it, so the position given is in world space.
    /// </summary>
    static Transform Child(Component parent, Vector3 position)
    {
        GameObject child = Make("Enfant", position, parent.transform);
        child.SetActive(true);
        return child.transform;
    }

    /// <summary>
    /// This is a template for EmissionCube to copy. Every cube it emits carries a CubeMoving, which
    /// is how the emission test finds and counts them.
    /// </summary>
    static GameObject CubePrefab()
    {
        GameObject cube = PlayerLoop.Prefab("Cube");
        cube.AddComponent<CubeMoving>();
        cube.AddComponent<MeshRenderer>();
        cube.AddComponent<Rigidbody>();
        return cube;
    }

    [Fact]
    public void DragonIsDrawnToALightFleesWhenNearAndShiftsItsColour()
    {
        GameObject start = new GameObject("Depart");
        var dragon = Thing<AnimationDragon>(Vector3.zero, d => { d.ObjStart = start; d.distanceDetection = 1; d.timeForColorChange = 0.2f; d.timeColorStay = 0.1f; }, typeof(MeshRenderer), typeof(BoxCollider));
        GameObject lamp = Lamp(new Vector3(6, 0, 0), Color.cyan);
        // A 14 by 4 by 4 box centred at x = 6 spans x from -1 to 13, so the dragon at the origin
        // starts inside the lamp's trigger.
        lamp.GetComponent<BoxCollider>().size = new Vector3(14, 4, 4);
        Material material = dragon.GetComponent<Renderer>().material;
        PlayerLoop.Run(10);
        // After ten frames the dragon's emission must be thirty times the lamp's cyan, so it takes
        // its colour from the light it is in.
        Assert.True(30 * Color.cyan == material.GetColor("_EmissionColor"));
        // It faces the light it flies to.
        Near((lamp.transform.position - dragon.transform.position).normalized, dragon.transform.rotation * Vector3.forward);
        // nearest starts at 10, above the lamp's 6 units. The loop stops at distance 1 or after
        // 300 frames, and the assert tells the two apart.
        float nearest = 10;
        int frame = 0;
        while (nearest > 1 && frame++ < 300)
        {
            PlayerLoop.Frame();
            nearest = Math.Min(nearest, (dragon.transform.position - lamp.transform.position).magnitude);
        }
        Assert.True(nearest <= 1);
        // Its colour then moves among the three firefly colours.
        Color[] palette = { Color.cyan, Color.yellow, Color.magenta };
        var seen = new System.Collections.Generic.HashSet<int>();
        for (int i = 0; i < 150; i++)
        {
            PlayerLoop.Frame();
            // FindAll gives the palette indices whose colour, times 300, the emission matches on
            // this frame. UnionWith gathers them over the 150 frames, so two distinct entries
            // prove the colour changed.
            seen.UnionWith(Array.FindAll(new[] { 0, 1, 2 }, k => 300 * palette[k] == material.GetColor("_EmissionColor")));
        }
        Assert.True(seen.Count >= 2);
        // Being more than 1.5 away after getting within 1 shows the dragon left the light.
        Assert.True((dragon.transform.position - lamp.transform.position).magnitude > 1.5f);

        // With dispersion under distanceDetection it still flees, and does not settle on the light.
        dragon.dispersion = 0.5f;
        // The first 200 frames are not measured, only the 100 after them.
        PlayerLoop.Run(200);
        float far = 0;
        for (int i = 0; i < 100; i++)
        {
            PlayerLoop.Frame();
            // Each frame adds a hundredth of the distance, so far ends as the mean over 100
            // frames, and a mean above 0.5 means the dragon is not sitting on the lamp.
            far += (dragon.transform.position - lamp.transform.position).magnitude / 100;
        }
        Assert.True(far > 0.5f);
    }

    [Fact]
    public void DragonTargetFliesToItsPointCirclesAndShrinksAwayOnDeath()
    {
        // The dragon starts 10 units left of the target given below, and its fields keep their
        // defaults.
        var dragon = Thing<AnimationDragonTargetPos>(new Vector3(-5, 0, 0), null, typeof(MeshRenderer));
        PlayerLoop.Run(1);
        // setColor needs no frame to take effect, because the assert reads the material right
        // after the call.
        dragon.setColor(Color.red);
        Assert.Equal(Color.red, dragon.GetComponent<Renderer>().material.GetColor("_EmissionColor"));
        dragon.setTargetPosition(new Vector3(5, 0, 0));
        // Death is asked for before arrival. The scale is still one five frames later and drops
        // under 0.1 only after arrival.
        dragon.setDeath(true);
        PlayerLoop.Run(5);
        Assert.Equal(Vector3.one, dragon.transform.localScale);
        int frame = 0;
        // Waits up to 200 frames for getArrived. The arrival point checked next is (4.1, 0, -1),
        // beside the target (5, 0, 0) rather than on it.
        while (!dragon.getArrived() && frame++ < 200)
        {
            PlayerLoop.Frame();
        }
        Assert.True((dragon.transform.position - new Vector3(4.1f, 0, -1)).magnitude < 0.5f);
        float height = dragon.transform.position.y;
        PlayerLoop.Run(50);
        // The height holds to four places over 50 frames of circling, so the circle is flat while
        // the dragon shrinks.
        Assert.Equal(height, dragon.transform.position.y, 4);
        Assert.True(dragon.transform.localScale.x < 0.1f);
        PlayerLoop.Run(60);
        // A destroyed UnityEngine.Object compares equal to null, so this shows the dragon was
        // destroyed within 60 more frames.
        Assert.True(dragon == null);
    }

    [Fact]
    public void DrakeFleurStaysUntilLitThenFliesOff()
    {
        var drake = Thing<AnimationDrakeFleur>(new Vector3(3, 0, 0), null, typeof(MeshRenderer), typeof(BoxCollider));
        PlayerLoop.Run(20);
        // Assert.Equal goes through Equals, which compares the components exactly, so without
        // light the drake has not moved at all in 20 frames.
        Assert.Equal(new Vector3(3, 0, 0), drake.transform.position);
        // The lamp is made and handed to Destroy in one statement, and the asserts below expect
        // that single lighting to set the drake off.
        Object.Destroy(Lamp(new Vector3(3, 0, 0), Color.yellow));
        PlayerLoop.Run(30);
        // Lit once, it keeps flying in loops about its target.
        Vector3 before = drake.transform.position;
        PlayerLoop.Run(5);
        // The drake is still moving five frames later and is already more than 0.5 from its start.
        Assert.NotEqual(before, drake.transform.position);
        Assert.True((before - new Vector3(3, 0, 0)).magnitude > 0.5f);
    }

    [Fact]
    public void FirstBornFliesFromGoalToGoalAroundThePlayer()
    {
        Transform player = Player(new Vector3(10, 0, 0)).transform;
        // It starts 2 units above the player, whose transform it is given before waking.
        var firstBorn = Thing<AnimationFirstBorn>(new Vector3(10, 2, 0), f => f.playerTransform = player);
        Vector3 last = firstBorn.transform.position;
        int goals = 0;
        for (int i = 0; i < 400; i++)
        {
            PlayerLoop.Frame();
            // On reaching a goal it stays one frame, then leaves for the next.
            if (firstBorn.transform.position == last)
            {
                // The == above counts a frame as stationary when the squared move is under about
                // 1e-10, that is, a move of less than about 1e-5.
                goals++;
                // Every goal lies within 4, plus a 0.01 margin, of the point 1.5 above the player
                // at (10, 0, 0).
                Assert.True((last - new Vector3(10, 1.5f, 0)).magnitude <= 4.01f);
            }
            last = firstBorn.transform.position;
        }
        // Two goals in 400 frames show that it leaves each goal rather than stopping there.
        Assert.True(goals >= 2);
    }

    [Fact]
    public void MonstrePiquesSpinsItsChildrenInTurnFasterDownTheList()
    {
        var monster = Thing<AnimationMonstrePiques2>(Vector3.zero, null);
        Transform[] spikes = { Child(monster, Vector3.right), Child(monster, 2 * Vector3.right), Child(monster, 3 * Vector3.right) };
        PlayerLoop.Run(10);
        for (int i = 0; i < 3; i++)
        {
            Vector3 up = spikes[i].rotation * Vector3.up;
            // The expected angle after ten frames alternates in sign, starting negative, and has
            // size 30 × 0.2 × 1.15^(i+1), giving -6.9°, 7.935° and about -9.125° for i = 0, 1 and
            // 2.
            float expected = (i % 2 == 0 ? -1 : 1) * 30 * 0.2f * Mathf.Pow(1.15f, i + 1);
            // Atan2(-up.x, up.y) is the turn of the child's up vector about z, counterclockwise
            // positive. The positions do not change, so each spike spins in place.
            Assert.Equal(expected, Mathf.Atan2(-up.x, up.y) * Mathf.Rad2Deg, 0.01);
            Assert.Equal((i + 1) * Vector3.right, spikes[i].position);
        }
    }

    [Fact]
    public void MouetteWavesItsChainGrowingOnTheChosenSide()
    {
        Transform[] Chain(bool right, float x)
        {
            // Each chain is one AnimationMouette with three children along z at 1, 2 and 3, and
            // isRight picks the side the wave grows on.
            var mouette = Thing<AnimationMouette>(new Vector3(x, 0, 0), m => { m.amplitudeBetweenEachCubes = 0.1f; m.isRight = right; });
            return new[] { Child(mouette, new Vector3(x, 0, 1)), Child(mouette, new Vector3(x, 0, 2)), Child(mouette, new Vector3(x, 0, 3)) };
        }
        Transform[] right = Chain(true, 0);
        Transform[] left = Chain(false, 10);
        PlayerLoop.Run(1);
        // After one frame each child on the right chain sits higher than the one before it. On the
        // left chain each child sits lower than the one before, but all stay above zero.
        Assert.True(0 < right[0].position.y && right[0].position.y < right[1].position.y && right[1].position.y < right[2].position.y);
        Assert.True(left[0].position.y > left[1].position.y && left[1].position.y > left[2].position.y && left[2].position.y > 0);
        // These 49 frames make 50 in all. FindObjectsOfType<Transform> takes in both
        // AnimationMouette objects and all their children, so every one of them must be back at
        // height 0.
        PlayerLoop.Run(49);
        // A whole period brings the wave back to its start.
        Assert.All(Object.FindObjectsOfType<Transform>(), t => Assert.Equal(0f, t.position.y, 3));
    }

    [Fact]
    public void RacineOscillatesItsChildrenAlongTheDirectionWithAWaveDelay()
    {
        var racine = Thing<AnimationRacine>(Vector3.zero, r => { r.TentaculeDirection = Vector3.right; r.vit = 1; r.evolutionPosition = 0.5f; r.rayon = 1; });
        Transform[] roots = { Child(racine, new Vector3(0, 1, 0)), Child(racine, new Vector3(0, 2, 0)) };
        float[] first = new float[60];
        for (int i = 0; i < 60; i++)
        {
            PlayerLoop.Frame();
            // first[i] is taken after frame i + 1, so first[34] is from frame 35. That is 25
            // frames, or 0.5 s, before the last of the 60 frames.
            first[i] = roots[0].localPosition.x;
            // The second child's scale and height are checked every frame and never change while
            // its x swings.
            Assert.Equal(new Vector3(0.76f, 0.76f, 0.76f), roots[1].localScale);
            Assert.Equal(2f, roots[1].localPosition.y, 4);
        }
        // The second child lags by evolutionPosition / vit = 0.5 s and swings twice as far.
        Assert.Equal(first[34], roots[1].localPosition.x / 2, 3);
    }

    [Fact]
    public void RotationTurnsEachFrameAndSetRotationChangesItsSpeed()
    {
        // steady keeps its default speed, while random picks its speed on waking, from the seeded
        // Random.
        var steady = Thing<AnimationRotation>(Vector3.zero, null);
        var random = Thing<AnimationRotation>(Vector3.zero, r => r.randomSpeed = true);
        PlayerLoop.Run(10);
        // Ten frames turn steady 10° about y, one degree per frame, so forward becomes (sin 10°,
        // 0, cos 10°).
        Near(new Vector3(Mathf.Sin(10 * Mathf.Deg2Rad), 0, Mathf.Cos(10 * Mathf.Deg2Rad)), steady.transform.rotation * Vector3.forward, 0.001f);
        Vector3 r = random.transform.rotation * Vector3.forward;
        // The random speed must give between 5 and 15 degrees over the same ten frames.
        Assert.InRange(Mathf.Atan2(r.x, r.z) * Mathf.Rad2Deg, 5, 15);
        // After setRotation the turn is 8° per frame about y. Ten more frames add 80°, giving 10 +
        // 80 = 90°, with forward along +x.
        steady.setRotation(new Vector3(0, 8, 0));
        PlayerLoop.Run(10);
        Near(new Vector3(Mathf.Sin(90 * Mathf.Deg2Rad), 0, Mathf.Cos(90 * Mathf.Deg2Rad)), steady.transform.rotation * Vector3.forward, 0.001f);
    }

    [Fact]
    public void SinusoidBobsAroundItsPlace()
    {
        var bob = Thing<AnimationSinusoid>(new Vector3(0, 3, 0), s => s.timeFactor = 1);
        // Frame 62 is near the first peak at 3.2, frame 187 near the trough at 2.8, and frame 250
        // back at 3, so the swing is ±0.2 over 250 frames. Both 62 and 187 fall half a frame off
        // the exact quarter points, which is why they are checked to two places.
        PlayerLoop.Run(62);
        Assert.Equal(3.2f, bob.transform.position.y, 2);
        PlayerLoop.Run(125);
        Assert.Equal(2.8f, bob.transform.position.y, 2);
        PlayerLoop.Run(63);
        Assert.Equal(3f, bob.transform.position.y, 3);
    }

    [Fact]
    public void StraightLineMoveGoesAlongMinusXAtOneUnitASecond()
    {
        var move = Thing<AnimationStraightLineMove>(Vector3.zero, null, typeof(Rigidbody));
        PlayerLoop.Run(50);
        // At 1 unit per second, 50 frames make one second and end at (-1, 0, 0).
        Near(new Vector3(-1, 0, 0), move.transform.position, 0.001f);
    }

    [Fact]
    public void CreatorWavesItsChainAlongTheDirectionAndTapersIt()
    {
        // The creator itself is the first link of the chain, with two children at y = 1 and 2.
        var creator = Thing<Animation_Creator>(Vector3.zero, c => { c.TentaculeDirection = Vector3.right; c.vit = 1; c.evolutionPosition = 0.5f; });
        Transform[] chain = { creator.transform, Child(creator, new Vector3(0, 1, 0)), Child(creator, new Vector3(0, 2, 0)) };
        PlayerLoop.Run(20);
        for (int i = 0; i < 3; i++)
        {
            // Scale tapers by a third per link, so (6 - i) / 3 gives 2, 1.67 and 1.33.
            Assert.Equal((6 - i) / 3f, chain[i].localScale.x, 4);
            // Heights stay at 0, 1 and 2, while every link, the creator included, has swung off x
            // = 0.
            Assert.Equal(i, chain[i].position.y, 4);
            Assert.NotEqual(0f, chain[i].position.x);
        }
    }

    [Fact]
    public void EmissionCubeEmitsCubesThatRiseShrinkAndGo()
    {
        var emitter = Thing<EmissionCube>(Vector3.zero, e => { e.cube = CubePrefab(); e.nombreCube = 2; e.deltaEmission = 0.1f; e.scaling = 0.5f; e.lifeTime = 0.2f; });
        // No cube exists before 0.1 s. Four frames are 0.08 s, and by six frames, 0.12 s, the
        // first pair exists.
        PlayerLoop.Run(4);
        Assert.Empty(Object.FindObjectsOfType<CubeMoving>());
        PlayerLoop.Run(2);
        CubeMoving[] burst = Object.FindObjectsOfType<CubeMoving>();
        Assert.Equal(2, burst.Length);
        // Each new cube lies within 0.5 of the emitter at the origin.
        Assert.All(burst, c => Assert.True(c.transform.position.magnitude < 0.5f));
        float y = burst[0].transform.position.y;
        float scale = burst[0].transform.localScale.x;
        PlayerLoop.Run(3);
        // Three frames later the first cube is higher and smaller.
        Assert.True(burst[0].transform.position.y > y && burst[0].transform.localScale.x < scale);
        PlayerLoop.Run(10);
        // After ten more frames, 19 in all, both are destroyed. burst holds only the first pair,
        // so later bursts do not affect this check.
        Assert.All(burst, c => Assert.True(c == null));
    }

    [Fact]
    public void LineCreatorChainsStretchedLinesAndRunsASparkAlongThem()
    {
        GameObject line = PlayerLoop.Prefab("Ligne");
        // The line template holds a spark cube carrying AnimationMaterialLineCube, so each copied
        // line brings its own spark.
        GameObject spark = Make("Cube", Vector3.zero, line.transform, typeof(MeshRenderer), typeof(AnimationMaterialLineCube));
        spark.SetActive(true);
        var creator = Thing<LineCreator>(Vector3.zero, l => { l.lineObject = line; l.timeToSpark = 0.5f; });
        // The creator is switched off again so that its ListPos child and all three points are in
        // place before it is back on. No frame runs in between.
        creator.gameObject.SetActive(false);
        GameObject points = Make("Points", Vector3.zero, creator.transform, typeof(ListPos));
        foreach (Vector3 p in new[] { Vector3.zero, new Vector3(2, 0, 0), new Vector3(2, 0, 3) })
        {
            Make("Point", p, points.transform).SetActive(true);
        }
        points.SetActive(true);
        creator.gameObject.SetActive(true);
        PlayerLoop.Run(1);
        AnimationMaterialLineCube[] lines = Object.FindObjectsOfType<AnimationMaterialLineCube>();
        // Three points make two lines, and the first line's spark links to the second through
        // nextLine.
        Assert.Equal(2, lines.Length);
        Assert.Same(lines[1], lines[0].nextLine);
        // Each spark's parent is its line. The second line starts at the second point. The x scale
        // equals the segment length: 2 for (0,0,0) to (2,0,0) and 3 for (2,0,0) to (2,0,3). The
        // second line's local x turns to +z along its segment.
        Transform first = lines[0].transform.parent;
        Transform second = lines[1].transform.parent;
        Assert.Equal(new Vector3(2, 0, 0), second.position);
        Assert.Equal(new Vector3(2, 1, 1), first.localScale);
        Assert.Equal(new Vector3(3, 1, 1), second.localScale);
        Near(Vector3.forward, second.rotation * Vector3.right, 0.001f);

        Assert.True(lines[0].launch && !lines[1].launch);
        PlayerLoop.Run(11);
        Assert.True(!lines[0].launch && lines[1].launch);
        PlayerLoop.Run(11);
        Assert.False(lines[0].launch || lines[1].launch);
        PlayerLoop.Run(5);
        Assert.True(lines[0].launch);
    }
}
