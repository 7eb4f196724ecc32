/*
 * Interaction point on a moving platform. While the platform waits in its stay state, an
 * interaction from a player standing on it sends it to the next boarding point and sets the
 * animator's moving flag.
 */
using UnityEngine;

public class MovingPlatformBasicInteraction : BasicInteractionTarget
{
    bool possibleInteract = false;
    MovingPlatform platform;
    BoardingPlatformController nextGoal;
    Animator anim;

    protected override void Start(){
        base.Start();
        platform = GetComponentInParent<MovingPlatform>();
        anim = GetComponentInParent<Animator>();
    }

    protected void FixedUpdate(){
        if (platform.currentState == platform.stayPositionState){
            possibleInteract = true;
            anim.SetBool("moving", false);
        }
    }

    public override void Interact() {
        base.Interact();
        if(possibleInteract && platform.playeronit()){
            // Cleared so further interactions do nothing until FixedUpdate sees the stay state
            // again.
            possibleInteract = false;
            nextGoal = platform.getNextGoalPosition();
            platform.currentState.toMovingState(nextGoal, platform.traveltime);

            anim.SetBool("moving", true);        
        }
    }
}
