using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The player group: dies and ends levels on message, and drifts by speedOffset (the wind's push).
/// </summary>
public class PlayerController : MonoBehaviour, IPlayerMessageTarget
{
    [System.Serializable]
    public struct SpeedOffset
    {
        public float Horizontal;
        public float Vertical;
    }

    public SpeedOffset speedOffset;

    void Update()
    {
        // Vertical drives x and Horizontal drives z, as WindScript computes them.
        transform.position += Time.deltaTime * new Vector3(speedOffset.Vertical, 0f, speedOffset.Horizontal);
    }

    public void YouAreDead(string reason)
    {
        Debug.Log("PlayerGroup is dead: " + reason);
        // Enemies and stalactites read this flag.
        GetComponent<Animator>().SetBool("dead", true);
    }

    public void EndLevel(int sceneToLoad)
    {
        SceneManager.LoadScene(sceneToLoad);
    }
}
