using UnityEngine;

//Script underutilized
//Made to get an animation object goes up and down
public class AnimationSinusoid : MonoBehaviour {

    public float amplitude = 1f;
    private float periodFloat = 0.2f;
    public float timeFactor;
    private Vector3 initialPos;

    public float ampRandom;
    float randomFactor1;

    public float timeRandom;
    public float randomFactor2;

    Vector3 actualTrans;
    Vector3 oldTrans;

    float timing;

    // Use this for initialization
    void Start () {

        oldTrans = Vector3.zero;

        initialPos = GetComponent<Transform>().localPosition;


        randomFactor1 = 1f + ampRandom*Random.value;
        randomFactor2 = timeRandom*Random.value;

    }

    // Update is called once per frame
    void FixedUpdate () {
        timing += timeFactor * Time.deltaTime;
        // With periodFloat at 0.2, one cycle takes 5 units of timing; the peak offset is
        // 0.2*amplitude*randomFactor1.
        actualTrans = new Vector3(0f, amplitude*randomFactor1, 0f) * 0.2f * Mathf.Sin((timing + randomFactor2) * (2 * Mathf.PI * periodFloat));

        // Taking away the previous offset keeps the motion centred, so other changes to
        // localPosition are kept.
        transform.localPosition += -oldTrans + actualTrans;
        oldTrans = actualTrans;

    }
}
