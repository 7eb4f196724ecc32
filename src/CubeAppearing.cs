/*
 * Shows its first child object only while the inherited isLighted flag is set and actualpriorite
 * is positive. It polls those fields each frame instead of using the light hooks.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CubeAppearing : LightObject
{
    private GameObject obj;
    private GameObject kid;

    public override void Start()
    {
        base.Start();
        this.obj = this.gameObject;
        // Index 1 is used because index 0 of GetComponentsInChildren is this object's own
        // Transform.
        this.kid = this.obj.GetComponentsInChildren<Transform>()[1].gameObject;
        this.kid.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (isLighted && actualpriorite > 0)
        {
            this.kid.SetActive(true);
        }
        else
        {
            this.kid.SetActive(false);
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
