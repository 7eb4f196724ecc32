/*
 * Builds a chain of stretched line segments for each ListPos child and links each segment to the
 * next. Every timeToSpark seconds it restarts each chain's head by setting launch.
 */
using System.Collections.Generic;
using UnityEngine;

public class LineCreator : MonoBehaviour
{
    private Transform[] listPos;
    public GameObject lineObject;
    private List<AnimationMaterialLineCube> arrayStartCube = new List<AnimationMaterialLineCube>();
    private AnimationMaterialLineCube lastMatLine;
    private float timer;

    public float timeToSpark = 2;

    // Use this for initialization
    void Start()
    {
        listPos = GetComponentInChildren<ListPos>().GetListPos();

        // Each ListPos needs at least two points. The first two form the chain's head segment,
        // which is remembered for relaunching.
        foreach (ListPos listPosition in GetComponentsInChildren<ListPos>())
        {
            listPos = listPosition.GetListPos();
            Vector3 p1 = listPos[0].position;
            Vector3 p2 = listPos[1].position;
            GameObject line = Instantiate(lineObject, p1, Quaternion.identity, transform);

            // The prefab is stretched along x to the gap length and turned so its x axis points at
            // the next point; from (0,0,0) to (3,4,0) the x scale is 5.
            line.transform.localScale = new Vector3((p2 - p1).magnitude, 1, 1);
            line.transform.rotation = Quaternion.FromToRotation(Vector3.right, listPos[1].position - p1);


            lastMatLine = line.GetComponentInChildren<AnimationMaterialLineCube>();
            arrayStartCube.Add(lastMatLine);

            p1 = p2;

            // A two-point chain never enters this loop, so its single segment gets no isEnd flag.
            for (int i = 2; i < listPos.Length; i++)
            {
                p2 = listPos[i].position;
                line = Instantiate(lineObject, p1, Quaternion.identity, transform);
                line.transform.localScale = new Vector3((p2 - p1).magnitude, 1, 1);
                line.transform.rotation = Quaternion.FromToRotation(Vector3.right, listPos[i].position - p1);
                AnimationMaterialLineCube matLine = line.GetComponentInChildren<AnimationMaterialLineCube>();
                // The segment to the last point ends the chain.
                if (i == listPos.Length - 1)
                {
                    matLine.isEnd = true;
                }
                lastMatLine.nextLine = matLine;
                lastMatLine = matLine;

                p1 = p2;
            }
        }

        foreach (AnimationMaterialLineCube animMatLine in arrayStartCube)
        {
            animMatLine.launch = true;
        }
    }

    void FixedUpdate()
    {
        timer = timer + Time.deltaTime;
        if (timer > timeToSpark)
        {

            // The timer resets to zero rather than subtracting, so leftover time past timeToSpark
            // is dropped.
            timer = 0;
            foreach (AnimationMaterialLineCube animMatLine in arrayStartCube)
            {
                animMatLine.launch = true;
            }

        }

    }
}
