/*
 * Orbits child cubes around this object's position about world up. Callers switch between slow
 * dark, fast glowing and very fast spinning modes, which set speedRot, the AnimationSinusoid
 * timeFactor and the emission colour.
 */
using UnityEngine;

public class CheckPointAnimator : MonoBehaviour {

    private Transform[] cubes;
    private float speedRot;
    private float[] randomSpeed;
    private CheckpointScript checkpointController;
    private AnimationSinusoid[] cubesSinus;
    private Renderer[] cubesRenderer;
    public float lowSpeed = 0.08f;
    public float highSpeed = 0.5f;
    public float ultraHightSpeed = 8f;

    private bool isActivated;
    private bool wasActivated = true;
    private bool deathAnimation = true;

    void Start () {
        cubes = GetComponentsInChildren<Transform>();
        cubesSinus = GetComponentsInChildren<AnimationSinusoid>();
        cubesRenderer = GetComponentsInChildren<Renderer>();
        randomSpeed = new float[cubes.Length];
        // Index 0 is this object's own Transform, since GetComponentsInChildren includes the
        // caller, so it gets no speed and is not orbited. Each cube gets a factor in 0.2..2.2.
        for (int i = 1; i < cubes.Length; i++)
        {
            randomSpeed[i] = 0.2f + 2 * Random.value;
        }
        checkpointController = GetComponent<CheckpointScript>();
    }

    public void desactivate()
    {
        speedRot = lowSpeed;
        foreach (AnimationSinusoid a in cubesSinus)
        {
            a.timeFactor = 0.1f;
        }
        // The first renderer found keeps its emission colour.
        for (int i = 1; i < cubesRenderer.Length; i++)
        {
            cubesRenderer[i].material.SetColor( "_EmissionColor" , Color.black);
        }
    }

    public void activate() { 
        speedRot = highSpeed;
        foreach (AnimationSinusoid a in cubesSinus)
        {
            a.timeFactor = 1f;
        }
        for (int i = 1; i < cubesRenderer.Length; i++)
        {
            cubesRenderer[i].material.SetColor("_EmissionColor", Color.white);
        }
    }


    public void backToCheckPoint()
    {
        // Only the sinusoid speed changes here; the spin speed stays as the previous mode set it.
        foreach (AnimationSinusoid a in cubesSinus)
        {
            a.timeFactor = 4f;
        }

    }

    public void reviveStart()
    {
        foreach (AnimationSinusoid a in cubesSinus)
        {
            a.timeFactor = 1f;
        }
        speedRot = ultraHightSpeed;
    }

    public void reviveEnd()
    {
        foreach (AnimationSinusoid a in cubesSinus)
        {
            a.timeFactor = 1f;
        }
        speedRot = highSpeed;
    }

    void FixedUpdate ()
    {
        // speedRot is 0 until a mode method runs. Rotation is in degrees per fixed step, so at
        // 0.02 s, highSpeed 0.5 with factor 2 gives 1° per step, 50° per second.
        for (int i = 1; i < cubes.Length; i++)
        {
            cubes[i].RotateAround(transform.position, Vector3.up, speedRot * randomSpeed[i]);
        }
    }
}
