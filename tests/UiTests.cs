/*
 * UI tests cover a level button's colour and click, a fade-in image, an interaction bubble's text,
 * and a checkpoint's orbiting cube. Most checks run right after a direct method call. The
 * checkpoint test uses Turn to measure how far the cube orbits in one frame and compares that rate
 * between states.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class UiTests : SceneTest
{
    [Fact]
    public void LevelButtonShowsTheWorldColourAndLoadsItsLevelOnClick()
    {
        new GameObject("GameControl").AddComponent<GameControl>();
        GameObject go = Make("Bouton", Vector3.zero, null, typeof(Button), typeof(LevelButton));
        Text text = Make("Texte", Vector3.zero, go.transform, typeof(Text)).GetComponent<Text>();
        text.gameObject.SetActive(true);
        go.SetActive(true);
        LevelButton button = go.GetComponent<LevelButton>();
        Button.ButtonClickedEvent click = go.GetComponent<Button>().onClick;
        PlayerLoop.Run(1);

        // The second argument selects the colour: 1 gives magenta, 0 cyan, 2 yellow. Unknown
        // levels dim to alpha 0.2 and do not load on click; known ones show at 0.5 and load.
        button.ShowAsUnkown(4, 1);
        click.Invoke();
        Assert.Equal(new Color(1, 0, 1, 0.2f), text.color);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);

        button.ShowAsKnown(3, 0);
        click.Invoke();
        Assert.Equal(new Color(0, 1, 1, 0.5f), text.color);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);

        button.ShowAsNext(5, 2);
        click.Invoke();
        Assert.Equal(Color.yellow, text.color);
        Assert.Equal(5, SceneManager.GetActiveScene().buildIndex);

        button.Hide();
        Assert.False(go.activeSelf);
    }

    [Fact]
    public void FadeInClearsItsImageAndGoesWithinThreeSeconds()
    {
        GameObject go = Make("Fondu", Vector3.zero, null);
        Image image = go.AddComponent<Image>();
        FadeIn fade = Add<FadeIn>(go, f => f.image = image);
        go.SetActive(true);
        // Ten frames leave the alpha partway; the component must survive 149 frames and be gone by
        // 151, with the image nearly clear.
        PlayerLoop.Run(10);
        Assert.InRange(image.color.a, 0.1f, 0.9f);
        PlayerLoop.Run(139);
        Assert.True(fade != null);
        PlayerLoop.Run(2);
        Assert.True(fade == null);
        Assert.True(image.color.a < 0.01f);
    }

    [Fact]
    public void InteractBubbleShowsItsText()
    {
        GameObject go = Make("Bulle", Vector3.zero, null, typeof(TextMesh));
        Add<InteractBubble>(go, b => b.bubbleText = "\"E\" pour parler.");
        go.SetActive(true);
        PlayerLoop.Run(1);
        Assert.Equal("\"E\" pour parler.", go.GetComponent<TextMesh>().text);
    }

    [Fact]
    public void CheckPointCubesOrbitAndGlowByTheCheckpointState()
    {
        GameObject go = Make("CheckPoint", Vector3.zero, null, typeof(MeshRenderer), typeof(CheckpointScript), typeof(CheckPointAnimator));
        // The cube starts 2 from the checkpoint along x; the last check shows it still orbits at
        // that radius after every speed change.
        Transform cube = Make("Cube", new Vector3(2, 0, 0), go.transform, typeof(MeshRenderer), typeof(AnimationSinusoid)).transform;
        cube.gameObject.SetActive(true);
        go.SetActive(true);
        CheckPointAnimator animator = go.GetComponent<CheckPointAnimator>();
        AnimationSinusoid sinus = cube.GetComponent<AnimationSinusoid>();
        Material material = cube.GetComponent<Renderer>().material;
        PlayerLoop.Run(1);
        // Before any state call the cube does not orbit.
        Assert.Equal(0f, Turn(cube));

        animator.activate();
        float high = Turn(cube);
        Assert.True(high > 0);
        Assert.Equal(Color.white, material.GetColor("_EmissionColor"));
        Assert.Equal(1f, sinus.timeFactor);

        animator.desactivate();
        // Deactivating cuts the turn rate by 0.5 / 0.08, about 6.25 times, and darkens the
        // emission.
        Assert.Equal(0.5f / 0.08f, high / Turn(cube), 2);
        Assert.Equal(Color.black, material.GetColor("_EmissionColor"));
        Assert.Equal(0.1f, sinus.timeFactor);

        animator.backToCheckPoint();
        Assert.Equal(4f, sinus.timeFactor);
        animator.reviveStart();
        // Reviving multiplies the activated turn by 16 until reviveEnd restores it.
        Assert.Equal(16f, Turn(cube) / high, 2);
        animator.reviveEnd();
        Assert.Equal(high, Turn(cube), 3);
        Assert.Equal(2f, new Vector3(cube.position.x, 0, cube.position.z).magnitude, 3);
    }

    // Degrees the cube turns about the checkpoint in one frame.
    static float Turn(Transform cube)
    {
        // Atan2(z, x) is the angle from +x toward +z, so before minus after is positive when the
        // cube turns clockwise seen from above.
        float before = Mathf.Atan2(cube.position.z, cube.position.x);
        PlayerLoop.Run(1);
        float turn = (before - Mathf.Atan2(cube.position.z, cube.position.x)) * Mathf.Rad2Deg;
        // Wraps the result into -180 to 180 so a step across the ±180° seam is not read as nearly
        // a full circle: a raw 350 gives 890 % 360 - 180 = -10. The raw value stays within ±360,
        // so adding 540 keeps the % operand positive.
        return (turn + 540) % 360 - 180;
    }
}
