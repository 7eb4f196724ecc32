/*
 * Holds the enemy in place for seekTime seconds, then returns it to patrol. Every transition
 * zeroes the timer so each stay starts fresh.
 */
using UnityEngine;

public class EnnemiStayPositionState : EnnemiStates
{
    AbstractEnnemi ennemiControll;
    float seekTime;
    float currentTimer;
    // Use this for initialization
    public EnnemiStayPositionState(AbstractEnnemi ennemicontroll, float seekT)
    {
        ennemiControll = ennemicontroll;
        seekTime = seekT;
        currentTimer = 0;
    }

    // Update is called once per frame
    public void UpdateState()
    {
        // A seekTime of zero or less disables the timer, so the enemy stays until another state
        // change is requested.
        if (seekTime > 0)
        {
            currentTimer += Time.deltaTime;
            if (currentTimer > seekTime)
            {
                toPatrollState();
            }
        }
    }

    public void toPatrollState()
    {
        ennemiControll.currentState = ennemiControll.patrollState;
        currentTimer = 0;
    }

    public void toStayPositionState()
    {
        currentTimer = 0;
    }

    public void toChasePlayerState()
    {
        ennemiControll.currentState = ennemiControll.chaseState;
        currentTimer = 0;
    }
}
