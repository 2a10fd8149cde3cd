/*
 * Moves the escorted target toward its destination's ground point only while the player is inside
 * its circle and no enemy is; otherwise the target holds still by aiming at its own position. The
 * beacon and destination marker switch with the player's presence.
 */
using UnityEngine.AI;
using UnityEngine;

public class TargetController : MonoBehaviour
{
    public GameObject destination;
    public float moveSpeed;
    public TargetCollisionController targetCircle;
    public Transform player;
    public GameObject beacon;
    private NavMeshAgent agent;

    private void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        agent.speed = moveSpeed;
    }

    private void Update()
    {
        beacon.SetActive(!targetCircle.PlayerIsTouching());
        destination.SetActive(targetCircle.PlayerIsTouching());

        if (targetCircle.EnemyIsTouching() || !targetCircle.PlayerIsTouching()) agent.destination = transform.position;
        else agent.destination = destination.GetComponent<TargetObjectiveController>().ground.position;
    }
}
