/*
 * Drives a laser enemy. Each physics step it casts a ray down from its head and stretches the
 * laser bar and capsule collider to the hit distance, or to maxLaserLength when nothing is hit.
 * Light at or above lightTreshold from an emitter that overlaps its body turns it toward that
 * emitter and speeds up its star. Weaker light slows the star, and touching the player group sends
 * a death message.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EnemyLaser : LightObject {
   
    public bool allowChangeOfSizeOFBar;
    public float maxLaserLength = 4.0f;
    public float rotationSpeed = 1.0f;
    public GameObject centerSphere;
    public AnimationRotation rotator;
    public Transform laserLength;
    private CapsuleCollider laserCollider;
    public LayerMask mask = -1;

    private Collider bodyCollider;

    public Transform headPosition;
    private RaycastHit lastHit;
    private bool maxDistance;

    public Vector3 rotationOfStarHigh = new Vector3(0, 1, 0);
    public Vector3 rotationOfStarLow = new Vector3(0, 0.4f, 0);
    public int lightTreshold = 1;
    
    public override void Start() {
        base.Start();
        // Needs at least two CapsuleColliders on this object; the second one is the laser's, the
        // one SetLaserLength resizes.
        laserCollider = this.GetComponents<CapsuleCollider>()[1];
        // The body collider is on the second child; Lighted tests emitter overlap against its
        // bounds.
        bodyCollider = this.gameObject.transform.GetChild(1).GetComponent<Collider>();
        Colorize();
        Color color = getRealColor();    
        centerSphere.GetComponent<Renderer>().material.SetColor("_EmissionColor", color);
        centerSphere.GetComponent<Light>().color = color;

    }

    public override void FixedUpdate() {
        base.FixedUpdate();
                 
        Debug.DrawLine(headPosition.position + 0.1f * headPosition.TransformDirection(Vector3.down), headPosition.position + headPosition.TransformDirection(Vector3.down), Color.blue, 1);
        // The ray starts 0.1 units below the head along its local down axis, so hit.distance is
        // measured from there.
        if (Physics.Raycast(headPosition.position + 0.1f*headPosition.TransformDirection(Vector3.down), headPosition.TransformDirection(Vector3.down), out RaycastHit hit, maxLaserLength, mask.value)) {
            Debug.DrawLine(hit.point, hit.point + Vector3.up, Color.green, 1);

            // Resizes when the bar was at full length or the hit point moves more than 0.01 units,
            // so a still target does not rebuild the collider every physics step.
            if (maxDistance || Vector3.Distance(hit.point, lastHit.point) > 0.01f) {
                SetLaserLength(hit.distance);
            }
            maxDistance = false;

            lastHit = hit;
        } else if (!maxDistance) {
            // Full length is applied once per streak of misses; maxDistance stops it being redone
            // every step and forces a resize on the next hit.
            SetLaserLength(maxLaserLength);
            maxDistance = true;
        }
    }

    protected override void Lighted(Color color, GameObject emetor, int priority){
        if (priority >= lightTreshold){
            // The emitter must carry a Collider. Strong light with no overlap changes nothing.
            if (bodyCollider.bounds.Intersects(emetor.GetComponent<Collider>().bounds)){
                // Uses the emitter's x and z with this object's own y, so the turn stays
                // horizontal.
                Vector3 targetDir = new Vector3(emetor.transform.position.x, transform.position.y, emetor.transform.position.z);
                Quaternion targetRotation = Quaternion.LookRotation(targetDir - transform.position);
                transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * rotationSpeed);
                rotator.setRotation(rotationOfStarHigh);
            } 
        } else {
            Nighted(color, emetor);
        }
    }

    protected override void Nighted(Color color, GameObject emetor){
        rotator.setRotation(rotationOfStarLow);
    }

    public void SetLaserLength(float length) {
        if (allowChangeOfSizeOFBar) {
            // Snaps the bar to the head, then shifts it half the length along its local z. For
            // example, length 4 puts its center 2 units out, with y scale 2 and collider height 4.
            laserLength.position = headPosition.position;
            laserLength.localPosition += new Vector3(0,0, length / 2f);
            laserCollider.center = new Vector3(laserCollider.center.x, laserCollider.center.y, length / 2f);
            laserLength.localScale = new Vector3(laserLength.localScale.x, length / 2f, laserLength.localScale.z);
            laserCollider.height = length;
        }
    }

    #region Pour qu'elle me tue

    void OnCollisionEnter(Collision col) {
        Debug.Log(this.name + " entered in collision with " + col.gameObject.name);
        // The message passes this laser's own name, not the player's.
        if (col.gameObject.tag == "PlayerGroup") {
                ExecuteEvents.Execute<IPlayerMessageTarget>(
                    target: col.gameObject,
                    eventData: null,
                    functor: (reciever, eventData) => reciever.YouAreDead(name));
        }
    }

    #endregion

}
