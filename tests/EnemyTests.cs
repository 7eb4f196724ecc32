/*
 * Puts enemies of several kinds on short routes in a fresh scene, with a player and lamps placed
 * around them, and checks their states, navigation destinations, sounds and the player's death
 * frame by frame. Enemy and Cone build each enemy with its fields and children in place before it
 * wakes. Lamps are made, dimmed, moved or destroyed between PlayerLoop runs to drive the state
 * changes. States are compared by reference to the state objects the enemy exposes, and death is
 * read through Dead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class EnemyTests : SceneTest
{
    [Fact]
    public void PatrolWalksTheRouteInOrderLoopsAndKillsThePlayerOnContact()
    {
        GameObject player = Player(new Vector3(0, 0, 3));
        // The route runs at speed 4 round a square from the origin. Its third point is the
        // player's spot, so walking the route leads through the player.
        EnemyStateLightFeared enemy = Enemy<EnemyStateLightFeared>(Vector3.zero, e => e.speed = 4, new Vector3(3, 0, 0), new Vector3(3, 0, 3), new Vector3(0, 0, 3));
        // visited starts at index 0 and records each change of indexCurrentPatrollTarget, so a
        // target that stays the same across frames is recorded once.
        var visited = new List<int> { 0 };
        for (int i = 0; i < 200; i++)
        {
            PlayerLoop.Frame();
            if (enemy.indexCurrentPatrollTarget != visited[visited.Count - 1])
            {
                visited.Add(enemy.indexCurrentPatrollTarget);
            }
        }
        // The sequence 0, 1, 2, 0, 1 shows the index wrapping to 0 after the last point.
        Assert.Equal(new[] { 0, 1, 2, 0, 1 }, visited.GetRange(0, 5));
        Assert.True(Dead(player));

        // With a single point the enemy stays.
        EnemyStateLightFeared alone = Enemy<EnemyStateLightFeared>(new Vector3(20, 0, 0), null, new Vector3(20, 0, 0));
        PlayerLoop.Run(2);
        Assert.Same(alone.stayPositionState, alone.currentState);
    }

    [Fact]
    public void AgressivePatrolChasesAndKillsThePlayerUnderAStrongLight()
    {
        GameObject player = Player(new Vector3(5, 0, 0));
        // lightTreshold is 2, and the lamp on the enemy's spot starts at intensity 1, below it.
        var enemy = Enemy<EnemyStateLightAgressivePatrol>(Vector3.zero, e => { e.speed = 3; e.lightTreshold = 2; }, Vector3.zero, new Vector3(0.5f, 0, 0));
        AudioSource sound = enemy.GetComponent<AudioSource>();
        Light lamp = Lamp(Vector3.zero, Color.magenta, 1).GetComponent<Light>();
        PlayerLoop.Run(3);
        // The attack sound already loops while the enemy patrols.
        Assert.True(sound.isPlaying && sound.loop);
        Assert.Equal("Ball_attack1", sound.clip.name);
        Assert.Same(enemy.patrollState, enemy.currentState);

        // Raising the light to exactly the threshold starts the chase within three frames.
        lamp.intensity = 2;
        PlayerLoop.Run(3);
        Assert.Same(enemy.chaseState, enemy.currentState);
        player.transform.position = new Vector3(5, 0, 2);
        // One frame after the player moves, the agent's destination is already the new spot.
        PlayerLoop.Run(1);
        Assert.Equal(player.transform.position, enemy.getAgent().destination);

        // After 120 more frames the player is dead and the enemy has gone to stayPositionState.
        PlayerLoop.Run(120);
        Assert.True(Dead(player));
        Assert.Same(enemy.stayPositionState, enemy.currentState);
    }

    [Fact]
    public void FearedEnemyFreezesInLightAndPatrolsAgainAfterItsWait()
    {
        Player(new Vector3(10, 0, 0));
        // The route runs along x, and the player is far off at x = 10.
        var enemy = Enemy<EnemyStateLightFeared>(Vector3.zero, null, Vector3.zero, new Vector3(4, 0, 0));
        PlayerLoop.Run(20);
        // After 20 frames of patrol the lamp is put right on the enemy, wherever it has got to.
        GameObject lamp = Lamp(enemy.transform.position, Color.cyan);
        PlayerLoop.Run(2);
        // frozen is taken two frames after the light appears. Ten frames later both the enemy and
        // its agent's destination are still there.
        Vector3 frozen = enemy.transform.position;
        PlayerLoop.Run(10);
        Assert.Same(enemy.stayPositionState, enemy.currentState);
        Assert.Equal(frozen, enemy.getAgent().destination);
        Assert.Equal(frozen, enemy.transform.position);

        // The wait is the seekTime read in Awake (1.5 s), counted from the last light.
        Object.Destroy(lamp);
        // 60 frames are 1.2 s, short of the 1.5 s wait. The 30 after them make 1.8 s, past the
        // wait, and patrol resumes.
        PlayerLoop.Run(60);
        Assert.Same(enemy.stayPositionState, enemy.currentState);
        PlayerLoop.Run(30);
        Assert.Same(enemy.patrollState, enemy.currentState);
    }

    [Fact]
    public void LoverGoesToALightAndChasesThePlayerWhenThePlayerCarriesIt()
    {
        GameObject player = Player(new Vector3(10, 0, 0));
        var enemy = Enemy<EnemyStateLightLoverPatrol>(Vector3.zero, null, Vector3.zero, new Vector3(0.5f, 0, 0));
        // The lamp stands near the route's second point, 0.9 along x and 0.3 along z.
        GameObject lamp = Lamp(new Vector3(0.9f, 0, 0.3f), Color.yellow);
        PlayerLoop.Run(60);
        Assert.Same(enemy.stayPositionState, enemy.currentState);
        // The agent heads for the lamp, and once the enemy is within 0.05 of it, it stays.
        Assert.Equal(lamp.transform.position, enemy.getAgent().destination);
        Near(lamp.transform.position, enemy.transform.position);

        Object.Destroy(lamp);
        GameObject lantern = Lamp(new Vector3(0.9f, 0, 0.3f), Color.yellow);
        // Tagged PlayerGroup and parented to the player, the new lamp counts as the player's. Two
        // frames later the enemy chases the player instead.
        lantern.tag = "PlayerGroup";
        lantern.transform.SetParent(player.transform);
        PlayerLoop.Run(2);
        Assert.Same(enemy.chaseState, enemy.currentState);
        Assert.Equal(player.transform.position, enemy.getAgent().destination);
    }

    [Fact]
    public void EssaimPointesTurnsWithTheAgentAndClosesInOnThePlayerDuringAnAttack()
    {
        GameObject player = Player(new Vector3(0, 0, 3));
        // Speed 2 along +z toward (0, 0, 6) takes the enemy past the player at (0, 0, 3).
        var enemy = Enemy<EnemyStateLightFeared>(Vector3.zero, e => e.speed = 2, Vector3.zero, new Vector3(0, 0, 6));
        GameObject essaim = Make("Essaim", Vector3.zero, enemy.transform, typeof(AnimationEssaimPointes));
        Transform spike = Make("Pointe", new Vector3(0.3f, 0, 0), essaim.transform).transform;
        // The spike is switched on before its swarm parent, so it is in place when
        // AnimationEssaimPointes wakes.
        spike.gameObject.SetActive(true);
        essaim.SetActive(true);
        PlayerLoop.Run(40);
        // After 40 frames the spike's forward is mostly +z, the way the agent is heading.
        Assert.True((spike.rotation * Vector3.forward).z > 0.8f);

        int frames = 0;
        while (!enemy.attackBool && frames++ < 100)
        {
            PlayerLoop.Frame();
        }
        // goal is the player's position raised by 1.68.
        Vector3 goal = new Vector3(0, 1.68f, 3);
        float start = (spike.position - goal).magnitude;
        PlayerLoop.Run(10);
        // During the attack the spike closes on that point by more than 0.3 in ten frames, and 20
        // frames later the attack is over.
        Assert.True((spike.position - goal).magnitude < start - 0.3f);
        Assert.True(enemy.attackBool);
        PlayerLoop.Run(20);
        Assert.False(enemy.attackBool);
    }

    [Fact]
    public void TorusRingsTurnAtTheIdlePeriodThenAtTheChasePeriod()
    {
        Player(new Vector3(10, 0, 0));
        var enemy = Enemy<EnemyStateLightLoverPatrol>(Vector3.zero, null, Vector3.zero, new Vector3(0.5f, 0, 0));
        GameObject torus = Make("Torus", Vector3.zero, enemy.transform, typeof(AnimationTorus));
        Transform[] rings = new Transform[6];
        for (int i = 0; i < 6; i++)
        {
            rings[i] = Make("Anneau" + i, Vector3.zero, torus.transform).transform;
            rings[i].gameObject.SetActive(true);
        }
        torus.SetActive(true);
        PlayerLoop.Run(25);
        // Large rings: a turn in 2 s, so a quarter turn in 0.5 s, about world y, x and z; small ones twice as fast.
        Near(Vector3.right, rings[0].rotation * Vector3.forward);
        Near(Vector3.down, rings[1].rotation * Vector3.forward);
        Near(-Vector3.right, rings[2].rotation * Vector3.up);
        // Ring 3 turns twice as fast, so it makes a half turn about y in the same 0.5 s.
        Near(-Vector3.forward, rings[3].rotation * Vector3.forward);

        // A lamp on the second route point pulls the lover out of patrol.
        GameObject lamp = Lamp(new Vector3(0.5f, 0, 0), Color.cyan);
        PlayerLoop.Run(50);
        Assert.NotSame(enemy.patrollState, enemy.currentState);
        // At the idle period, 50 more frames would add a half turn and take ring 0 from right to
        // -right. Facing -forward shows that the period changed.
        Near(-Vector3.forward, rings[0].rotation * Vector3.forward, 0.1f);

        // Back on patrol, the idle period again.
        Object.Destroy(lamp);
        PlayerLoop.Run(80);
        Assert.Same(enemy.patrollState, enemy.currentState);
        Vector3 before = rings[0].rotation * Vector3.forward;
        // At the idle period, 25 frames turn ring 0 a quarter turn, positive about world y, from
        // wherever it stood.
        PlayerLoop.Run(25);
        Near(Quaternion.AngleAxis(90, Vector3.up) * before, rings[0].rotation * Vector3.forward);
    }

    // A cone enemy: head, body, and a coneLum whose Light has its trigger collider on a child.
    static EnemyCone Cone()
    {
        // The cone root gets its collider, Animator, sound and sound manager before EnemyCone is
        // added.
        GameObject cone = Make("Cone", Vector3.zero, null, typeof(BoxCollider), typeof(Animator), typeof(AudioSource), typeof(EnemyConeSoundManager));
        GameObject tete = Make("Tete", new Vector3(0, 1, 0), cone.transform);
        GameObject corps = Make("Corps", Vector3.zero, cone.transform);
        // coneLum sits level with the head at y = 1, and the trigger beam sits 2 ahead of it.
        GameObject coneLum = Make("ConeLum", new Vector3(0, 1, 0), cone.transform, typeof(Light));
        GameObject beam = Make("Faisceau", new Vector3(0, 1, 2), coneLum.transform, typeof(BoxCollider));
        beam.GetComponent<BoxCollider>().isTrigger = true;
        // tete, corps and coneLum are set before EnemyCone wakes.
        EnemyCone enemy = Add<EnemyCone>(cone, c => { c.tete = tete; c.corps = corps; c.coneLum = coneLum; });
        // Children are switched on first and the cone last, so every part is in place when the
        // cone wakes.
        foreach (GameObject go in new[] { tete, corps, beam, coneLum, cone })
        {
            go.SetActive(true);
        }
        return enemy;
    }

    [Fact]
    public void ConeFloatsWhileIdleThenOpensTurnsAndClosesUnderLight()
    {
        EnemyCone cone = Cone();
        Animator anim = cone.GetComponent<Animator>();
        // coneLum has no collider of its own, so this finds the beam's trigger box on its child.
        Collider beam = cone.coneLum.GetComponentInChildren<Collider>();
        // A light before timeSleep is ignored.
        GameObject lamp = Lamp(new Vector3(0.8f, 0, 0), Color.cyan);
        PlayerLoop.Run(40);
        Object.Destroy(lamp);
        // After 60 frames, with the early lamp gone, the cone is still idle, its light and beam
        // are off, and it floats above y = 0.01.
        PlayerLoop.Run(20);
        Assert.Same(cone.idleState, cone.currentState);
        Assert.False(cone.coneLum.GetComponent<Light>().enabled || beam.enabled);
        Assert.True(cone.transform.position.y > 0.01f);

        // A second lamp, after timeSleep, starts the cycle.
        Lamp(new Vector3(0.8f, 0, 0), Color.cyan);
        PlayerLoop.Run(1);
        // head is the idle height, read one frame in.
        float head = cone.tete.transform.localPosition.y;
        PlayerLoop.Run(25);
        // 25 frames on, the cone is in the rotation state and opening, its light and beam are on,
        // and the head is half a unit up.
        Assert.Same(cone.rotationState, cone.currentState);
        Assert.True(anim.GetBool("started") && anim.GetBool("opening"));
        Assert.True(cone.coneLum.GetComponent<Light>().enabled && beam.enabled);
        Assert.Equal(head + 0.5f, cone.tete.transform.localPosition.y, 1);

        PlayerLoop.Run(50);
        Assert.True(anim.GetBool("inRotation") && !anim.GetBool("opening"));
        // 50 frames later, in mid-rotation, the light faces -z after a half turn, and the head is
        // a full unit up.
        Near(-Vector3.forward, cone.coneLum.transform.rotation * Vector3.forward, 0.1f);
        Assert.Equal(head + 1f, cone.tete.transform.localPosition.y, 1);

        PlayerLoop.Run(50);
        Assert.True(anim.GetBool("closing") && !anim.GetBool("inRotation"));
        // 50 frames later, while closing, the light is back near +z within 0.15, and the head is
        // halfway down.
        Near(Vector3.forward, cone.coneLum.transform.rotation * Vector3.forward, 0.15f);
        Assert.Equal(head + 0.5f, cone.tete.transform.localPosition.y, 1);

        PlayerLoop.Run(30);
        // 30 more frames bring the cone back to idle, with the head at its starting height.
        Assert.Same(cone.idleState, cone.currentState);
        Assert.Equal(head, cone.tete.transform.localPosition.y, 1);
    }

    [Fact]
    public void ConeSoundsFollowItsPhases()
    {
        EnemyCone cone = Cone();
        AudioSource sound = cone.GetComponent<AudioSource>();
        PlayerLoop.Run(60);
        // No one-shot plays in 60 idle frames without a lamp.
        Assert.Empty(sound.oneShots);
        Lamp(new Vector3(0.8f, 0, 0), Color.cyan);
        PlayerLoop.Run(10);
        // The volume is 1 after 10 lit frames, 0.4 after 60 and 0.2 after 110.
        Assert.Equal(1f, sound.volume);
        PlayerLoop.Run(50);
        Assert.Equal(0.4f, sound.volume);
        PlayerLoop.Run(50);
        Assert.Equal(0.2f, sound.volume);
        // Exactly these three one-shots play, in this order, over the whole lit cycle.
        Assert.Equal(new[] { "Light_on", "Cone_warn", "Cone_close" }, sound.oneShots.ConvertAll(c => c.name));
    }

    [Fact]
    public void LaserReachesTheWallTurnsToALightAndKills()
    {
        GameObject player = Player(new Vector3(10, 0, 0));
        GameObject wall = Make("Mur", new Vector3(0, 3, 3), null, typeof(BoxCollider));
        // A 10 by 10 by 1 box centred at z = 3 has its near face at z = 2.5.
        wall.GetComponent<BoxCollider>().size = new Vector3(10, 10, 1);
        wall.SetActive(true);
        // The laser has two capsules, and the second, fetched below by index, is the beam.
        GameObject laser = Make("Laser", new Vector3(0, 3, 0), null, typeof(CapsuleCollider), typeof(CapsuleCollider));
        // The head's down is the laser's forward, along which the beam's capsule lies.
        Transform head = Make("Tete", new Vector3(0, 3, 0), laser.transform).transform;
        head.localRotation = Quaternion.Euler(-90, 0, 0);
        Make("Corps", new Vector3(0, 3, 0), laser.transform, typeof(BoxCollider));
        GameObject sphere = Make("Sphere", new Vector3(0, 3, 0), laser.transform, typeof(MeshRenderer), typeof(Light));
        AnimationRotation star = Make("Etoile", new Vector3(0, 3, 0), laser.transform, typeof(AnimationRotation)).GetComponent<AnimationRotation>();
        Transform bar = Make("Barre", new Vector3(0, 3, 0), laser.transform).transform;
        EnemyLaser enemy = Add<EnemyLaser>(laser, l =>
        {
            l.allowChangeOfSizeOFBar = true; l.centerSphere = sphere; l.rotator = star; l.laserLength = bar; l.headPosition = head;
            l.color = Color.red; l.rotationSpeed = 50;
        });
        // GetChild(0) to GetChild(4) are the five parts, in the order they were made.
        for (int i = 0; i < 5; i++)
        {
            laser.transform.GetChild(i).gameObject.SetActive(true);
        }
        laser.SetActive(true);
        CapsuleCollider beam = laser.GetComponents<CapsuleCollider>()[1];
        // Direction 2 lays the beam capsule along local z.
        beam.direction = 2;
        for (int i = 0; i < 3; i++)
        {
            PlayerLoop.Frame();
            // From the ray's start 0.1 past the head to the wall's face at 2.5, through the laser's own beam.
            Assert.Equal(2.4f, beam.height, 3);
        }
        // The bar scales to half the beam, 2.4 / 2 = 1.2.
        Assert.Equal(1.2f, bar.localScale.y, 3);
        Assert.Equal(Color.red, sphere.GetComponent<Renderer>().material.GetColor("_EmissionColor"));
        Assert.Equal(Color.red, sphere.GetComponent<Light>().color);
        // With nothing lighting the laser, the star turns at the low speed.
        Assert.Equal(enemy.rotationOfStarLow, star.rotationSpeed);

        // The wall taken away and put back where it stood.
        wall.SetActive(false);
        PlayerLoop.Run(2);
        // Two frames after the wall is switched off, the beam is at its maximum length.
        Assert.Equal(enemy.maxLaserLength, beam.height, 3);
        wall.SetActive(true);
        PlayerLoop.Run(1);
        // One frame after the wall is back, the beam is 2.4 again.
        Assert.Equal(2.4f, beam.height, 3);

        Object.Destroy(wall);
        // The lamp at (0.9, 3.9, 0.9) lies 45° round from +z toward +x. The laser turns its
        // forward to (0.707, 0, 0.707) to face it, the beam runs to full length, and the star
        // speeds up.
        GameObject lamp = Lamp(new Vector3(0.9f, 3.9f, 0.9f), Color.cyan);
        PlayerLoop.Run(3);
        Assert.Equal(enemy.maxLaserLength, beam.height, 3);
        Assert.Equal(enemy.rotationOfStarHigh, star.rotationSpeed);
        Near(new Vector3(0.707f, 0, 0.707f), laser.transform.rotation * Vector3.forward);

        // The player crosses the turned beam 3 units out.
        Object.Destroy(lamp);
        // 2.12 along both x and z puts the player 2.12 × √2 ≈ 3.0 out along that 45° line, at the
        // laser's height.
        player.transform.position = new Vector3(2.12f, 3, 2.12f);
        PlayerLoop.Run(3);
        // Without the lamp, the star drops back to the low speed, and the beam has killed the
        // player.
        Assert.Equal(enemy.rotationOfStarLow, star.rotationSpeed);
        Assert.True(Dead(player));
    }
}
