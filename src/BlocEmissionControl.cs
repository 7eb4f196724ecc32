/*
 * Caches the renderer's material in Start, then on each lighting sets its emission color to the
 * received color.
 */
using UnityEngine;

public class BlocEmissionControl : LightObject {

    protected MeshRenderer blocrenderer;
    protected Material material;

    public override void Start() {
        base.Start();
        blocrenderer = this.GetComponent<MeshRenderer>();
        material = blocrenderer.material;
    }

    protected override void Lighted(Color color, GameObject emetor, int priority) {
        material.SetColor("_EmissionColor", color);
    }
}
