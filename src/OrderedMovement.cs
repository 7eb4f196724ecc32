using UnityEngine;

/// <summary>
/// Goes to the wanted position and stays there.
/// </summary>
public class OrderedMovement : FireflyMovement
{
    private Vector3 wantedPosition;

    public OrderedMovement(Vector3 wantedPosition)
    {
        this.wantedPosition = wantedPosition;
    }

    public override Vector3 NextPoint(Vector3 fireflyPosition, Vector3 playerPosition)
    {
        return wantedPosition;
    }
}
