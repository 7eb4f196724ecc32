/*
 * Runs the cone's open, rotate and close phases in sequence from one timer, then returns the cone
 * to idle and rearms for the next cycle.
 */
using UnityEngine;

public class ConeRotationState : ConeAbstractStateCone
{
    float timing = 0;
    float timeForOpening;
    float timeForClosing;
    float timeForRotation;
    float vit;
    bool opening;
    bool closing;
    bool rotation;

    EnemyCone cone;

    public ConeRotationState(EnemyCone cone, float timeForOpening, float timeForClosing, float timeForRotation)
    {
        this.cone = cone;
        this.timeForClosing = timeForClosing;
        this.timeForOpening = timeForOpening;
        this.timeForRotation = timeForRotation;
        this.opening = true;
    }

    public void updateState()
    {
        timing = timing + Time.deltaTime;


        if (opening)
        {
            cone.Open();
            // Leftover time carries into the next phase, which runs in the same update: with
            // timeForOpening 1 and timing 1.02, rotation starts at 0.02.
            if (timing > timeForOpening)
            {
                opening = false;
                timing = timing - timeForOpening;
                rotation = true;
            }
        }
        if (rotation)
        {
            cone.Rotate(timing);
            if (timing > timeForRotation)
            {
                rotation = false;
                timing = timing - timeForRotation;
                closing = true;
            }

        }
        if (closing)
        {
            cone.Close();
            if (timing > timeForClosing)
            {
                closing = false;
                timing = timing - timeForClosing;
            }
        }
        // After closing ends, all flags are false, and toIdleState resets the timer and the
        // opening flag, dropping any leftover time.
        if (!opening & !rotation & !closing)
        {
            this.toIdleState();
        }
    }

    public void toIdleState()
    {
        cone.currentState = cone.idleState;
        timing = 0;
        opening = true;
    }

    public void toRotationState()
    {
        // Already in rotation, this only reassigns the same state, so relighting mid-cycle has no
        // effect.
        cone.currentState = cone.rotationState;
    }
}
