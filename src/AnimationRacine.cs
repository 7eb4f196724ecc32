using UnityEngine;

public class AnimationRacine : MonoBehaviour {

    public float vit;
    public float evolutionPosition;
    public float scaling = 1f;

    public float rayon = 0.2f;

    public Vector3 TentaculeDirection;

    public float dephasage;

    float timing;

    private Transform[] transformList;
    private Vector3[] oldPos;
    private Vector3[] oldScale;

    private float randomu;
    private Vector3 randomDirection;



    // Use this for initialization
    void Start () {

        randomu = Random.value;
        randomDirection = Random.insideUnitSphere;
        timing = randomu;

        // Only direct children are taken, not grandchildren.
        transformList = new Transform[transform.childCount];

        for (int i = 0; i < transform.childCount; i++)
        {
            transformList[i] = transform.GetChild(i);
        }

        // Save the position before moving 
        oldPos = new Vector3[transformList.Length];
        oldScale = new Vector3[transformList.Length];
        for (int i = 0; i < transformList.Length; i++)
        {
            oldPos[i] = transformList[i].localPosition;
            oldScale[i] = transformList[i].localScale;
        }

    }

    // Assez fixe dans l'axe de base, Oscille en phase avec les autres de l'axe de base à l'autre extremité,
    //longueur grandissante
    Vector3 fonctionPos(int pos)
    {
        // Longueur du l'instant i au temps initiale
        float longueur = ((pos + 1) * rayon * 0.1f);

        
       

        // The phase lags by evolutionPosition per index, so the wave travels along the chain.
        return (TentaculeDirection + 0f*randomDirection) * longueur * Mathf.Sin((timing - pos * evolutionPosition) * vit * Mathf.PI);
    }


    Vector3 fonctionScale(int pos)
    {
        // Every child gets the same scale of 0.76 whatever its index, and the saved oldScale is
        // not used.
        return (0.8f) * new Vector3(0.95f, 0.95f, 0.95f);
    }


    // Update is called once per frame
    void FixedUpdate () {

        timing += Time.deltaTime;


        // For all the tentacle
        for (int i = 0; i < transformList.Length; i++)
        {
            // Difference between 2 positions
            Vector3 actualTrans = -transformList[i].localPosition + oldPos[i] + fonctionPos(i); 

            // Add the position and scale for each tentacle
            transformList[i].localPosition += actualTrans;
            transformList[i].localScale = fonctionScale(i);
        }
    }
}
