/*
 * Enemy that stops where it stands when lit at or above lightTreshold: stay state, target set to
 * its own position, seekTime 2.
 */
using UnityEngine;

public class EnemyStateLightFeared : AbstractEnnemi {

    public int lightTreshold = 1;
    
    protected override void Lighted(Color color, GameObject emetor, int priority) {

        if (priority >= lightTreshold){
            currentState.toStayPositionState();
            gotoTargetPosition(this.transform.position);
            seekTime = 2;
        } else {
            Nighted(color, emetor);
        }
    }
    
    protected override void Nighted(Color color, GameObject emetor){
    }
}
