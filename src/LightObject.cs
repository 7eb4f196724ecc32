using UnityEngine;

/// <summary>
/// Base of the objects that react to coloured light. A light is an enabled Light on the object of a
/// trigger collider, or on one of its parents; its intensity, rounded, is its priority.
/// </summary>
public abstract class LightObject : MonoBehaviour
{
    // The object's own colour, set in the inspector.
    public Color color;

    protected bool isLighted;
    protected int actualpriorite;

    // True until the first physics step has run, so nothing is judged dark before it.
    private bool lightedSinceLastStep = true;

    public virtual void Start()
    {
    }

    public virtual void FixedUpdate()
    {
        // No light touched it during the last physics step: it is in darkness.
        if (!lightedSinceLastStep)
        {
            isLighted = false;
            Nighted(Color.black, null);
        }
        lightedSinceLastStep = false;
    }

    private void OnTriggerStay(Collider other)
    {
        if (!other.isTrigger)
        {
            return;
        }
        for (Transform t = other.transform; t != null; t = t.parent)
        {
            Light light = t.GetComponent<Light>();
            if (light != null && light.enabled)
            {
                lightedSinceLastStep = true;
                isLighted = true;
                actualpriorite = Mathf.RoundToInt(light.intensity);
                Lighted(light.color, other.gameObject, actualpriorite);
                return;
            }
        }
    }

    protected abstract void Lighted(Color color, GameObject emetor, int priority);

    protected virtual void Nighted(Color color, GameObject emetor)
    {
    }

    public bool boolLight()
    {
        return isLighted;
    }

    public Color getRealColor()
    {
        return color;
    }

    // Puts the object's colour into the emission of its renderers and its children's.
    public void Colorize()
    {
        foreach (Renderer rend in GetComponentsInChildren<Renderer>())
        {
            rend.material.SetColor("_EmissionColor", color);
        }
    }
}
