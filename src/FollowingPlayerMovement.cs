using UnityEngine;

/// <summary>
/// Follows the player.
/// </summary>
public class FollowingPlayerMovement : FireflyMovement
{
    public override Vector3 NextPoint(Vector3 fireflyPosition, Vector3 playerPosition)
    {
        return playerPosition;
    }
}
