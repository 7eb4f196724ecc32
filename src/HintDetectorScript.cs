/*
 * Trigger zone that shows or hides a linked hint for the player group, either on exit or after the
 * player stays inside for a set time. Start makes the options exclusive: stay-activation turns off
 * stay-deactivation, and exit-deactivation turns off exit-activation.
 */
using UnityEngine;

public class HintDetectorScript : MonoBehaviour
{
    public bool activateOnTrigerStay;
    public float timeBeforeActivationOnTrigerStay;
    public bool activateOnTrigerExit;
    public HintAnimScript hintToActivate;

    float timerActivation;
    public bool desactivateOnTrigerStay;
    public float timeBeforeDesactivationOnTrigerStay;
    public bool desactivateOnTrigerExit;
    float timerDesactivation;

    // Start is called before the first frame update
    void Start()
    {
        timerActivation = 0;
        timerDesactivation = 0;
        if ( activateOnTrigerStay) {
            desactivateOnTrigerStay = false;
        }
        if ( desactivateOnTrigerExit) {
            activateOnTrigerExit = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "PlayerGroup") {
            // Timers restart only on entry, so each visit counts its stay delay from zero.
            timerActivation = 0;
            timerDesactivation = 0;
        }
    }

    void OnTriggerExit(Collider other) {
        if (other.gameObject.tag == "PlayerGroup") {
            if (activateOnTrigerExit) {
                hintToActivate.ActivateHint();
            }
            if (desactivateOnTrigerExit) {
                hintToActivate.DesactivateHint();
            }
        }
    }

    void OnTriggerStay(Collider other) {
        if (other.gameObject.tag == "PlayerGroup") {
            if (activateOnTrigerStay) {
                timerActivation += Time.deltaTime;
                if (timerActivation >= timeBeforeActivationOnTrigerStay) {
                    // Once the delay passes, this calls ActivateHint every frame; the hint ignores
                    // repeats while it is shown.
                    hintToActivate.ActivateHint();
                }
            }
            if (desactivateOnTrigerStay) {
                timerDesactivation += Time.deltaTime;
                if (timerDesactivation >= timeBeforeDesactivationOnTrigerStay) {
                    // Likewise, DesactivateHint only flags a hint that is shown, so repeated calls
                    // do nothing more.
                    hintToActivate.DesactivateHint();
                }
            }
        }
    }
}
