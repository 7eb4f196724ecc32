/*
 * Hanging hazard with three states. At rest it jitters around its start position. DetectorTrigger
 * arms it, after which it shakes harder and its emission shifts toward targetFallingColor; after
 * timeBeforeFallingWhenPlayerDetected it drops toward y −2 with rising speed. Touching a live
 * player reports a death. After landing or killing it is either destroyed or hidden and respawned
 * at rest, following the two respawn flags. All motion goes through one Lerp toward targetPos at
 * the end of Update.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class StalactiteScript : MonoBehaviour
{
    Vector3 defaultPos;
    Vector3 rdOffset = Vector3.zero;
    Vector3 targetPos = Vector3.zero;
    float timer;
    float fallingTimer;
    public float timeBeforeFallingWhenPlayerDetected;
    float speed;

    Animator playerAnimator;
    enum StalactiteStates
    {
        notFalling,
        almostFalling,
        falling
    }

    Material mat;
    Color defaultColor;
    public Color targetFallingColor;

    public bool alwaysRespawnAfterFalling;
    public bool onlyRespawnIfPlayerKilled;
    public float respawnTimerIfAvailable;
    float respawnTimer;

    MeshRenderer meshRend;

    StalactiteStates stalactiteState;

    // Start is called before the first frame update
    void Start()
    {
        if (respawnTimerIfAvailable < 0)
        {
            respawnTimerIfAvailable = 0;
        }

        meshRend = GetComponent<MeshRenderer>();

        playerAnimator = GameObject.Find("PlayerGroup").GetComponent<Animator>();

        stalactiteState = StalactiteStates.notFalling;

        defaultPos = transform.position;
        timer = 1;
        fallingTimer = 0;
        speed = 1;
        mat = GetComponent<MeshRenderer>().material;
        // Emission must be on for the _EmissionColor changes to show; the starting value is kept
        // as defaultColor for resets.
        mat.EnableKeyword("_EMISSION");

        defaultColor = mat.GetColor("_EmissionColor");

        // Starting at the full delay lets the mesh count as respawned from the first frame.
        respawnTimer = respawnTimerIfAvailable;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        respawnTimer += Time.deltaTime;

        switch (stalactiteState)
        {
            case StalactiteStates.notFalling:

                if (respawnTimer >= respawnTimerIfAvailable)
                {
                    if (!meshRend.enabled)
                        meshRend.enabled = true;
                }
                // Every 0.05 s a new target is picked within 0.5 units of the start; the Lerp
                // below chases it, which makes the stalactite tremble.
                if (timer > 0.05f)
                {
                    rdOffset = Random.insideUnitSphere / 2;
                    targetPos = defaultPos + rdOffset;
                    timer = 0;
                }
                break;

            case StalactiteStates.almostFalling:

                fallingTimer += Time.deltaTime;

                mat.SetColor("_EmissionColor", Color.Lerp(mat.GetColor("_EmissionColor"), targetFallingColor, 20f * Time.deltaTime));

                if (fallingTimer >= timeBeforeFallingWhenPlayerDetected)
                {
                    speed = 2;
                    targetPos = defaultPos;
                    targetPos.y = -2f;
                    stalactiteState = StalactiteStates.falling;
                    fallingTimer = 0;
                }
                else
                {
                    if (timer > 0.05f)
                    {
                        // Armed shaking uses a radius of 1, twice the resting one.
                        rdOffset = Random.insideUnitSphere;
                        targetPos = defaultPos + rdOffset;
                        timer = 0;
                    }
                }
                break;

            case StalactiteStates.falling:

                // Speed grows from about 1 to 7 as the gap to the target shrinks, measured against
                // the start-to-target distance; halfway gives 1 + 6·0.5 = 4.
                speed = 1f + 6f * (1 - Vector3.Distance(transform.position, targetPos) / Vector3.Distance(defaultPos, targetPos));
                // Landing is detected at a fixed world height, not on reaching targetPos.
                if (transform.position.y < 0.3f)
                {
                    mat.SetColor("_EmissionColor", defaultColor);
                    // Landing respawns only when alwaysRespawnAfterFalling is set and
                    // onlyRespawnIfPlayerKilled is not, while a kill respawns when either flag is
                    // set. So onlyRespawnIfPlayerKilled alone means destruction on landing but a
                    // respawn after a kill.
                    if (alwaysRespawnAfterFalling && !onlyRespawnIfPlayerKilled)
                    {
                        stalactiteState = StalactiteStates.notFalling;
                        respawnTimer = 0;
                        meshRend.enabled = false;
                    }
                    else
                    {
                        Destroy(gameObject);
                    }
                }

                break;
        }

        transform.position = Vector3.Lerp(transform.position, targetPos, speed * Time.deltaTime);
    }

    void OnTriggerEnter(Collider other)
    {
        // Skips players already dead, so one death is not reported twice; a hidden stalactite kills
        // nobody.
        if (other.gameObject.tag == "PlayerGroup" && !playerAnimator.GetBool("dead") && meshRend.enabled)
        {
            ExecuteEvents.Execute<IPlayerMessageTarget>(
                    target: other.gameObject,
                    eventData: null,
                    functor: (reciever, eventData) => reciever.YouAreDead("statactite"));
            mat.SetColor("_EmissionColor", defaultColor);
            if (alwaysRespawnAfterFalling || onlyRespawnIfPlayerKilled)
            {
                stalactiteState = StalactiteStates.notFalling;
                respawnTimer = 0;
                fallingTimer = 0;
                meshRend.enabled = false;
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }

    public void DetectorTrigger()
    {
        // Only an idle, visible stalactite can be armed; calls made while it shakes or falls are
        // ignored.
        if (stalactiteState == StalactiteStates.notFalling)
        {
            if (meshRend.enabled)
            {
                speed = 2;
                stalactiteState = StalactiteStates.almostFalling;
            }
        }
    }
}
