/*
 * Block of an invisible bridge. Light at or above the threshold opens the bridge's NavMesh
 * obstacle so the bridge can be crossed. When the light leaves and the block does not stay
 * visible, a player standing on it gets a death message; otherwise the obstacle closes again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PontInvisibleBlock : BlocAppear {

    private PontInvisibleController bridgeController;
    private Collider cubeCollider;
    private GameObject player;

    public override void Start(){
        base.Start();
        bridgeController = this.GetComponentInParent<PontInvisibleController>();
        player = GameObject.Find("PlayerGroup");
        cubeCollider = GetComponent<BoxCollider>();
    }

    protected override void Lighted(Color color, GameObject emetor, int priority) {
        base.Lighted(color, emetor, priority);
        if (priority >= lightTreshold)
            bridgeController.setObstacleState(false);
    }

    protected override void Nighted(Color color, GameObject emetor) {
        base.Nighted(color, emetor);
        // obstacle state of the bridge :
        if (!isVisibleWhenNighted){
            if (playerOnIt()){
                // In this case the obstacle stays open.
                ExecuteEvents.Execute<IPlayerMessageTarget>(
                            target: player,
                            eventData: null,
                            functor: (reciever, eventData) => reciever.YouAreDead("Une chute mortelle dans un puit sans fond..."));
            } else {
                bridgeController.setObstacleState(true);
            }
        }
        
    }

    private bool playerOnIt(){
        // Same horizontal test as MovingPlatform.playeronit: true when the player root's x and z
        // lie inside the box bounds, whatever its height.
        return cubeCollider.ClosestPointOnBounds(player.transform.position).x == player.transform.position.x && cubeCollider.ClosestPointOnBounds(player.transform.position).z == player.transform.position.z ;
    }

}
