/*
 * Waves a chain of child cubes up and down with a cosine whose amplitude and phase grow with the
 * cube's index, counted from one end when isRight is set and from the other end otherwise.
 */
using UnityEngine;

public class AnimationMouette : MonoBehaviour {

    public float period = 1f;
    public float amplitude = 1f;

    public float dephasage;

    public float amplitudeBetweenEachCubes;

    private Transform[] cubes;
    private float timer;

    public bool isRight;

    private float[] randDephasage;

	// Use this for initialization
	void Start () {

        cubes = transform.GetComponentsInChildren<Transform>();
        randDephasage = new float[cubes.Length];
        for (int i = 1; i < cubes.Length; i++)
        {
            randDephasage[i] = 0.01f*Random.value;
        }

	}

    // Update is called once per frame
    void FixedUpdate () {

        timer += Time.deltaTime;

        
        for (int i = 1; i < cubes.Length; i++)
        {
            Vector3 pos = cubes[i].position;
            if (isRight)
            {
                // The offset is added to the current position rather than a stored one, so the
                // offsets of successive steps accumulate.
                pos.y += i*amplitudeBetweenEachCubes * Mathf.Cos(2 * Mathf.PI * (i * dephasage + timer / period));

            }
            else
            {
                // Only this branch uses randDephasage, a fixed extra phase per cube below 0.01.
                pos.y += (cubes.Length-i) * amplitudeBetweenEachCubes * Mathf.Cos(2 * Mathf.PI * ((cubes.Length - i) *(dephasage+randDephasage[i]) + timer / period));

            }
            cubes[i].position = pos;
        }




    }
}
