/*
 * Mirror of the appearing cube: its first child is shown by default and hidden each frame while
 * the inherited isLighted flag is set, whatever the light priority.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CubeDisappearing : LightObject
{
    private GameObject obj;
    private GameObject kid;

    public override void Start()
    {
        base.Start();
        this.obj = this.gameObject;
        // Index 1 skips this object's own Transform at index 0.
        this.kid = this.obj.GetComponentsInChildren<Transform>()[1].gameObject;
        this.kid.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if (isLighted)
        {
            this.kid.SetActive(false);
        }
        else
        {
            this.kid.SetActive(true);
        }
    }

    public override void FixedUpdate()
    {
        base.FixedUpdate();
    }

    protected override void Lighted(Color color, GameObject emetor, int priority)
    {
    }

    protected override void Nighted(Color color, GameObject emetor)
    {
    }
}
