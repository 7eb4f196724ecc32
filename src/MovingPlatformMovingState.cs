using UnityEngine;

/// <summary>
/// Carries the platform from where it stands to the goal over traveltime, with every boarding point
/// blocked and the walls up, then leaves it waiting on the goal.
/// </summary>
public class MovingPlatformMovingState : MovingPlatformStates
{
    MovingPlatform platform;
    BoardingPlatformController goal;
    float traveltime;
    float timing;
    Vector3 startPosition;

    public MovingPlatformMovingState(MovingPlatform platform, BoardingPlatformController goal, float traveltime)
    {
        this.platform = platform;
        this.goal = goal;
        this.traveltime = traveltime;
    }

    public void UpdateState()
    {
        timing += Time.deltaTime;
        platform.SetCurrentPosition(Vector3.Lerp(startPosition, goal.getPosition(), timing / traveltime));
        if (timing >= traveltime)
        {
            toWaitingState();
        }
    }

    public void toWaitingState()
    {
        platform.SetCurrentPosition(goal.getPosition());
        platform.ObstacleDeactivation(goal);
        platform.CollidersActivation(false);
        platform.NavAgentActivation();
        platform.currentState = platform.stayPositionState;
    }

    public void toMovingState(BoardingPlatformController goal, float traveltime)
    {
        this.goal = goal;
        this.traveltime = traveltime;
        timing = 0f;
        startPosition = platform.GetCurrentPosition();
        platform.ObstacleActivation();
        platform.CollidersActivation(true);
        platform.NavAgentDeactivation();
        platform.currentState = this;
    }
}
