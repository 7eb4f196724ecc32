/*
 * Spins three large and three small tori around the world Y, X and Z axes, and with the default
 * periods they turn half as fast while the parent enemy is chasing. Start takes the first six
 * child transforms after this object's own, in hierarchy order, the large ones first and then the
 * small ones. Each FixedUpdate fetches EnemyStateLightLoverPatrol from the parent, picks the idle
 * or chase periods and rotates each torus by 360 degrees per period.
 */
using UnityEngine;

public class AnimationTorus : MonoBehaviour {

    public float timeForRotationLargeTorusIdle = 2f;
    public float timeForRotationSmallTorusIdle = 1f;

    public float timeForRotationLargeTorusChase = 4f;
    public float timeForRotationSmallTorusChase = 2f;

    private float timeForRotationLargeTorus;
    private float timeForRotationSmallTorus;

    private bool isChasing;

    private Transform[] largeTorus = new Transform[3];
    private Transform[] smallTorus = new Transform[3];


    // Use this for initialization
    void Start () {

        Transform[] transformList = GetComponentsInChildren<Transform>();

        // Needs at least seven transforms in the hierarchy, this object included, or index i + 4
        // runs past the array.
        for (int i = 0; i < 3; i++)
        {
            largeTorus[i] = transformList[i + 1];
            smallTorus[i] = transformList[i + 4];
        }
    }

    // Update is called once per frame
    void FixedUpdate () {

        EnemyStateLightLoverPatrol es = GetComponentInParent<EnemyStateLightLoverPatrol>();
        // Chase timings while the enemy is off patrol, idle timings again once it is back.
        isChasing = es.currentState != es.patrollState;

        if (!isChasing)
        {
            timeForRotationLargeTorus = timeForRotationLargeTorusIdle;
            timeForRotationSmallTorus = timeForRotationSmallTorusIdle;
        }
        else
        {
            timeForRotationLargeTorus = timeForRotationLargeTorusChase;
            timeForRotationSmallTorus = timeForRotationSmallTorusChase;
        }



        // Each period is the time for one full turn: with the idle 2 s, the large tori turn 180
        // degrees per second.
        largeTorus[0].Rotate(360 * Time.deltaTime / timeForRotationLargeTorus * new Vector3(0f, 1f, 0f), Space.World);
        largeTorus[1].Rotate(360 * Time.deltaTime / timeForRotationLargeTorus * new Vector3(1f, 0f, 0f), Space.World);
        largeTorus[2].Rotate(360 * Time.deltaTime / timeForRotationLargeTorus * new Vector3(0f, 0f, 1f), Space.World);

        smallTorus[0].Rotate(360 * Time.deltaTime / timeForRotationSmallTorus * new Vector3(0f, 1f, 0f), Space.World);
        smallTorus[1].Rotate(360 * Time.deltaTime / timeForRotationSmallTorus * new Vector3(1f, 0f, 0f), Space.World);
        smallTorus[2].Rotate(360 * Time.deltaTime / timeForRotationSmallTorus * new Vector3(0f, 0f, 1f), Space.World);


    }
}
