/*
 * Breaks the object into a grid of small cubes when a strong enough light reaches it. Lighted,
 * given a priority at or above lightTreshold, hides the renderer, builds the grid once through
 * Maillage, recolours each cube, restarts its pre-explosion pulse and adds one frame's delta to
 * timing. Lower priorities fall through to Nighted, which shows the renderer again and stops the
 * pulses. Once the accumulated lit time passes preExplosionTime, FixedUpdate releases every cube
 * and destroys this object. cubeMovingArray, filled by Maillage, is the state all three paths
 * share.
 */
using UnityEngine;

/// <summary>
/// Animation generic to destroy the object.
/// Sub-objects are falling then locating where 
/// to be reconstruct
/// </summary>
public class AnimationDestructuration : LightObject
{
    //
    // INTERFACE VARIABLES
    //

    public float preExplosionTime;

    // Number of sub-cube
    public int subdivision;

    /// <summary>
    /// Minimum light priority that starts the break-up; any lower priority is handled as Nighted.
    /// </summary>
    public int lightTreshold = 1;

    public float preExplosionFreq =2f;

    // Prefab of mini cube
    public GameObject cube;

    // Time during cubes are going to fly.
    public float lifeTime;


    private Vector3 pos;
    private Renderer rend;
    private float timing;

    // Color if the linked light is turned on
    private Color realColor;

    /// <summary>
    /// Set by Maillage so the grid is instantiated only once, however many times Lighted runs.
    /// </summary>
    private bool isMailler;

    private CubeMoving[] cubeMovingArray;



    // Use this for initialization
    public override void Start () {

        base.Start();

        rend = GetComponent<Renderer>();
        // The emission colour is read once here and reused in Lighted to tint every sub-cube.
        realColor = getRealColor();

        rend.material.SetColor("_EmissionColor", realColor);
        pos = transform.position;
    }

    protected override void Lighted(Color color, GameObject emetor, int priority)
    {

        if (priority >= lightTreshold)
        {
            rend.enabled = false;
            if (!isMailler)
            {
                Maillage();
            }
            for (int i = 0; i < cubeMovingArray.Length; i++)
            {
                cubeMovingArray[i].ColorCube(realColor);
                cubeMovingArray[i].LaunchPreExplosion(preExplosionFreq);
            }

            // timing grows only while a strong enough light keeps calling Lighted, and Nighted
            // does not reset it, so preExplosionTime measures accumulated lit time rather than
            // time since start.
            timing += Time.deltaTime;
        }
        else
        {
            Nighted(color, emetor);
        }
    }

    protected override void Nighted(Color color, GameObject emetor)
    {
        rend.enabled = true;
        // Guard needed because cubeMovingArray stays null until Maillage has run.
        if (isMailler)
        {
            for (int i = 0; i < cubeMovingArray.Length; i++)
            {

                cubeMovingArray[i].EndPreExplosion();
            }

        }
    }



    void Maillage()
    {
        isMailler = true;
        // Each sub-cube gets 1/subdivision of the object's scale, e.g. a scale of 3 with
        // subdivision 3 gives cubes of scale 1.
        Vector3 scale = transform.localScale / subdivision;


        cubeMovingArray = new CubeMoving[subdivision * subdivision * subdivision];

        int k = 0;
        // Indices run from -subdivision/2 up to just below subdivision/2 + subdivision%2, giving
        // subdivision values per axis: 3 gives -1, 0, 1 and 4 gives -2 to 1.
        for (int i = -subdivision / 2; i < subdivision / 2 + subdivision % 2; i++)
        {
            for (int j = -subdivision / 2; j < subdivision / 2 + subdivision % 2; j++)
            {
                for (int e = -subdivision / 2; e < subdivision / 2 + subdivision % 2; e++)
                {

                    Vector3 r = new Vector3(scale.x * i, scale.y * j, scale.z * e);
                    // An even grid has no middle cell: half a cell more keeps it centred.
                    r += 0.5f * (1 - subdivision % 2) * scale;

                    GameObject obj = Instantiate(cube, r + transform.position, Quaternion.identity);
                    cubeMovingArray[k] = obj.GetComponent<CubeMoving>();
                    k++;
                    obj.GetComponent<CubeMoving>().Init(r + 0.5f * Random.insideUnitSphere, scale.x, lifeTime, true);
                    obj.GetComponent<CubeMoving>().LaunchPreExplosion(preExplosionFreq);
                }
            }
        }

        GetComponent<MeshRenderer>().enabled = false;
    }


    public override void FixedUpdate()
    {
        base.FixedUpdate();
        // Once accumulated lit time exceeds preExplosionTime, every sub-cube is released and this
        // object is destroyed; the cubes are separate objects and outlive it.
        if (timing > preExplosionTime)
        {
            for (int i = 0; i < cubeMovingArray.Length; i++)
            {
                cubeMovingArray[i].LaunchRelease();
            }

            Destroy(gameObject);
        }
    }

}
