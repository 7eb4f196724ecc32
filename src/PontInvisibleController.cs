using UnityEngine;
using UnityEngine.AI;

public class PontInvisibleController : MonoBehaviour {

    NavMeshObstacle obstacle;
    // Start is called before the first frame update
    void Start(){
        obstacle = this.GetComponent<NavMeshObstacle>();
        // Starts blocked so nothing paths onto an unlit bridge.
        setObstacleState(true);
    }

    public void setObstacleState(bool value){
        obstacle.enabled = value;
    }
}
