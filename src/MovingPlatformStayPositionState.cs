/// <summary>
/// The platform waits on a boarding point until it is sent to the next one.
/// </summary>
public class MovingPlatformStayPositionState : MovingPlatformStates
{
    MovingPlatform platform;

    public MovingPlatformStayPositionState(MovingPlatform platform, float traveltime)
    {
        // The travel time is handed on with each goal, in toMovingState.
        this.platform = platform;
    }

    public void UpdateState()
    {
    }

    public void toWaitingState()
    {
    }

    public void toMovingState(BoardingPlatformController goal, float traveltime)
    {
        platform.movingState.toMovingState(goal, traveltime);
    }
}
