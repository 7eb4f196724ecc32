using UnityEngine;

/// <summary>
/// Something the player can interact with; the player's interaction calls Interact.
/// </summary>
public class BasicInteractionTarget : MonoBehaviour
{
    protected virtual void Start()
    {
    }

    public virtual void Interact()
    {
    }
}
