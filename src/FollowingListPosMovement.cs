using UnityEngine;

/// <summary>
/// Visits the positions in order and stays at the last.
/// </summary>
public class FollowingListPosMovement : FireflyMovement
{
    private Vector3[] positions;
    private int index;

    public FollowingListPosMovement(Vector3[] positions)
    {
        this.positions = positions;
    }

    public override Vector3 NextPoint(Vector3 fireflyPosition, Vector3 playerPosition)
    {
        if (index < positions.Length - 1 && (positions[index] - fireflyPosition).magnitude < 0.1f)
        {
            index++;
        }
        return positions[index];
    }
}
