using UnityEngine;

/// <summary>
/// Marks a checkpoint; CheckPointAnimator animates its cubes.
/// </summary>
public class CheckpointScript : MonoBehaviour
{
}
