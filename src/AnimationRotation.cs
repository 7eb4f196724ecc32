/*
 * Spins the object every frame by rotationSpeed degrees per axis, scaled by a per-instance factor
 * between 0.5 and 1.5 when randomSpeed is set and by 1 otherwise.
 */
using UnityEngine;

public class AnimationRotation : MonoBehaviour {

    public bool randomSpeed = false;
    public Vector3 rotationSpeed = new Vector3(0f, 1f, 0f);
    private float randomSpeedAcc;
	
	// Use this for initialization
	void Start () {

        if (randomSpeed)
        {
            randomSpeedAcc = 0.5f+ Random.value;
        }
        else
        {
            randomSpeedAcc = 1f;
        }

    }

    public void setRotation(Vector3 v)
    {
        rotationSpeed = v;
    }

    // Update is called once per frame
    void Update () {
        // The angle is applied per frame, not per second.
        transform.Rotate(rotationSpeed*randomSpeedAcc);
    }
}
