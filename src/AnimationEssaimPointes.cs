/*
 * Animates the child spikes of an enemy, which look ahead along its path and fly at the player
 * during an attack. Start caches every Transform under this object (index 0 is this object itself)
 * and gives each one a random change of scale. Each FixedUpdate reads enemy.attackBool, which is
 * set outside this file, mirrors it into the local attackBool with fresh aim offsets, and moves
 * each child toward the player while attacking. After timeToGetBackToPos the attack ends and
 * enemy.attackBool is cleared. Otherwise the children turn toward a point ahead of the enemy's
 * desired velocity, but only while it is unlit and patrolling.
 */
using UnityEngine;

public class AnimationEssaimPointes : MonoBehaviour
{
    public float scaleRandom = 0.5f;
    public float timeToRotate = 0.3f;

    private float timing;
    private float timeForRandomPos = 0.5f;
    private Vector3[] randomDirection;
    private Transform[] transformList;

    private Vector3[] lookTarget;

    private bool attackBool = false;

    private Vector3 lookGoalTarget;

    private Vector3 realGoal = new Vector3(0f, 0f, 0f);


    private Vector3[] randomAttackPosition;

    private float timerToGetBackToPos = 0f;

    private float timeToGetBackToPos = 0.5f;


    private AbstractEnnemi enemy;

    // Use this for initialization
    void Start()
    {
        // The enemy and its agent must already exist when Start runs; both are read again on every
        // FixedUpdate.
        enemy = GetComponentInParent<AbstractEnnemi>();
        transformList = GetComponentsInChildren<Transform>();
        // The look-ahead point is where 15 seconds of the enemy's desired velocity would carry it.
        lookGoalTarget = enemy.transform.position + 15 * enemy.getAgent().desiredVelocity;

        lookTarget = new Vector3[transformList.Length];
        randomDirection = new Vector3[transformList.Length];

        for (int i = 0; i < randomDirection.Length; i++)
        {
            randomDirection[i] = Random.insideUnitSphere;
            lookTarget[i] = enemy.getAgent().destination;
            // Adds a random vector of length up to scaleRandom, so each axis can grow or shrink
            // independently.
            transformList[i].localScale += scaleRandom*Random.insideUnitSphere;
            transformList[i].LookAt(lookTarget[i]);
        }

    }

    void animAttack(Vector3 playerPosition)
    {
        realGoal = playerPosition;
        // The timer is restarted only when it has already run past timeToGetBackToPos, so a new
        // attack after an ended one gets a full window, while repeated calls during one attack do
        // not extend it.
        if (timerToGetBackToPos > timeToGetBackToPos)
        {
            timerToGetBackToPos = 0f;

        }

    }



	// Fixed pas de temps fixe
	void FixedUpdate () {


        timing += Time.deltaTime;
        timerToGetBackToPos += Time.deltaTime;


        // Clearing enemy.attackBool here is what stops the following steps from calling animAttack
        // again.
        if(attackBool && timerToGetBackToPos > timeToGetBackToPos)

        {
            realGoal = Vector3.zero;
            attackBool = false;
            enemy.attackBool = false;
            print("Stop");
        }




        if (enemy.attackBool)
        {
            // The player is looked up by the object name PlayerGroup on every attacking step, and
            // the aim height is fixed at 1.68 whatever the player's own height.
            Vector3 playerPosition = GameObject.Find("PlayerGroup").transform.position;
            playerPosition.y = 1.68f;
            animAttack(playerPosition);

            
            // Offsets of up to 0.3 units are drawn only on the first step of an attack, so each
            // spike keeps its own aim point for the whole attack.
            if (!attackBool)
            {
                randomAttackPosition = new Vector3[transformList.Length];
                for (int i = 0; i < randomDirection.Length; i++)
                {

                    randomAttackPosition[i] = 0.3f*Random.insideUnitSphere;
                }

            }

            attackBool = true;
        }

        // Subtracting the period rather than zeroing timing keeps the interval at timeForRandomPos
        // even when a step overshoots it.
        if (timing > timeForRandomPos)
        {
            timing -= timeForRandomPos;
            for (int i = 0; i < randomDirection.Length; i++) {
                randomDirection[i] = new Vector3(0f, 0f, 0f);
                if ((transformList[i].position + randomDirection[i] - transform.position).magnitude > 1.2f)
                {
                    randomDirection[i] = -randomDirection[i];
                }
            }

        }

        lookGoalTarget = enemy.transform.position + 15 * enemy.getAgent().desiredVelocity;


        // The spikes move while attacking, or while the enemy is unlit and its current state has
        // the same type as its patrol state; the loop starts at 1 so this object's own transform
        // is left alone.
        if (enemy.attackBool || (!enemy.boolLight() && enemy.currentState.GetType() == enemy.patrollState.GetType()))
        {
            for (int i = 1; i < transformList.Length; i++)
            {
                // Each step the look target closes 5*deltaTime of the gap to the look-ahead point,
                // which is 10% of the gap at a 0.02 s step.
                lookTarget[i] += 5f* Time.deltaTime*(lookGoalTarget - lookTarget[i]);
                lookTarget[i].y = transformList[i].position.y + 0.5f*randomDirection[i].y;
                lookTarget[i] += 0.5f * randomDirection[i];
                if (!attackBool)
                {
                    transformList[i].LookAt(lookTarget[i]);
                }
                else
                {
                    transformList[i].LookAt(realGoal);
                }
                Vector3 goalTraj = new Vector3(0f, 0f, 0f);
                if (attackBool)
                {
                    // Each step moves 2.5*deltaTime of the remaining gap, so a spike slows as it
                    // nears its aim point; at a 0.02 s step it covers 5% of the distance.
                    goalTraj = (((realGoal + randomAttackPosition[i]) - transformList[i].position)*2.5f * Time.deltaTime);

                }
                transformList[i].position += randomDirection[i] * 0f * Time.deltaTime +  goalTraj;
            }


        }




    }
}
