// Test helper: each test starts the game afresh from the menu, as a new run of the program would,
// with its own save folder and a seeded Random.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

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
        VolumeController.masterVolume = VolumeController.musicVolume = VolumeController.soundVolume = 0;
        foreach (var shot in ShotType.shotTypes) typeof(Shot).GetField("owned", NonPublic).SetValue(shot, shot == ShotType.single);
        foreach (var ability in AbilityType.abilityTypes) typeof(Ability).GetField("owned", NonPublic).SetValue(ability, ability == AbilityType.none);
        Host.Start();
    }

    protected static string Do(params string[] lines) => string.Concat(lines.Select(Host.Do));

    /// <summary>From the menu into a new game on Map 1, past its first frame.</summary>
    protected static void NewGame() => Do("click Play", "click Reminder Play", "run 1");

    protected static PlayerControl Player => Find<PlayerControl>("Player");

    protected static void Press(string key) => Do("hold " + key, "run 1", "release " + key);

    /// <summary>Walks the player there with W A S D (the camera unturned), braking ahead.</summary>
    protected static void WalkTo(float x, float z, int frames = 600)
    {
        var player = Player.transform;
        var body = player.GetComponent<Rigidbody>();
        for (int i = 0; i < frames; i++)
        {
            Vector3 ahead = player.position + body.velocity * 0.6f;
            Hold(KeyCode.D, x - ahead.x > 0.3f);
            Hold(KeyCode.A, x - ahead.x < -0.3f);
            Hold(KeyCode.W, z - ahead.z > 0.3f);
            Hold(KeyCode.S, z - ahead.z < -0.3f);
            Engine.Frame();
            // the player is gone when the walk ended the scene
            if (player == null || Vector3.Distance(player.position, new Vector3(x, 0.5f, z)) < 1f && body.velocity.magnitude < 2f) break;
        }
        foreach (var key in new[] { KeyCode.W, KeyCode.A, KeyCode.S, KeyCode.D }) Input.Release(key);
    }

    static void Hold(KeyCode key, bool down)
    {
        if (down) Input.Press(key);
        else Input.Release(key);
    }

    /// <summary>Takes every enemy's hp, so each dies by its own rules.</summary>
    protected static void KillEnemies()
    {
        foreach (var enemy in Object.FindObjectsOfType<EnemyController>()) enemy.hp = 0;
    }

    protected static EnemyController[] Enemies => Object.FindObjectsOfType<EnemyController>();

    /// <summary>A map's first spawner sends the tier, which is then put at x, z.</summary>
    protected static EnemyController Spawn(int tier, float x, float z)
    {
        Find<LevelController>("Level").spawners[0].SpawnEnemy(tier);
        var enemy = Enemies.Last();
        enemy.transform.position = new Vector3(x, 0.5f, z);
        return enemy;
    }

    /// <summary>Points at x, z, lets the player turn, and clicks.</summary>
    protected static void Shoot(float x, float z) =>
        Do(FormattableString.Invariant($"mouse {x} {z}"), "run 1", "hold Mouse0", "run 1", "release Mouse0");

    /// <summary>Runs frames until the condition holds, at most the given number.</summary>
    protected static void RunUntil(Func<bool> condition, int frames = 1000)
    {
        for (int i = 0; i < frames && !condition(); i++) Engine.Frame();
        Assert.True(condition());
    }

    protected static void SaveAt(int map, int level)
    {
        var stats = new Dictionary<Stat, int> { { Stat.Health, 0 }, { Stat.Speed, 0 }, { Stat.RateOfFire, 0 }, { Stat.AbilityCooldown, 0 } };
        SaveSystem.SavePlayer(new SaveData(map, level, 100, 0, 0, ShotType.single, AbilityType.none, ShotType.GetShotsOwned(), AbilityType.GetAbilitiesOwned(), stats));
    }

    /// <summary>Continues a saved game at the level, trying seeds until it is the named objective.</summary>
    protected static LevelController ContinueAt(int map, int level, string objective = null)
    {
        for (int seed = 1; seed < 100; seed++)
        {
            SaveAt(map, level);
            Random.InitState(seed);
            MainMenu.hasLoadedMap = false;
            Host.Start();
            Do("click Play", "run 1");
            if (objective == null || Find<Text>("ObjectiveText").text == objective) return Find<LevelController>("Level");
        }
        throw new InvalidOperationException("no seed gives " + objective);
    }

    protected static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>The component on the shown object of that name.</summary>
    protected static T Find<T>(string name) where T : Component =>
        Object.FindObjectsOfType<T>().FirstOrDefault(c => c.gameObject.name == name);
}
