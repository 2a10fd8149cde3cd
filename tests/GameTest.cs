// Test helper: each test starts the game afresh from the menu, as a new run of the program would,
// with its own save folder and a seeded Random.
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class GameTest
{
    const BindingFlags NonPublic = BindingFlags.Instance | BindingFlags.NonPublic;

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
        VolumeController.initialized = false;
        VolumeController.masterVolume = VolumeController.musicVoulme = VolumeController.soundVolume = 0;
        foreach (var shot in ShotType.shotTypes) typeof(Shot).GetField("owned", NonPublic).SetValue(shot, shot == ShotType.single);
        foreach (var ability in AbilityType.abilityTypes) typeof(Ability).GetField("owned", NonPublic).SetValue(ability, ability == AbilityType.none);
        Host.Start();
    }

    protected static string Do(params string[] lines) => string.Concat(lines.Select(Host.Do));

    /// <summary>From the menu into a new game on Map 1, past its first frame.</summary>
    protected static void NewGame() => Do("click Play", "click Reminder Play", "run 1");

    protected static PlayerControl Player => Find<PlayerControl>("Player");

    protected static void Press(string key) => Do("hold " + key, "run 1", "release " + key);

    protected static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>The component on the shown object of that name.</summary>
    protected static T Find<T>(string name) where T : Component =>
        Object.FindObjectsOfType<T>().FirstOrDefault(c => c.gameObject.name == name);
}
