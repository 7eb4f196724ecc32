/*
 * Patrol state that walks the enemy from checkpoint to checkpoint.
 */
using UnityEngine;

public class EnnemiPatrollState : EnnemiStates
{
    AbstractEnnemi ennemiControll;
    // Use this for initialization
    public EnnemiPatrollState(AbstractEnnemi ennemicontroll)
    {
        ennemiControll = ennemicontroll;
    }

    // Update is called once per frame
    public void UpdateState()
    {
        // The distance check runs first so the destination set next uses the new target. It may
        // also switch to the stay state mid-update.
        ennemiControll.checkDistanceToPatrollTarget();
        ennemiControll.gotoTargetPosition(ennemiControll.currentPatrollTarget);
    }

    public void toPatrollState()
    {
    }

    public void toStayPositionState()
    {
        ennemiControll.currentState = ennemiControll.stayPositionState;
    }

    public void toChasePlayerState()
    {
        ennemiControll.currentState = ennemiControll.chaseState;
    }
}
