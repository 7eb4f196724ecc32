/*
 * Chase state: every update retargets the agent at the player's current position, and hands over
 * to the stay state once the player's Animator reports dead.
 */
using UnityEngine;

public class EnnemiChasePlayerState : EnnemiStates
{
    AbstractEnnemi ennemiControll;
    // Use this for initialization
    public EnnemiChasePlayerState(AbstractEnnemi ennemicontroll)
    {
        ennemiControll = ennemicontroll;
    }

    // Update is called once per frame
    public void UpdateState()
    {
        ennemiControll.gotoTargetPosition(ennemiControll.getPlayerPos());
        if (ennemiControll.isPlayerDead()){
            toStayPositionState ();
        }
    }

    public void toPatrollState()
    {
        ennemiControll.currentState = ennemiControll.patrollState;
    }


    public void toStayPositionState()
    {
        ennemiControll.currentState = ennemiControll.stayPositionState;
    }

    /// <summary>
    /// Already chasing, so the request is ignored.
    /// </summary>
    public void toChasePlayerState(){
    }
}
