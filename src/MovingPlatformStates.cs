/// <summary>
/// A state of the moving platform: waiting on a boarding point or moving to the next one.
/// </summary>
public interface MovingPlatformStates
{
    void UpdateState();

    void toWaitingState();

    void toMovingState(BoardingPlatformController goal, float traveltime);
}
