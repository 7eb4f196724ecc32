/*
 * Enemy drawn by strong light. An emitter tagged PlayerGroup makes it chase the player; any other
 * emitter sends it to that emitter's position to stay there, with seekTime 2.
 */
using UnityEngine;

public class EnemyStateLightLoverPatrol : AbstractEnnemi {

    public int lightTreshold = 1;

    protected override void Lighted(Color color, GameObject emetor, int priority){

        if (priority >= lightTreshold){
            if (emetor.tag == "PlayerGroup") {
                currentState.toChasePlayerState();
            } else {
                gotoTargetPosition(emetor.transform.position);
                currentState.toStayPositionState();
                seekTime = 2;
            }
        } else {
            Nighted(color, emetor);
        }
        
    }

    protected override void Nighted(Color color, GameObject emetor){
    }
}
