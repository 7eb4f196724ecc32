using UnityEngine;

/// <summary>
/// While the player is in the trigger, pushes the player away from this object's centre through the
/// controller's speed offset.
/// </summary>
public class WindScript : MonoBehaviour {

    Vector3 speedOffsetForPlayer;
    public float windForce;
    private float windForceScaledForPlayer;
    private float coef;
    bool underTheWind;
    PlayerController playerController;
    // The zone that pushed the player last: only it fades the push, so other zones leave it be.
    static WindScript lastWind;
    // Start is called before the first frame update
    void Start() {
        playerController = GameObject.Find("PlayerGroup").GetComponent<PlayerController>();
        underTheWind = false;

        //Make sure windForce' value is between 0 and 10
        if (windForce < 0) {
            windForce = 0;
        }
        if (windForce > 10) {
            windForce = 10;
        }

        //the playerController as its own speed, so we need to balance the force of the wind for the player,
        //which mean we need to lower it's value to have something resonable
        windForceScaledForPlayer = windForce/5f;
    }

    // Update is called once per frame
    void Update() {
        if (underTheWind) {
            lastWind = this;
            //Calculating the right direction
            speedOffsetForPlayer = playerController.GetComponent<Transform>().position - GetComponent<Transform>().position; //direction the Player goes to get away from where he got "sucked"
            // Normalising gives a unit vector, so each component lies between -1 and 1.
            speedOffsetForPlayer = Vector3.Normalize(speedOffsetForPlayer); //normalizing the direction so his values are between 0 and 1

            //Calculation (coef) that avoid slow diagonals moves
            coef = Mathf.Max(Mathf.Abs(speedOffsetForPlayer.z), Mathf.Abs(speedOffsetForPlayer.x));

            //Applying this to the PlayerController
            playerController.speedOffset.Horizontal = Mathf.Lerp(playerController.speedOffset.Horizontal, System.Math.Sign(speedOffsetForPlayer.z) * coef * windForceScaledForPlayer, 5 * Time.deltaTime);
            playerController.speedOffset.Vertical = Mathf.Lerp(playerController.speedOffset.Vertical, System.Math.Sign(speedOffsetForPlayer.x) * coef * windForceScaledForPlayer, 5 * Time.deltaTime); //Multipling by coef avoid keeping your speed bool attach to it when you get out of this windZone often after having a diagonals derections
        } else if (lastWind == this) {
            // Outside the wind the offset fades out, then snaps to zero below 0.1 so it does not
            // drift forever.
            playerController.speedOffset.Horizontal = Mathf.Lerp(playerController.speedOffset.Horizontal, 0, 5 * Time.deltaTime);
            playerController.speedOffset.Vertical = Mathf.Lerp(playerController.speedOffset.Vertical, 0, 5 * Time.deltaTime);

            if (Mathf.Abs(playerController.speedOffset.Horizontal) < 0.1f ) {
                playerController.speedOffset.Horizontal = 0;
            }
            if (Mathf.Abs(playerController.speedOffset.Vertical) < 0.1f ) {
                playerController.speedOffset.Vertical = 0;
            }

        }
    }

    void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "PlayerGroup") {
            underTheWind = true;
        }
    }

    void OnTriggerExit(Collider other) {
        if (other.gameObject.tag == "PlayerGroup") {
            underTheWind = false;
        }
    }
}
