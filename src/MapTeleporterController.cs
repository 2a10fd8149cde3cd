/*
 * When the player enters, saves progress and fades to the next scene by build index; in either of
 * the last two scenes of the build it calls Win instead, the same rule LevelController uses.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MapTeleporterController : MonoBehaviour
{
    public GameObject player;
    public Image sceneTransition;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == player)
        {
            player.GetComponent<PlayerControl>().Save();
            int n = SceneManager.GetActiveScene().buildIndex;
            if (n < SceneManager.sceneCountInBuildSettings - 2) sceneTransition.GetComponent<SceneTransition>().FadeToLevel(n + 1);
            else player.GetComponent<PlayerControl>().Win();
        }
    }
}
