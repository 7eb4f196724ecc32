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
        EnemyStateLightFeared enemy = Enemy<EnemyStateLightFeared>(Vector3.zero, e => e.speed = 4, new Vector3(3, 0, 0), new Vector3(3, 0, 3), new Vector3(0, 0, 3));
        var visited = new List<int> { 0 };
        for (int i = 0; i < 200; i++)
        {
            PlayerLoop.Frame();
            if (enemy.indexCurrentPatrollTarget != visited[visited.Count - 1])
            {
                visited.Add(enemy.indexCurrentPatrollTarget);
            }
        }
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
        var enemy = Enemy<EnemyStateLightAgressivePatrol>(Vector3.zero, e => { e.speed = 3; e.lightTreshold = 2; }, Vector3.zero, new Vector3(0.5f, 0, 0));
        AudioSource sound = enemy.GetComponent<AudioSource>();
        Light lamp = Lamp(Vector3.zero, Color.magenta, 1).GetComponent<Light>();
        PlayerLoop.Run(3);
        Assert.True(sound.isPlaying && sound.loop);
        Assert.Equal("Ball_attack1", sound.clip.name);
        Assert.Same(enemy.patrollState, enemy.currentState);

        lamp.intensity = 2;
        PlayerLoop.Run(3);
        Assert.Same(enemy.chaseState, enemy.currentState);
        player.transform.position = new Vector3(5, 0, 2);
        PlayerLoop.Run(1);
        Assert.Equal(player.transform.position, enemy.getAgent().destination);

        PlayerLoop.Run(120);
        Assert.True(Dead(player));
        Assert.Same(enemy.stayPositionState, enemy.currentState);
    }

    [Fact]
    public void FearedEnemyFreezesInLightAndPatrolsAgainAfterItsWait()
    {
        Player(new Vector3(10, 0, 0));
        var enemy = Enemy<EnemyStateLightFeared>(Vector3.zero, null, Vector3.zero, new Vector3(4, 0, 0));
        PlayerLoop.Run(20);
        GameObject lamp = Lamp(enemy.transform.position, Color.cyan);
        PlayerLoop.Run(2);
        Vector3 frozen = enemy.transform.position;
        PlayerLoop.Run(10);
        Assert.Same(enemy.stayPositionState, enemy.currentState);
        Assert.Equal(frozen, enemy.getAgent().destination);
        Assert.Equal(frozen, enemy.transform.position);

        // The wait is the seekTime read in Awake (1.5 s), counted from the last light.
        Object.Destroy(lamp);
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
        GameObject lamp = Lamp(new Vector3(0.9f, 0, 0.3f), Color.yellow);
        PlayerLoop.Run(60);
        Assert.Same(enemy.stayPositionState, enemy.currentState);
        Assert.Equal(lamp.transform.position, enemy.getAgent().destination);
        Near(lamp.transform.position, enemy.transform.position);

        Object.Destroy(lamp);
        GameObject lantern = Lamp(new Vector3(0.9f, 0, 0.3f), Color.yellow);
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
        var enemy = Enemy<EnemyStateLightFeared>(Vector3.zero, e => e.speed = 2, Vector3.zero, new Vector3(0, 0, 6));
        GameObject essaim = Make("Essaim", Vector3.zero, enemy.transform, typeof(AnimationEssaimPointes));
        Transform spike = Make("Pointe", new Vector3(0.3f, 0, 0), essaim.transform).transform;
        spike.gameObject.SetActive(true);
        essaim.SetActive(true);
        PlayerLoop.Run(40);
        Assert.True((spike.rotation * Vector3.forward).z > 0.8f);

        int frames = 0;
        while (!enemy.attackBool && frames++ < 100)
        {
            PlayerLoop.Frame();
        }
        Vector3 goal = new Vector3(0, 1.68f, 3);
        float start = (spike.position - goal).magnitude;
        PlayerLoop.Run(10);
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
        Near(-Vector3.forward, rings[3].rotation * Vector3.forward);

        Lamp(new Vector3(0.5f, 0, 0), Color.cyan);
        PlayerLoop.Run(50);
        Assert.NotSame(enemy.patrollState, enemy.currentState);
        Near(-Vector3.forward, rings[0].rotation * Vector3.forward, 0.1f);
    }
}
