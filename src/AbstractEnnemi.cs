/*
 * Drives an enemy with a NavMeshAgent and three state objects (stay, patrol, chase) that hold a
 * back reference and switch behaviour by assigning currentState. Start finds the player and copies
 * the patrol checkpoints. Update then delegates to the current state each frame, and that state
 * calls back into the movement and distance methods. Touching the object tagged PlayerGroup sends
 * it YouAreDead.
 */
using UnityEngine.AI;
using UnityEngine;
using UnityEngine.EventSystems;


public abstract class AbstractEnnemi : LightObject
{
    public string displayName = "Ennemi basique";
    protected NavMeshAgent agent;
    protected GameObject player;
    protected Vector3[] patrolCheckpoints;

    protected Transform currentPosition;

    public Vector3 currentPatrollTarget;


    public bool attackBool = false;
    public int indexCurrentPatrollTarget = 0;

    public float speed = 1;
    public float precision = 1;
    public float seekTime = 1.5f;

    private Animator playerAnimator;

    private float attackTime = 0;

    public EnnemiStates currentState;

    public EnnemiStayPositionState stayPositionState;
    public EnnemiPatrollState patrollState;
    public EnnemiChasePlayerState chaseState;

    protected virtual void Awake()
    {
        // The states are built in Awake so they exist before Start picks patrol. The stay state
        // copies seekTime here, so later edits to seekTime don't reach it.
        stayPositionState = new EnnemiStayPositionState(this, seekTime);
        patrollState = new EnnemiPatrollState(this);
        chaseState = new EnnemiChasePlayerState(this);
        agent = GetComponent<NavMeshAgent>();
    }

    protected virtual void Start()
    {
        base.Start();
        player = GameObject.Find("PlayerGroup");
        currentPosition = GetComponent<Transform>();
        playerAnimator = player.GetComponent<Animator>();
        indexCurrentPatrollTarget = 0;
        agent.speed = speed;
        currentState = patrollState;
        // Checkpoints are copied once as world positions, so moving the ListPos children
        // afterwards leaves the route unchanged.
        Transform[] listPatroll = GetComponentInChildren<ListPos>().GetListPos();
        patrolCheckpoints = new Vector3[listPatroll.Length];
        int index = 0;
        foreach (Transform place in listPatroll ){
            patrolCheckpoints[index] = place.position;
            index = index + 1;
        }
        currentPatrollTarget = patrolCheckpoints[0];
        Colorize();
    }

    void Update()
    {
        this.currentState.UpdateState();
        currentPosition = GetComponent<Transform>();
        // attackBool clears after one accumulated second. attack doesn't zero attackTime, so
        // repeated hits don't extend the window.
        if (attackBool)
        {
            this.attackTime += Time.deltaTime;
            if(this.attackTime >=1f)
            {
                this.attackBool = false;
                this.attackTime = 0f;
            }
        }
    }


    public Vector3 getPlayerPos()
    {
        return player.transform.position;
    }

    public bool isPlayerDead()
    {
        return playerAnimator.GetBool("dead");
    }

    public void attack(Collision col)
    {
        this.attackBool = true;
        Debug.Log(this.name + " entered in collision with " + col.gameObject.name);
        // attackBool is set for any collision, but the kill message goes only to a living object
        // tagged PlayerGroup, so a dead player is not messaged again.
        if (col.gameObject.tag == "PlayerGroup" && !playerAnimator.GetBool("dead"))
        {
            ExecuteEvents.Execute<IPlayerMessageTarget>(
                target: col.gameObject,
                eventData: null,
                functor: (dest, data) =>
                {
                    dest.YouAreDead(this.name);
                }
            );
        }
    }

    void OnCollisionEnter(Collision col)
    {
        attack(col);
    }

    public NavMeshAgent getAgent()
    {
        return agent;
    }

    public void gotoTargetPosition(Vector3 targetPostion)
    {
        agent.destination = targetPostion;
    }

    public void checkDistanceToPatrollTarget()
    {
        // Patrol loops: with 3 checkpoints, reaching index 2 within precision gives 3 % 3 = 0, so
        // the target wraps to the first point.
        if(patrolCheckpoints.Length > 1){
            if ((currentPosition.position - currentPatrollTarget).magnitude < precision)
            {
                indexCurrentPatrollTarget++;
                indexCurrentPatrollTarget = indexCurrentPatrollTarget % patrolCheckpoints.Length;
                currentPatrollTarget = patrolCheckpoints[indexCurrentPatrollTarget];
            }
        }
        else {
            currentPatrollTarget = patrolCheckpoints [0];
            currentState.toStayPositionState ();
        }
    }
}
