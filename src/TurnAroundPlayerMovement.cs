using UnityEngine;

/// <summary>
/// Circles the player at radius r, at the player's height.
/// </summary>
public class TurnAroundPlayerMovement : FireflyMovement
{
    private float r;

    public TurnAroundPlayerMovement(float r)
    {
        this.r = r;
    }

    public override Vector3 NextPoint(Vector3 fireflyPosition, Vector3 playerPosition)
    {
        // A point just a little further round the circle: aiming far ahead would cut the chord
        // and circle inside r.
        float angle = Mathf.Atan2(fireflyPosition.z - playerPosition.z, fireflyPosition.x - playerPosition.x) + 0.1f;
        return playerPosition + r * new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle));
    }
}
