/*
 * Moves a platform between boarding points listed under its parent, through state objects it
 * builds in Start and steps each FixedUpdate. It toggles the boarding points' NavMesh obstacles
 * and its own child colliders. It also turns off the player's NavMeshAgent while the player stands
 * on it and turns it back on afterward.
 */
using UnityEngine;
using UnityEngine.AI;

public class MovingPlatform : MonoBehaviour
{
    BoxCollider platformcollider;
    NavMeshAgent playeragent;
    bool playeron;
    

    BoardingPlatformController[] patrolBp;

    protected BoardingPlatformController nextGoal;

    int indicePatroll;

    MovingPlatformColliders MPC;

    public MovingPlatformStates currentState;

    public MovingPlatformStayPositionState stayPositionState;
    public MovingPlatformMovingState movingState;

    public float traveltime = 5;


    protected virtual void Start()
    {
        patrolBp = GetComponentInParent<MovingPlatformController>().getBPlist();
        playeragent = GameObject.Find("PlayerGroup").GetComponentInChildren<NavMeshAgent>();
        MPC = GetComponentInChildren<MovingPlatformColliders>();
        indicePatroll = 0;

        stayPositionState = new MovingPlatformStayPositionState(this, traveltime);
        // Needs at least one boarding point; the first one is the initial target.
        movingState = new MovingPlatformMovingState(this, patrolBp[indicePatroll], traveltime);

        

        // Set Current State :
        movingState.toWaitingState();

        platformcollider = GetComponent<BoxCollider>();
    }

    protected virtual void FixedUpdate(){
        currentState.UpdateState();
    }

    public Vector3 GetCurrentPosition(){
        return transform.position;
    }
    public void SetCurrentPosition(Vector3 newpos){
        transform.position = newpos;
    }

    public BoardingPlatformController getNextGoalPosition(){
        // Cycles through the list: with three points, the index goes 1, 2, 0, 1.
        indicePatroll = (indicePatroll+1)%(patrolBp.Length);
        return patrolBp[indicePatroll];
    }


    public void ObstacleActivation() {
        foreach (BoardingPlatformController BPC in patrolBp){
            BPC.ObstacleActivation(true);
        }
    }

    public void ObstacleDeactivation(BoardingPlatformController BPC) {
        BPC.ObstacleActivation(false);
    }

    public void CollidersActivation(bool value){
        MPC.CollidersActivation(value);
    }


    public void NavAgentActivation(){
        // Only re-enables an agent that NavAgentDeactivation turned off.
        if (playeron) {
            playeron = false;
            playeragent.enabled = true;
        }
    }

    public void NavAgentDeactivation(){
        if (playeronit()) {
            playeragent.enabled = false;
            playeron = true;
        }
    }

    public bool playeronit(){
        // ClosestPointOnBounds returns a point inside the box unchanged, so equal x and z mean the
        // agent is within the box's horizontal extent at any height. For example, a box spanning x
        // 0–4 with the agent at x 5 gives 4, so the agent is not on it.
        return platformcollider.ClosestPointOnBounds(playeragent.transform.position).x == playeragent.transform.position.x && platformcollider.ClosestPointOnBounds(playeragent.transform.position).z == playeragent.transform.position.z ;
    }

}
