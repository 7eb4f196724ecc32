/*
 * Tutorial trigger. When a collider tagged Firefly enters, its FireflyController says textToSay
 * for displayTextTime and gets at most one new movement with movementPriority.
 */
using UnityEngine;
using UnityEngine.AI;

public class TutoTriggerManager : MonoBehaviour {
    public int movementPriority;
    public bool followingListPosMovement;
    public Vector3[] listPos;
    public bool followingPlayerMovement; 
    public bool orderedMovement;
    public Vector3 wantedPosition;
    public bool turnAroundPlayermovement;
    public float r;
    public string textToSay;
    public float displayTextTime;
    


    private FireflyController firefly;


    void Start() {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnTriggerEnter(Collider other){
        if (other.gameObject.tag == "Firefly"){
            // The controller is searched from the entering collider upward, so the tagged collider
            // can sit on a child.
            firefly = other.GetComponentInParent<FireflyController>();
            firefly.Say(textToSay, displayTextTime);
            // The first set flag wins, in this order: list positions, following the player,
            // ordered movement, then turning around the player. With none set, only the text is
            // shown.
            if (followingListPosMovement)
                firefly.SetFireflyMove(new FollowingListPosMovement(listPos), movementPriority);
            else if (followingPlayerMovement)
                firefly.SetFireflyMove(new FollowingPlayerMovement(), movementPriority);
            else if (orderedMovement)
                firefly.SetFireflyMove(new OrderedMovement(wantedPosition), movementPriority);
            else if (turnAroundPlayermovement)
                firefly.SetFireflyMove(new TurnAroundPlayerMovement(r), movementPriority);
        }        
    }
}
