/*
 * Idle phase of the cone enemy: it counts elapsed time while making the cone float, refuses a
 * switch to rotation until sleepTime has passed, and resets its timer when it allows one.
 */
using UnityEngine;

public class ConeIdleState : ConeAbstractStateCone
{
    EnemyCone cone;
    float timing = 0;
    float sleepTime;

    public ConeIdleState(EnemyCone cone, float time)
    {
        this.cone = cone;
        this.sleepTime = time;
    }

    public void updateState()
    {
        this.timing = timing + Time.deltaTime;
        this.cone.Floating();
    }

    public void toIdleState()
    {
        cone.currentState = cone.idleState;
    }

    public void toRotationState()
    {
        if (timing > sleepTime)
        {
            timing = 0;
            cone.currentState = cone.rotationState;
        }
    }
}
