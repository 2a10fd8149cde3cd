/*
 * Shows the end screen picked by the static won flag, which PlayerControl sets just before it
 * fades to the End scene. Start restores the default cursor and calls Win or Lose. Each of those
 * plays its clip at half volume and switches the win and lose panels, the player and the enemies
 * the opposite way round. The buttons then fade to another level: Retry to
 * PlayerControl.currentMap, Menu to build index 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndMenu : MonoBehaviour
{
    public GameObject winScreen, loseScreen, enemies, player;
    public UnityEngine.UI.Image sceneTransition;
    public AudioClip winMusic, loseMusic;
    /// <summary>
    /// Static, so the value set by PlayerControl.Die or Win in the level scene is still there when
    /// this scene starts.
    /// </summary>
    public static bool won;

    void Start()
    {
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);

        if (won)
        {
            Win();
        }
        else
        {
            Lose();
        }
    }

    public void Win()
    {
        GetComponent<AudioSource>().PlayOneShot(winMusic, 0.5f);
        winScreen.SetActive(true);
        loseScreen.SetActive(false);
        player.SetActive(true);
        enemies.SetActive(false);
    }

    public void Lose()
    {
        GetComponent<AudioSource>().PlayOneShot(loseMusic, 0.5f);
        winScreen.SetActive(false);
        loseScreen.SetActive(true);
        player.SetActive(false);
        enemies.SetActive(true);
    }

    public void Quit()
    {
        Debug.Log("quit");
        Application.Quit();  
    }

    public void Retry()
    {
        sceneTransition.GetComponent<SceneTransition>().FadeToLevel(PlayerControl.currentMap, "");
    }
    
    public void Menu()
    {
        sceneTransition.GetComponent<SceneTransition>().FadeToLevel(0, "");
    }

}
