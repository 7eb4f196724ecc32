/// <summary>
/// The platform waits on a boarding point until it is sent to the next one.
/// </summary>
public class MovingPlatformStayPositionState : MovingPlatformStates
{
    MovingPlatform platform;
    float traveltime;

    public MovingPlatformStayPositionState(MovingPlatform platform, float traveltime)
    {
        this.platform = platform;
        this.traveltime = traveltime;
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
