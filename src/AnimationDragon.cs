/*
 * Moves a creature that chases light sources, darts away from them and drifts between preset
 * emission colours. Each FixedUpdate advances the colour blend in goToRandomCol, writes it to the
 * material and moves the object by the velocity from fonctionPos: a spiral around the line toward
 * targetPosition plus a random offset that changes from time to time. Lighted retargets onto the
 * emitting object only while searching and not fleeing. Coming within distanceDetection of the
 * target toggles isFleeing and isSearchingLight, which sends the creature either to a far random
 * point or back near ObjStart.
 */
using UnityEngine;

public class AnimationDragon : LightObject {

    public float vit;
    public float evolutionPosition;
    public float dephasage;

    public float rayon = 0.2f;

    public float dispersion = 5f;
    public float altitude = 5f;

    public float timeRandomDirection;


    public GameObject ObjStart;

    private float timing;
    /// <summary>
    /// Gives each instance a different starting phase of the spiral.
    /// </summary>
    private float randomu;
    private float timingVariant;


    private float timingRandom;
    private Vector3 randomVect;


    public float distanceDetection = 30f;

    private bool isFleeing = false;
    private bool isBacking = false;
    private bool isCloseEnough = false;

    private Vector3 oldPos;
    private Vector3 targetPosition;

    private Color realColor;


    public float timeForColorChange = 5f;
    private Color[] colorToChoose;
    private Color goalColor;
    private Color oldColor;
    private float timingColor;
    private Renderer rend;


    private bool isSearchingLight = true;

    public float timeColorStay = 2f;

    public bool isCinematique;

    // Use this for initialization
    public override void Start () {

        base.Start();

        rend = GetComponent<Renderer>();

        // The first target is a random point within 8 units, so movement begins before any light
        // is seen.
        targetPosition = transform.position + 8f*Random.insideUnitSphere;


        randomVect = Random.insideUnitSphere;
        randomu = Random.value;
        timing = randomu;
        oldPos = GetComponent<Transform>().position;


        realColor = Color.yellow;
        if (!isCinematique)
        {
            // In cinematic mode the emission is not set here, though FixedUpdate still sets it on
            // every step.
            rend.material.SetColor("_EmissionColor", 30 * realColor);
        }


        // Couleur target
        goalColor = Color.cyan;
        // The first blend runs from yellow to plain cyan; later goals come from colorToChoose,
        // which holds brightened colours.
        oldColor = realColor;

        // Shift des couleur en fonction des sous objets
        colorToChoose = new Color[3];
        colorToChoose[0] = 10*Color.cyan;
        colorToChoose[1] = 10*Color.yellow;
        colorToChoose[2] = 10 * Color.magenta;

    }

    Vector3 fonctionPos() {
        timingRandom += Time.deltaTime;
        // The random offset is redrawn every timeRandomDirection seconds, which changes the drift
        // direction.
        if (timingRandom > timeRandomDirection)
        {
            timingRandom = 0f;
            randomVect = Random.insideUnitSphere;
        }

        // timing falls by two units per second, so the circular term completes one cycle every
        // half second.
        timing -= Time.deltaTime * 2f;
        Vector3 Normal1 = -(targetPosition - transform.position).normalized;
        Vector3 Normal2 = new Vector3(1f, 0f, 0f);
        Vector3 Normal3 = new Vector3(0f, 1f, 0f);
        // OrthoNormalize makes Normal2 and Normal3 perpendicular to Normal1, which points from the
        // target back to the object; the circle is drawn in that plane.
        Vector3.OrthoNormalize(ref Normal1, ref Normal2, ref Normal3);

        // The result circles with radius rayon around -2*Normal1, a steady pull of two units per
        // second toward the target, and also subtracts randomVect, whose length is below 1.
        return rayon * Mathf.Cos(2f * Mathf.PI * timing) * Normal2 + rayon * Mathf.Sin(2f * Mathf.PI * timing) * Normal3 - (2f*Normal1+randomVect);
    }


    
	// Update is called once per frame
	public override void FixedUpdate () {
        goToRandomCol();

        
            rend.material.SetColor("_EmissionColor", 30*realColor);

            // vit is not applied here, so the speed comes only from the vector built in
            // fonctionPos.
            transform.position = transform.position + Time.deltaTime * fonctionPos();


        // Back near the target while fleeing: return around the start object
        Vector3 v = transform.position - targetPosition;
        // If the new return target near ObjStart is itself within distanceDetection, the next
        // block starts a new flight in the same step.
        if (isFleeing & Mathf.Abs(v.magnitude)<distanceDetection)
        {


            isFleeing = false;
            isSearchingLight = true;
            targetPosition = ObjStart.GetComponent<Transform>().position + 5f*Random.insideUnitSphere;
        }

        // Near the target: flee to a random point
        v = transform.position - targetPosition;
        if (!isFleeing & Mathf.Abs(v.magnitude) < distanceDetection)
        {
            isFleeing = true;
            isSearchingLight = false;
            // Past distanceDetection, so the flight does not end on the next step.
            targetPosition = (distanceDetection + dispersion) * Random.onUnitSphere + transform.position;
        }
        

        // Turns to face the current target on every step.
        transform.rotation = Quaternion.LookRotation(targetPosition - transform.position);

    }

    public void goToRandomCol()
    {
        timingColor += Time.deltaTime;
        // A new goal is picked only after the blend has reached goalColor and the colour has then
        // held for timeColorStay seconds; with 5 and 2 this happens after more than 7 s. Lerp
        // clamps t at 1, so realColor stays at goalColor meanwhile.
        if (realColor == goalColor & timingColor > timeForColorChange + timeColorStay)
        {
            // Random.Range with int bounds excludes 3, so the index is 0 to 2, and the current
            // colour can be picked again.
            goalColor = colorToChoose[Random.Range(0, 3)];
            timingColor = 0f;
            oldColor = realColor;
        }

        realColor = Color.Lerp(oldColor, goalColor, timingColor/timeForColorChange);
    }

    public Color getRealColor()
    {
        return realColor;
    }

    protected override void Lighted(Color color, GameObject emetor, int priority)
    {
        
        // A light becomes the new target only while searching and not fleeing.
        if (isSearchingLight & !isFleeing)
        {
            targetPosition = emetor.transform.position;
        }
    }

    protected override void Nighted(Color color, GameObject emetor)
    {
    }
}
