/*
 * Fades its child renderers' alpha in or out each physics step at a signed appearRate, and the
 * light hooks flip that rate. Start hides everything and zeroes the rate. Lighted at or above
 * lightTreshold turns the renderers on and fades in. Nighted either fades out or freezes.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BlocAppear : LightObject
{
    protected Renderer[] allRenderer;

    public int lightTreshold;

    public bool isVisibleWhenNighted = true;
    public bool isDesactivateWhenLighted = false;
    public float appearRate = 1;

    protected float baseRate;

    public override void Start()
    {
        base.Start();
        allRenderer = this.gameObject.GetComponentsInChildren<Renderer>();
        // The inspector rate is kept in baseRate because appearRate becomes a signed, often zero,
        // working value.
        baseRate = appearRate;
        appearRate = 0;

        foreach (Renderer rend in allRenderer)
        {
            Color newColor = rend.material.color;
            newColor.a = 0;
            rend.material.color = newColor;
            rend.enabled = false;

            rend.material.SetInt("_ZWrite", 1);

        }
    }

    protected override void Lighted(Color color, GameObject emetor, int priority)
    {
        if (priority >= lightTreshold)
        {
            appearRate = baseRate;
            foreach (Renderer rend in allRenderer)
            {
                rend.enabled = true;   
            }
            appearRate = Mathf.Abs(appearRate);

            if(isDesactivateWhenLighted)
            {
                // The layer changes only on a call that finds the first renderer already fully
                // opaque, so a fade still in progress needs another Lighted call.
                if(allRenderer[0].material.color.a == 1f)
                {
                    this.gameObject.layer = LayerMask.NameToLayer("Default");
                }
                
            }
        }
        else Nighted(color, emetor);
    }

    public override void FixedUpdate()
    {
        base.FixedUpdate();

        foreach (Renderer rend in allRenderer)
        {
            Color newColor = rend.material.color;
            // Alpha is clamped to 0..1. With rate 2 and the default 0.02 s step, a full fade takes
            // 25 steps, half a second.
            newColor.a = Mathf.Max(Mathf.Min(rend.material.color.a + appearRate * Time.deltaTime, 1f), 0f);
            rend.material.color = newColor;
        }
    }
    protected override void Nighted(Color color, GameObject emetor)
    {
        if (!isVisibleWhenNighted)
        {
            appearRate = -Mathf.Abs(appearRate);
        }
        else appearRate = 0;
    }
}
