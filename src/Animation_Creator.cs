using UnityEngine;

/// <summary>
/// Moves and rescales every transform under this object (including itself) as a travelling sine
/// wave along the chain, offset from the positions and scales captured at start.
/// </summary>
public class Animation_Creator : MonoBehaviour
{
    private Transform[] transformList;
    private Vector3[] oldPos;
    private Vector3[] oldScale;

    private float timing;

    public float scaling = 1f;
    public float vit;
    public float evolutionPosition;

    public Vector3 TentaculeDirection;

    public float rayon = 0.2f;

    public float dephasage;
    private float randomu;

    private Vector3 randomDirection;

    // Initialize
    private void Start()
    {
        randomu = Random.value;
        randomDirection = Random.insideUnitSphere;

        // Starting the clock at a random value in [0,1) desynchronises several copies of this
        // component.
        timing = randomu;
        // GetComponentsInChildren includes this object's own transform at index 0, so the root
        // moves too.
        transformList = GetComponentsInChildren<Transform>();
        oldPos = new Vector3[transformList.Length];
        oldScale = new Vector3[transformList.Length];
        for (int i = 0; i < transformList.Length; i++)
        {
            oldPos[i] = transformList[i].position;
            oldScale[i] = transformList[i].localScale;
        }
    }

    // The return is the position you want to add on the block in call back
    private Vector3 fonctionPos(int pos)
    {
        float scalemagnitude = oldScale[pos].magnitude;
        float currentscagemagnitude = transformList[pos].localScale.magnitude;

        // Since fonctionScale shrinks later entries, this factor differs per index and can go
        // negative, flipping the sine for those entries.
        float scale = 1 - (0.1f + scalemagnitude) / currentscagemagnitude; // efficace en moyenne

        // The random direction is multiplied by zero, so only TentaculeDirection drives the
        // offset; evolutionPosition delays each index along the wave.
        return (TentaculeDirection + 0f * randomDirection) * scale * Mathf.Sin((timing - pos * evolutionPosition) * vit * Mathf.PI);

    }

    // The return is the scale you want to multiply on the block in call back
    private Vector3 fonctionScale(int pos)
    {
        // Linear taper by index: with 5 transforms, index 0 gets 8/5 of its start scale and index
        // 4 gets 4/5.
        return ((float)(transformList.Length + 3) - pos) / (transformList.Length) * oldScale[pos];
    }


    // Call back each frame
    private void FixedUpdate()
    {
        // Time.deltaTime inside FixedUpdate returns the fixed timestep.
        timing = timing + Time.deltaTime;

        for (int i = 0; i < transformList.Length; i++)
        {
            transformList[i].position = oldPos[i] + fonctionPos(i);
            transformList[i].localScale = fonctionScale(i);
        }
    }

}
