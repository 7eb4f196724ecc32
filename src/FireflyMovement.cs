using UnityEngine;

/// <summary>
/// A way for the firefly to move: the point to head for, from the firefly's and the player's positions.
/// </summary>
public abstract class FireflyMovement
{
    public abstract Vector3 NextPoint(Vector3 fireflyPosition, Vector3 playerPosition);
}
