/*
 * Drives one moving platform through a full round trip. The controller, two boarding points with
 * navmesh obstacles, and the platform with its walls and interaction button are built as one
 * hierarchy and activated; the test then calls Interact and steps frames. Checks cover where the
 * platform rests, which boarding obstacle is on, the wall colliders, the player's NavMeshAgent and
 * the Animator's moving flag.
 */
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class PlatformTests : SceneTest
{
    [Fact]
    public void PlatformCarriesBetweenBoardingPointsWhenThePlayerOnItInteracts()
    {
        GameObject player = Player(new Vector3(5, 1, 5));
        // The agent is a child of the player at its position and is switched off while the
        // platform travels.
        NavMeshAgent agent = Make("Agent", player.transform.position, player.transform, typeof(NavMeshAgent)).GetComponent<NavMeshAgent>();
        agent.gameObject.SetActive(true);
        GameObject controller = Make("Plateforme", Vector3.zero, null, typeof(MovingPlatformController));
        GameObject boarding = Make("Embarquements", Vector3.zero, controller.transform, typeof(MovingPlatformBoardingPosition));
        NavMeshObstacle[] points = new NavMeshObstacle[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject point = Make("Point" + i, new Vector3(10 * i, 0, 0), boarding.transform, typeof(NavMeshObstacle), typeof(BoardingPlatformController));
            points[i] = point.GetComponent<NavMeshObstacle>();
            point.SetActive(true);
        }
        // Placed at (3, 0, 3), the platform settles on the first boarding point at the origin
        // within two frames, and that point's obstacle turns off.
        GameObject platform = Make("Plateau", new Vector3(3, 0, 3), controller.transform, typeof(BoxCollider), typeof(Animator));
        platform.GetComponent<BoxCollider>().size = new Vector3(3, 1, 3);
        Add<MovingPlatform>(platform, p => p.traveltime = 1);
        // Two BoxColliders form the walls, which are enabled only during travel.
        GameObject walls = Make("Murs", Vector3.zero, platform.transform, typeof(BoxCollider), typeof(BoxCollider), typeof(MovingPlatformColliders));
        GameObject interaction = Make("Interaction", Vector3.zero, platform.transform, typeof(MovingPlatformBasicInteraction));
        foreach (GameObject go in new[] { walls, interaction, platform, boarding, controller })
        {
            go.SetActive(true);
        }
        MovingPlatformBasicInteraction button = interaction.GetComponent<MovingPlatformBasicInteraction>();
        Animator anim = platform.GetComponent<Animator>();
        PlayerLoop.Run(2);
        Assert.Equal(Vector3.zero, platform.transform.position);
        Assert.False(points[0].enabled);
        Assert.All(walls.GetComponents<Collider>(), c => Assert.False(c.enabled));

        // Off the platform, the player's interaction does nothing.
        button.Interact();
        PlayerLoop.Run(5);
        Assert.Equal(Vector3.zero, platform.transform.position);

        // This point lies within the 3 by 3 platform resting at the origin, so the next Interact
        // counts as coming from the player on board.
        player.transform.position = new Vector3(0.5f, 1, -0.5f);
        button.Interact();
        Assert.True(anim.GetBool("moving"));
        Assert.True(points[0].enabled && points[1].enabled);
        Assert.All(walls.GetComponents<Collider>(), c => Assert.True(c.enabled));
        Assert.False(agent.enabled);
        PlayerLoop.Run(25);
        // While it travels, an interaction does nothing.
        button.Interact();
        // With traveltime 1, twenty-five frames in, the platform is near the midpoint of the
        // 10-unit trip.
        Near(new Vector3(5, 0, 0), platform.transform.position, 0.3f);

        PlayerLoop.Run(30);
        Assert.Equal(new Vector3(10, 0, 0), platform.transform.position);
        Assert.False(points[1].enabled);
        Assert.True(points[0].enabled);
        Assert.All(walls.GetComponents<Collider>(), c => Assert.False(c.enabled));
        Assert.True(agent.enabled);
        Assert.False(anim.GetBool("moving"));

        // From the far point, the same steps bring the platform back to the origin within 55
        // frames.
        player.transform.position = new Vector3(10, 1, 0);
        button.Interact();
        PlayerLoop.Run(55);
        Assert.Equal(Vector3.zero, platform.transform.position);
        Assert.False(points[0].enabled);
    }
}
