using UnityEngine;

/// <summary>
/// The firefly: says short texts on its TextMesh and moves by the movement it was last given.
/// </summary>
public class FireflyController : MonoBehaviour
{
    public float speed = 3f;

    private TextMesh textMesh;
    private float textTimer;
    private FireflyMovement movement;
    private int movementPriority;
    private Transform player;

    void Start()
    {
        textMesh = GetComponentInChildren<TextMesh>();
        player = GameObject.Find("PlayerGroup").transform;
    }

    void Update()
    {
        if (textTimer > 0)
        {
            textTimer -= Time.deltaTime;
            if (textTimer <= 0)
            {
                textMesh.text = "";
            }
        }
        if (movement != null)
        {
            Vector3 next = movement.NextPoint(transform.position, player.position);
            transform.position = Vector3.MoveTowards(transform.position, next, speed * Time.deltaTime);
        }
    }

    public void Say(string text, float time)
    {
        textMesh.text = text;
        textTimer = time;
    }

    // A movement of lower priority than the current one is refused.
    public void SetFireflyMove(FireflyMovement newMovement, int priority)
    {
        if (movement == null || priority >= movementPriority)
        {
            movement = newMovement;
            movementPriority = priority;
        }
    }
}
