/*
 * Moves the object from point to point around the player. Each goal is the player's position
 * raised by altitude plus a random offset of up to randomAmplitudeV3. The travel time of a leg is
 * its distance divided by speed, and FixedUpdate places the object with Slerp from the leg's start
 * point to the goal, using elapsed time over that duration. Coming within distanceDetectionGoal of
 * the goal picks a new goal and starts a new leg from the current position.
 */
using UnityEngine;

public class AnimationFirstBorn : MonoBehaviour {

    public Transform playerTransform;
    
    public float randomAmplitudeV3 = 4f;


    public float distanceDetectionGoal = 0.2f;

    public float speed = 2f;
    public float altitude = 1.5f;




    // Don't care about interface

    private Rigidbody rb;
    private Vector3 direction;

    private Vector3 goal;
    private Vector3 initialPos;
    private float timer;
    private float timeToGetToGoal;

    // Use this for initialization
    void Start () {

        rb = GetComponent<Rigidbody>();


        // Random amplitude

        goal = playerTransform.position + altitude * Vector3.up + randomAmplitudeV3 * Random.insideUnitSphere;

        initialPos = transform.position;

        // A goal 6 units away at speed 2 gives 3 seconds; Slerp clamps t at 1, so past that time
        // the object stays on the goal.
        timeToGetToGoal = (goal - transform.position).magnitude / speed;
        direction = (goal - transform.position).normalized;
    }
	
	// Fixed pas de temps fixe
	void FixedUpdate () {

        timer += Time.deltaTime;

        // Once timer reaches timeToGetToGoal the object sits on the goal, so this check fires on
        // the next step.
        if (distanceDetectionGoal > (transform.position - goal).magnitude )
        {
            goal = playerTransform.position + altitude * Vector3.up + randomAmplitudeV3 * Random.insideUnitSphere;

            direction = (goal - transform.position).normalized;

            timer = 0f;
            initialPos = transform.position;

            timeToGetToGoal = (goal - transform.position).magnitude / speed;
        }
        transform.position = Vector3.Slerp(initialPos, goal, timer/timeToGetToGoal);
    }
}
