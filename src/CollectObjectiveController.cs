/*
 * When the player touches this pickup, it plays the player's sound, adds one to a static count
 * that LevelController reads, and hides itself so it counts only once.
 */
using UnityEngine;

public class CollectObjectiveController : MonoBehaviour
{
    public GameObject player;
    public static int objectivesCollected;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == player)
        {
            player.GetComponent<AudioSource>().Play();
            objectivesCollected += 1;
            gameObject.SetActive(false);
        }
    }
}
