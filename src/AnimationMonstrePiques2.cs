/*
 * Spins each child transform about the world Z axis through its own position, alternating
 * direction from child to child and multiplying the speed by angularSpeedCroissance for each step
 * up in child index.
 */
using UnityEngine;

public class AnimationMonstrePiques2 : MonoBehaviour {

    public float speed = 30f;
    public float angularSpeedCroissance = 1.15f;

    private Rigidbody[] rbs;
    private Transform[] trs;


    // Use this for initialization
    void Start () {
        rbs = GetComponentsInChildren<Rigidbody>();
        trs = GetComponentsInChildren<Transform>();
    }

    // Update is called once per frame
    void FixedUpdate () {

        float sign = -1f;

		for(int i=1;i<trs.Length; i++)
        {

            // With the defaults, child 1 turns at -34.5 degrees per second and child 2 at about
            // +39.7.
            trs[i].RotateAround(trs[i].position, Vector3.forward, Mathf.Pow(angularSpeedCroissance,i) * sign * speed * Time.deltaTime);
            sign *= -1;
        }


	}
}
