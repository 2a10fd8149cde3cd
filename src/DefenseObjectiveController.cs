/*
 * Raises a static flag while the player stands in this zone, and LevelController runs the capture
 * timer from it; the first entry hides the child beacon, and enabling the zone clears the flag.
 */
using UnityEngine;

public class DefenseObjectiveController : MonoBehaviour
{
    public GameObject player;
    public static bool playerIsColliding;
    private GameObject beacon;

    private void Start()
    {
        beacon = transform.Find("beacon").gameObject;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == player) 
        {
            playerIsColliding = true;
            beacon.SetActive(false);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject == player) playerIsColliding = false;
    }

    private void OnEnable()
    {
        playerIsColliding = false;
    }
}
