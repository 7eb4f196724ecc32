/*
 * Caches its Transform and NavMeshObstacle so callers can read the platform's world position and
 * switch the obstacle on or off for navmesh agents.
 */
using UnityEngine.AI;
using UnityEngine;
using UnityEngine.EventSystems;

public class BoardingPlatformController : MonoBehaviour {

private Transform position;
private NavMeshObstacle obstacle;

private void Awake()
{
    position = GetComponent<Transform>();
    obstacle = GetComponent<NavMeshObstacle>();
}

public void ObstacleActivation(bool value)
{
    obstacle.enabled = value;
}

public Vector3 getPosition()
{
    return position.position;
}
}
