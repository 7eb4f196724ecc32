/*
 * Scene tests for level pieces: each builds objects with the shared helpers, activates them, steps
 * the player loop a set number of frames with PlayerLoop.Run or Frame, then reads positions,
 * renderer state, material colours and text. Wind zones, stalactites, hints, tutorial triggers,
 * rain ripples and Luciole lights each get one test. Timed behaviour is pinned by asserting once
 * before a configured delay ends and once after it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : SceneTest
{
    /// <summary>
    /// The box is made a trigger, so overlapping bodies report contacts instead of being pushed
    /// out, and its size replaces the default; every detector volume in these tests is built this
    /// way.
    /// </summary>
    static GameObject Trigger(string name, Vector3 position, Vector3 size)
    {
        GameObject trigger = Make(name, position, null, typeof(BoxCollider));
        trigger.GetComponent<BoxCollider>().isTrigger = true;
        trigger.GetComponent<BoxCollider>().size = size;
        return trigger;
    }

    [Fact]
    public void WindPushesThePlayerAwayFromItsCentreAndFadesOutside()
    {
        // The player starts 2 along x and 1 along z from the vent's centre, inside its 20-wide
        // box, so the push has a component on both axes.
        GameObject player = Player(new Vector3(2, 0, 1));
        PlayerController controller = player.GetComponent<PlayerController>();
        GameObject wind = Trigger("Vent", Vector3.zero, new Vector3(20, 4, 20));
        Add<WindScript>(wind, w => w.windForce = 20);
        wind.SetActive(true);
        // A zone away from the player leaves its push be.
        Add<WindScript>(Trigger("Vent", new Vector3(50, 0, 0), Vector3.one)).gameObject.SetActive(true);
        PlayerLoop.Run(60);
        // Pushed away along x and z; a force above 10 acts as 10, so at most 10 / 5.
        Assert.InRange(controller.speedOffset.Vertical, 1.4f, 2.001f);
        Assert.InRange(controller.speedOffset.Horizontal, 1.4f, 2.001f);
        Assert.True(player.transform.position.x > 3 && player.transform.position.z > 2);

        // Outside the 20-wide box, whose half-width is 10, both offsets must fall back to exactly
        // zero rather than linger.
        player.transform.position = new Vector3(30, 0, 30);
        PlayerLoop.Run(60);
        Assert.Equal(0f, controller.speedOffset.Vertical);
        Assert.Equal(0f, controller.speedOffset.Horizontal);

        // On the zone's centre line, pushed along x alone.
        player.transform.position = new Vector3(2, 0, 0);
        PlayerLoop.Run(30);
        // With z equal to the centre's, the horizontal offset is exactly zero, so the push
        // direction comes from where the player stands relative to the centre.
        Assert.Equal(0f, controller.speedOffset.Horizontal);
        Assert.True(controller.speedOffset.Vertical > 1.4f);
    }

    /// <summary>
    /// Configures a 0.3 s delay before falling, a red target colour and a 0.5 s respawn timer; the
    /// MeshRenderer gives the test a material whose emission colour it can read.
    /// </summary>
    static StalactiteScript Stalactite(Vector3 position, bool respawn)
    {
        GameObject go = Trigger("Stalactite", position, Vector3.one);
        go.AddComponent<MeshRenderer>();
        StalactiteScript stalactite = Add<StalactiteScript>(go, s =>
        {
            s.timeBeforeFallingWhenPlayerDetected = 0.3f; s.targetFallingColor = Color.red;
            s.alwaysRespawnAfterFalling = respawn; s.respawnTimerIfAvailable = 0.5f;
        });
        go.SetActive(true);
        return stalactite;
    }

    [Fact]
    public void StalactiteShakesFallsWhenDetectedThenRespawnsOrGoes()
    {
        // The player waits 20 away on x, clear of both stalactites, until the test moves it.
        GameObject player = Player(new Vector3(20, 0, 0));
        StalactiteScript stalactite = Stalactite(new Vector3(0, 5, 0), true);
        StalactiteScript once = Stalactite(new Vector3(5, 5, 0), false);
        Renderer rend = stalactite.GetComponent<Renderer>();
        PlayerLoop.Run(10);
        // Before any detection the stalactite already moves but stays within 0.5 of its start: the
        // lower bound proves a shake, the upper one that it has not fallen.
        Assert.InRange((stalactite.transform.position - new Vector3(0, 5, 0)).magnitude, 0.001f, 0.5f);

        stalactite.DetectorTrigger();
        once.DetectorTrigger();
        PlayerLoop.Run(10);
        // Ten frames after detection the emission has reached the red target while the body is
        // still near its start height.
        Assert.True(rend.material.GetColor("_EmissionColor").r > 0.99f);
        Assert.InRange(stalactite.transform.position.y, 4, 6);

        // Falling, it ignores the detector; low, it hides and comes back, or is destroyed.
        for (int i = 0; i < 30; i++)
        {
            stalactite.DetectorTrigger();
            PlayerLoop.Frame();
        }
        // After 30 more frames the respawning one only has its renderer off, while the one made
        // with respawn false is destroyed, which Unity's overloaded == reports as null.
        Assert.False(rend.enabled);
        Assert.True(once == null);
        // Hiding also moves the emission away from the falling red.
        Assert.NotEqual(Color.red, rend.material.GetColor("_EmissionColor"));
        // Hidden, it kills nobody.
        player.transform.position = stalactite.transform.position;
        PlayerLoop.Run(1);
        Assert.False(Dead(player));
        player.transform.position = new Vector3(20, 0, 0);
        // Thirty frames cover the 0.5 s respawn timer; it comes back near its start height.
        PlayerLoop.Run(30);
        Assert.True(rend.enabled);
        Assert.InRange(stalactite.transform.position.y, 4, 6);

        // Touching the player kills it.
        player.transform.position = stalactite.transform.position;
        PlayerLoop.Run(1);
        Assert.True(Dead(player));
        Assert.False(rend.enabled);
    }

    [Fact]
    public void HintShowsAfterTheStayDelayAndShrinksAwayOnExit()
    {
        // With joystick set, the hint picks joystickCommandImage, which the first check finds on
        // the Image.
        Add<GameControl>(new GameObject("GameControl"), g => g.joystick = true);
        Sprite pad = new Sprite();
        GameObject hint = Make("Indice", new Vector3(0, 2, 0), null);
        HintAnimScript anim = Add<HintAnimScript>(hint, h => { h.joystickCommandImage = pad; h.keyboardCommandImage = new Sprite(); });
        // The canvas is a child of the hint and the Image a child of the canvas; both start
        // disabled while the player is 10 away, outside the 4-wide detector.
        GameObject canvas = Make("Canvas", Vector3.zero, hint.transform, typeof(Canvas));
        var imageObject = new GameObject("Image", typeof(RectTransform), typeof(Image));
        imageObject.transform.SetParent(canvas.transform);
        canvas.SetActive(true);
        hint.SetActive(true);
        GameObject detector = Trigger("Detecteur", Vector3.zero, new Vector3(4, 4, 4));
        Add<HintDetectorScript>(detector, d => { d.activateOnTrigerStay = true; d.timeBeforeActivationOnTrigerStay = 0.2f; d.desactivateOnTrigerExit = true; d.hintToActivate = anim; });
        detector.SetActive(true);
        GameObject player = Player(new Vector3(10, 0, 0));
        Image image = imageObject.GetComponent<Image>();
        PlayerLoop.Run(2);
        Assert.Same(pad, image.sprite);
        Assert.False(image.enabled || canvas.GetComponent<Canvas>().enabled);

        player.transform.position = Vector3.zero;
        // Five frames into the stay the 0.2 s delay has not passed; ten more and the image shows,
        // still scaling up from below 0.9, and it reaches 1 within thirty further frames.
        PlayerLoop.Run(5);
        Assert.False(image.enabled);
        PlayerLoop.Run(10);
        Assert.True(image.enabled && canvas.GetComponent<Canvas>().enabled);
        Assert.True(image.rectTransform.localScale.x < 0.9f);
        PlayerLoop.Run(30);
        Assert.Equal(1f, image.rectTransform.localScale.x, 2);

        player.transform.position = new Vector3(10, 0, 0);
        PlayerLoop.Run(5);
        // On exit it shrinks first; only when the shrink ends are the Image and Canvas disabled
        // and the scale put back to one for the next showing.
        Assert.True(image.enabled && image.rectTransform.localScale.x < 0.5f);
        PlayerLoop.Run(30);
        Assert.False(image.enabled || canvas.GetComponent<Canvas>().enabled);
        Assert.Equal(Vector3.one, image.rectTransform.localScale);
    }

    /// <summary>
    /// Builds a one-unit tutorial trigger with its text, a 0.5 s display time and a movement
    /// priority; the caller sets a movement flag, if any, afterwards.
    /// </summary>
    static TutoTriggerManager Tuto(Vector3 position, string text, int priority)
    {
        GameObject trigger = Trigger("Tuto", position, Vector3.one);
        TutoTriggerManager tuto = Add<TutoTriggerManager>(trigger, t => { t.textToSay = text; t.displayTextTime = 0.5f; t.movementPriority = priority; });
        trigger.SetActive(true);
        return tuto;
    }

    [Fact]
    public void TutorialTriggersMakeTheFireflySpeakAndChooseItsMovement()
    {
        GameObject player = Player(new Vector3(20, 0, 0));
        // The tag and small box collider let the triggers laid along the firefly's route fire as
        // it crosses them, while the player waits at x 20.
        GameObject firefly = Make("Luciole", Vector3.zero, null, typeof(BoxCollider));
        firefly.tag = "Firefly";
        firefly.GetComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        Add<FireflyController>(firefly, f => f.speed = 10);
        TextMesh text = Make("Texte", Vector3.zero, firefly.transform, typeof(TextMesh)).GetComponent<TextMesh>();
        text.gameObject.SetActive(true);
        firefly.SetActive(true);
        // The first trigger sits on the firefly's start with priority 1 and sends it to (0, 0, 6),
        // past the trigger at z 3.
        TutoTriggerManager first = Tuto(Vector3.zero, "Un", 1);
        first.orderedMovement = true;
        first.wantedPosition = new Vector3(0, 0, 6);
        Tuto(new Vector3(0, 0, 3), "Deux", 0).followingPlayerMovement = true;
        // At (0, 0, 6) this priority-2 trigger takes over and sends the firefly through (3, 0, 6)
        // to (6, 0, 6), where the next two triggers lie.
        TutoTriggerManager list = Tuto(new Vector3(0, 0, 6), "Trois", 2);
        list.followingListPosMovement = true;
        list.listPos = new[] { new Vector3(3, 0, 6), new Vector3(6, 0, 6) };
        Tuto(new Vector3(3, 0, 6), "Quatre", 5);
        Tuto(new Vector3(6, 0, 6), "Cinq", 2).followingPlayerMovement = true;
        // Heading from (6, 0, 6) toward the player at x 20, the firefly crosses this trigger at
        // (17, 0, 1).
        TutoTriggerManager around = Tuto(new Vector3(17, 0, 1), "Six", 3);
        around.turnAroundPlayermovement = true;
        around.r = 2;

        PlayerLoop.Run(2);
        Assert.Equal("Un", text.text);
        PlayerLoop.Run(15);
        // The lower priority of the second trigger keeps the first movement; its text is said.
        Assert.Equal("Deux", text.text);
        Assert.Equal(0f, firefly.transform.position.x);
        PlayerLoop.Run(13);
        Assert.Equal("Trois", text.text);
        PlayerLoop.Run(22);
        // Without a flag, the trigger only speaks: the list goes on to its last point.
        Assert.Equal("Quatre", text.text);
        Near(new Vector3(4.94f, 0, 6), firefly.transform.position);
        PlayerLoop.Run(8);
        Assert.Equal("Cinq", text.text);
        PlayerLoop.Run(60);
        Assert.Equal("Six", text.text);
        PlayerLoop.Run(60);
        // Two samples five frames apart both lie about 2 from the player yet differ, so the
        // firefly moves round the player rather than standing still.
        Vector3 before = firefly.transform.position;
        PlayerLoop.Run(5);
        Assert.InRange((before - player.transform.position).magnitude, 1.98f, 2.02f);
        Assert.InRange((firefly.transform.position - player.transform.position).magnitude, 1.98f, 2.02f);
        Assert.NotEqual(before, firefly.transform.position);
    }

    [Fact]
    public void RainSpawnsAOneShotRippleAndPlacedDropsRippleInTurn()
    {
        // The prefab holds a Light and a drop child with white emission and zero scale;
        // PluieEffect spawns it, and the second half instantiates it by hand.
        GameObject effect = PlayerLoop.Prefab("Effet");
        effect.AddComponent<Light>();
        GameObject drop = Make("Goutte", Vector3.zero, effect.transform, typeof(MeshRenderer));
        drop.GetComponent<Renderer>().material.SetColor("_EmissionColor", Color.white);
        drop.transform.localScale = Vector3.zero;
        Add<AnimationGoutteDEau>(drop, g => { g.sizeMax = 1; g.speed = 5; g.timeOffset = 0.2f; g.timeWait = 0.3f; });
        drop.SetActive(true);
        GameObject stone = Make("Pierre", new Vector3(5, 0, 0), null, typeof(MeshRenderer), typeof(BoxCollider));
        Add<PluieEffect>(stone, p => p.effect = effect);
        stone.SetActive(true);
        GameObject rain = Trigger("Pluie", new Vector3(5, 0, 0), Vector3.one);
        rain.tag = "Pluie";
        rain.SetActive(true);
        PlayerLoop.Run(1);
        AnimationGoutteDEau ripple = Object.FindObjectsOfType<AnimationGoutteDEau>()[0];
        Assert.Equal(new Vector3(5, 2, 0), ripple.transform.position);
        Assert.False(stone.GetComponent<Renderer>().enabled);
        PlayerLoop.Run(3);
        // Three frames on, the ripple has grown from zero and its emission has faded below white;
        // five more and it is destroyed, so a spawned ripple plays once.
        Assert.True(ripple.transform.localScale.x > 0);
        Assert.True(ripple.GetComponent<Renderer>().material.GetColor("_EmissionColor").r < 1);
        PlayerLoop.Run(5);
        Assert.True(ripple == null);

        // A placed drop waits timeOffset, then ripples every timeWait.
        GameObject placed = Object.Instantiate(effect, Vector3.zero, Quaternion.identity);
        Transform placedDrop = placed.transform.GetChild(0);
        // Samples 0 to 9 cover the offset, and 10 to 29 and 30 to 59 must each hold growth, so the
        // drop ripples more than once.
        float[] scales = new float[60];
        for (int i = 0; i < scales.Length; i++)
        {
            PlayerLoop.Frame();
            scales[i] = placedDrop.localScale.x;
        }
        Assert.All(scales[..10], s => Assert.Equal(0f, s));
        Assert.Contains(scales[10..30], s => s > 0);
        Assert.Contains(scales[30..60], s => s > 0);
        // Unlike the spawned ripple, the placed instance outlives its ripples.
        Assert.True(placed != null);
    }

    [Fact]
    public void LucioleColoursItsLightsByNameAndGoesWhenTaken()
    {
        // Single letters and a capitalised word each map to a colour; the last name matches none
        // of the first three and gives white.
        string[] names = { "c", "Magenta", "y", "rouge" };
        Color[] colors = { Color.cyan, Color.magenta, Color.yellow, Color.white };
        for (int i = 0; i < names.Length; i++)
        {
            GameObject go = Make("Luciole", Vector3.zero, null);
            Luciole luciole = Add<Luciole>(go, l => l.colorName = names[i]);
            Light light = Make("Lumiere", Vector3.zero, go.transform, typeof(Light)).GetComponent<Light>();
            light.gameObject.SetActive(true);
            go.SetActive(true);
            PlayerLoop.Run(1);
            Assert.Equal(colors[i], light.color);
            // Interact destroys the object within a frame, which Unity's == then reports as null.
            luciole.Interact();
            PlayerLoop.Run(1);
            Assert.True(luciole == null);
        }
    }
}
