/*
 * Recomputes the launch velocity and a random spawn point every physics step. When the timer
 * passes deltaEmission it releases nombreCube cubes at once, each initialised and launched
 * immediately.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns CubeMoving prefabs at a fixed interval near this object, drifting along its motion plus
/// an upward bias.
/// </summary>
public class EmissionCube : MonoBehaviour
{
    public float deltaEmission;
    public GameObject cube;
    public Vector3 directionEmission;

    public float dispersionCreation = 1f;
    public float dispersionVitesse = 1f;
    public float scaling;
    public float lifeTime;
    public int nombreCube = 1;

    private Vector3 placeCreation;
    private List<Color> lovedColors;
    private Color realColor;
    private Transform transformPlace;

    private float temps;
    private Vector3 oldPlace;

    void Start()
    {
        oldPlace = transform.position;
		
    }

    void FixedUpdate ()
    {

        // Only the direction of motion counts. A still emitter normalizes a zero vector to zero,
        // leaving just the upward 0.3 × dispersionVitesse.
        directionEmission = dispersionVitesse * (0.2f * (transform.position - oldPlace).normalized + new Vector3(0f, 0.3f, 0f));
        oldPlace = transform.position;

        // Spawn jitter is a box of side dispersionCreation × (1 − scaling), shared by every cube
        // of a batch.
        placeCreation = dispersionCreation * new Vector3(Random.value - 0.5f, Random.value - 0.5f, Random.value - 0.5f) * (1 - scaling) + transform.position;

        temps = temps + Time.deltaTime;
	    if (temps > deltaEmission)
        {
            for (int i = 0; i < nombreCube; i++)
            {
                GameObject cubeTemp = Instantiate(cube, placeCreation, Quaternion.identity);
                cubeTemp.GetComponent<CubeMoving>().Init(directionEmission, scaling*(Random.value*0.5f + 0.5f), lifeTime);
                cubeTemp.GetComponent<CubeMoving>().LaunchRelease();
            }
            // Subtracting keeps the remainder, but at most one batch fires per step.
            temps = temps - deltaEmission;
        }


    }
}
