// Test helper: each test starts the game afresh from the menu, as a new run of the program would,
// with its own save folder and a seeded Random.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class GameTest
{
    protected GameTest()
    {
        // the last test's scene runs its one frame before the menu loads, still in its own folder
        if (SceneManager.GetActiveScene().buildIndex > 0) Host.Start();
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Random.InitState(7);
        // the statics a new run of the program starts with
        Time.timeScale = 1;
        Menu.gameIsPaused = false;
        PlayerControl.shouldLoad = true;
        MainMenu.hasLoadedMap = false;
        LevelController.level = 0;
        EndMenu.won = false;
        Host.Start();
    }

    protected static string Do(params string[] lines) => string.Concat(lines.Select(Host.Do));

    protected static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>The component on the shown object of that name.</summary>
    protected static T Find<T>(string name) where T : Component =>
        Object.FindObjectsOfType<T>().FirstOrDefault(c => c.gameObject.name == name);
}
