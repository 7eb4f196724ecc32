/*
 * Drives a creature that stays still until it is lit, then moves along a spiral toward a target
 * set from outside through setTargetPosition. Lighted sets isFleeing and no code here clears it,
 * so after the first light every FixedUpdate writes the emission colour and moves the object by
 * vit times the vector from fonctionPos. Nighted does nothing. The colour fields are set up in
 * Start, but the only later change to realColor is a copy of the material colour.
 */
using UnityEngine;

public class AnimationDrakeFleur : LightObject
{

    public float vit = 3f;
    public float rayon = 1f;

    public GameObject Fleur;

    private float timing;
    private float timingVariant;
    

    private Vector3 randomVect;

    private bool isFleeing = false;
    private bool isCloseEnough = false;
    private Vector3 targetPosition = new Vector3(0f, 0f, 0f);
    

    private Vector3 oldPos;
    private Color realColor;
    private Color[] colorToChoose;
    private Color goalColor;
    private Color oldColor;

    public float timeColorStay = 2f;


    private float timingColor;
    private Renderer rend;


    private bool isSearchingLight = true;

    public void setTargetPosition(Vector3 target)
    {
        targetPosition = target;
    }

    // Use this for initialization
    public override void Start () {
        base.Start();
        rend = GetComponent<Renderer>();

        // Draws a five-second debug line from targetPosition to the object; unless
        // setTargetPosition ran first, targetPosition is still the origin.
        Debug.DrawLine(targetPosition, transform.position, Color.red, 5f);

        oldPos = GetComponent<Transform>().position;
        randomVect = Random.insideUnitSphere;


        realColor = Color.yellow;
        rend.material.SetColor("_EmissionColor", 30 * realColor);

        // Couleur target
        goalColor = Color.cyan;
        oldColor = realColor;


        // Shift des couleur en fonction des sous objets
        colorToChoose = new Color[3];
        colorToChoose[0] = 10 * Color.cyan;
        colorToChoose[1] = 10 * Color.yellow;
        colorToChoose[2] = 10 * Color.magenta;
    }

    Vector3 fonctionPos()
    {
        timing -= Time.deltaTime * 2f;
        Vector3 Normal1 = -(targetPosition - transform.position).normalized;
        Vector3 Normal2 = new Vector3(1f, 0f, 0f);
        Vector3 Normal3 = new Vector3(0f, 1f, 0f);
        Vector3.OrthoNormalize(ref Normal1, ref Normal2, ref Normal3);

        // Radius rayon around a pull of two units per second toward the target, minus the fixed
        // randomVect drawn in Start.
        return rayon * Mathf.Cos(2f * Mathf.PI * timing) * Normal2 + rayon * Mathf.Sin(2f * Mathf.PI * timing) * Normal3 - (2f * Normal1 + randomVect);
    }

    // Update is called once per frame
    public override void FixedUpdate()
    {
        base.FixedUpdate();

         if (isFleeing)
        {
            // The emission uses the previous realColor and realColor is then replaced by the
            // material's main colour, so from the second moving step on the emission is 30 times
            // that main colour.
            rend.material.SetColor("_EmissionColor", 30 * realColor);
            realColor = rend.material.color;


            transform.position = transform.position + vit*Time.deltaTime * fonctionPos();
        }
    }

    public Color getRealColor()
    {
        return realColor;
    }

    protected override void Lighted(Color color, GameObject emetor, int priority)
    {
        // Any light starts the movement, whatever its priority.
        isFleeing = true;
    }

    protected override void Nighted(Color color, GameObject emetor)
    {
    }
}
