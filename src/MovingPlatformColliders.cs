/*
 * Caches this object's box colliders in Awake, before any Start runs, and switches them all on or
 * off together.
 */
using UnityEngine;
using UnityEngine.AI;

public class MovingPlatformColliders : MonoBehaviour
{
    BoxCollider[] colliders;

    private void Awake(){
        colliders = GetComponents<BoxCollider>();
    }

    public void CollidersActivation(bool value){
        foreach (BoxCollider col in colliders)
            col.enabled = value;
    }
}
