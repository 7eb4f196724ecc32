/*
 * Runs an expanding ripple: the object grows uniformly while its emission fades, then snaps back
 * to zero scale and its original emission. With onlyOnce set, it starts at once and destroys the
 * object holding a Light above it when the first growth ends. Otherwise it waits timeOffset once,
 * then timeWait before each growth.
 */
using UnityEngine;

public class AnimationGoutteDEau : MonoBehaviour {





    public float sizeMax = 2f;
    public float speed = 1f;
    public float timeWait = 1f;

    public float timeOffset;
    private bool hasWaited = false;

    private bool launch = false;
    public bool onlyOnce = false;

    private float timerWait = 0f;


    private Renderer rend;
    private Color initialColor;

    // Use this for initialization
    void Start () {

        rend = GetComponent<Renderer>();
        initialColor = rend.material.GetColor("_EmissionColor");


        if (onlyOnce)
        {
            launch = true;
        }

    }

    void sizeUp()
    {
       

        transform.localScale += speed * Time.deltaTime * new Vector3(1f, 1f, 1f);
        // Emission falls linearly with the scale magnitude: at magnitude 1 with sizeMax 2 it is
        // half the initial colour.
        Color col = (sizeMax - transform.localScale.magnitude) / sizeMax * initialColor;
        rend.material.SetColor("_EmissionColor", col);
        
    }

    void zeroScale()
    {
        transform.localScale = Vector3.zero;
        rend.material.SetColor("_EmissionColor", initialColor);
        if (onlyOnce)
        {
            Destroy(GetComponentInParent<Light>().gameObject);
        }
    }

	// Fixed pas de temps fixe
	void FixedUpdate () {

        if (!launch)
        {
            timerWait += Time.deltaTime;

            // The timeOffset wait happens only once; after it, hasWaited switches the timer to
            // counting toward timeWait.
            if (timerWait > timeOffset && !hasWaited)
            {
                timerWait = 0;
                hasWaited = true;
            }
        }
        
        // timerWait advances only while not launched and is reset here, so each growth waits a
        // fresh timeWait.
        if (timerWait > timeWait && hasWaited)
        {
            launch = true;
            timerWait = 0f;
        }


        if (launch)
        {
            sizeUp();

            if (transform.localScale.magnitude > sizeMax)
            {
                zeroScale();
                launch = false;
            }
        }
      
    }
}
