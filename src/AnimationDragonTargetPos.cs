/*
 * Flies an object toward a position given through setTargetPosition, then circles once it gets
 * close. FixedUpdate sets arrived when the object is within sensibility of the target. Before that
 * it moves by the spiral from fonctionPos, afterwards by the horizontal circle from
 * fonctionPosCircle, both scaled by vit. After setDeath(true), each step taken after arrival also
 * shrinks the object until it is destroyed, and getArrived lets other code poll for arrival.
 */
using UnityEngine;

public class AnimationDragonTargetPos : MonoBehaviour
{

    public float vit = 3f;
    public float rayon = 1f;
    public float sensibility = 0.5f;

    public float speedCircling = 2f;
    public float radiusCircle = 0.8f;


    private float timing;
    private float timerCircle;

    private Vector3 randomVect;

    private Vector3 targetPosition = new Vector3(0f, 0f, 0f);
    private bool arrived;

    private float timeToLive;
    private bool isDead;

    private Vector3 oldPos;
    private Renderer rend;


    public void setTargetPosition(Vector3 target)
    {
        // The stored target is offset from the given point: with radiusCircle 0.8 the shift is
        // (-0.9, 0, -1.0).
        targetPosition = target + new Vector3(radiusCircle / 2 - 1.3f, 0f, -(radiusCircle/2 + 0.6f));
        
    }

    public void setColor(Color col)
    {
        // rend is assigned in Start, so this must not be called before Start has run.
        rend.material.SetColor("_EmissionColor", col);
    }

    public void Start()
    {
        rend = GetComponent<Renderer>();
        oldPos = GetComponent<Transform>().position;
        randomVect = Random.insideUnitSphere;
    }

    Vector3 fonctionPos()
    {
        timing -= Time.deltaTime * 2f;
        Vector3 Normal1 =-(targetPosition - transform.position).normalized; 
        Vector3 Normal2 = new Vector3(1f, 0f, 0f);
        Vector3 Normal3 = new Vector3(0f, 1f, 0f);
        Vector3.OrthoNormalize(ref Normal1, ref Normal2, ref Normal3);

        return rayon * Mathf.Cos(2f * Mathf.PI * timing) * Normal2 + rayon * Mathf.Sin(2f * Mathf.PI * timing) * Normal3 - (2f * Normal1+randomVect); 
    }

    Vector3 fonctionPosCircle()
    {
        timerCircle += Time.deltaTime;

        // Returns a velocity, not a position; integrated, it traces a circle of radius
        // vit*radiusCircle/speedCircling (1.2 with the defaults) around the point where circling
        // began.
        return radiusCircle * new Vector3(Mathf.Cos(speedCircling*timerCircle), 0f, Mathf.Sin(speedCircling * timerCircle));
    }

    // Update is called once per frame
    void FixedUpdate()
    {


        Vector3 v = targetPosition - transform.position;
        if (v.magnitude < sensibility)
        {
            // arrived is never reset, so once it is set the object keeps circling even if the
            // target later moves.
            arrived = true;
        }



        // Shrinking runs only inside this branch, so setDeath before arrival has no visible effect
        // until the object arrives.
        if (arrived)
        {
            transform.position = transform.position + vit*Time.deltaTime * fonctionPosCircle();
            if (isDead)
            {
                animationToDeath();

            }

        }
        else
        {

           transform.position = transform.position + vit * Time.deltaTime * fonctionPos();

        }
    }

    void animationToDeath()
    {

        // Scale drops by 5% per fixed step; from a unit scale (magnitude about 1.73) it falls
        // below 0.01 after about 101 steps.
        transform.localScale *= 0.95f;
        if (transform.localScale.magnitude < 0.01f)
        {
            Destroy(gameObject);

        }

    }

    public bool getArrived()
    {
        return arrived;
    }

    public void setDeath(bool launchDeath)
    {
        isDead = launchDeath;
    }

}
