using UnityEngine;

/// <summary>
/// One segment of a line: once launched, a spark crosses it (its emission flashes for timeSpark),
/// then passes on to nextLine unless this segment ends the line.
/// </summary>
public class AnimationMaterialLineCube : MonoBehaviour
{
    public bool launch;
    public bool isEnd;
    public AnimationMaterialLineCube nextLine;

    public float timeSpark = 0.2f;

    private float timing;
    private Renderer rend;

    void Start()
    {
        rend = GetComponent<Renderer>();
    }

    void FixedUpdate()
    {
        if (launch)
        {
            timing += Time.deltaTime;
            rend.material.SetColor("_EmissionColor", Color.Lerp(Color.white, Color.black, timing / timeSpark));
            if (timing >= timeSpark)
            {
                timing = 0f;
                launch = false;
                if (!isEnd && nextLine != null)
                {
                    nextLine.launch = true;
                }
            }
        }
    }
}
