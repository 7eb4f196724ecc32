using UnityEngine;

public class AnimationStraightLineMove : MonoBehaviour {


    Rigidbody rb;
	// Use this for initialization
	void Start () {

        rb = GetComponent<Rigidbody>();
        // The speed is set once; afterwards physics such as drag or collisions can change it.
        rb.velocity = new Vector3(-1f, 0f, 0f);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
