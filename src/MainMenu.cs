/*
 * Starts, resumes or quits the game from the title screen. Play picks the build index to fade to
 * from whether a save file exists. It reads the saved map only once per run, through the static
 * hasLoadedMap. Player states after that come from the in-memory PlayerControl.currentMap.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu: MonoBehaviour
{
    public UnityEngine.UI.Image sceneTransition;
    public GameObject tutorialReminderBox;
    /// <summary>
    /// Static, so it stays true after the first read even when this scene is loaded again, and the
    /// later progress in currentMap is not replaced by the file's older map.
    /// </summary>
    public static bool hasLoadedMap = false;
    void Start()
    {
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
    }

    public void Play(bool suggestTutorial)
    {
        bool saveDataExists = SaveSystem.SaveDataExists();
        if (saveDataExists && !hasLoadedMap)
        {
            hasLoadedMap = true;
            PlayerControl.currentMap = SaveSystem.LoadPlayer().map;
        }
        // Without a save the game starts at build index 2, the first map; index 1 is the tutorial.
        int loadLevelNum = (saveDataExists ? PlayerControl.currentMap : 2);
        
        // A new player who asked for the suggestion sees the reminder box and does not load a
        // level. With a save, or without the suggestion, the level is loaded.
        if (suggestTutorial && !saveDataExists)
        {
            tutorialReminderBox.SetActive(true);
        }
        else
        {
            sceneTransition.GetComponent<SceneTransition>().FadeToLevel(loadLevelNum, "");
        }
    }

    public void Quit()
    {
        Debug.Log("quit");
        Application.Quit();
    }

    /// <summary>
    /// Build index 1 is the tutorial scene.
    /// </summary>
    public void Tutorial()
    {
        sceneTransition.GetComponent<SceneTransition>().FadeToLevel(1, "");
    }

    /// <summary>
    /// SaveSystem.DeleteSaveData also sets PlayerControl.shouldLoad, so the next Save reloads
    /// defaults before it writes.
    /// </summary>
    public void DeleteSaveData()
    {
        SaveSystem.DeleteSaveData();
    }
}
