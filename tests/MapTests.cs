// Tests of the map run, the Defend, Collect and Protect objectives, the teleporters and the
// tutorial, played through the example.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Plays whole levels through the host's text commands and single engine frames, starting either
/// from GameTest's fresh menu or from a save that ContinueAt loads. KillUntilScore, UntilNextLevel
/// and Complete build on one another: Complete reads which objective is shown, UntilNextLevel
/// repeats a walk towards it with enemies cleared, and the loop ends when the static
/// LevelController.level changes. Zone, Point and Target look up the live objective object each
/// time they are read, so after a point is collected or a level changes they return the new one.
/// Save map numbers run one above scene names, so a save on map 2 plays in the scene "Map 1".
/// </summary>
public class MapTests : GameTest
{
    /// <summary>
    /// Find uses FirstOrDefault, so an absent label gives null here instead of throwing.
    /// </summary>
    static string Shown(string name) => Find<Text>(name)?.text;

    /// <summary>Kills one living enemy a frame, waiting for the waves, until the score is reached.</summary>
    static void KillUntilScore(int score)
    {
        // There is no frame limit, so this only returns once kills have raised the score to the
        // value; frames without a live enemy simply wait for the next wave.
        while (Score.GetScore() < score)
        {
            // Enemies already at zero hp are skipped, so each frame's kill lands on a new enemy.
            var enemy = Enemies.FirstOrDefault(e => e.hp > 0);
            if (enemy != null) enemy.hp = 0;
            Engine.Frame();
        }
    }

    /// <summary>Plays frames, keeping enemies off, until the level number changes.</summary>
    static void UntilNextLevel(Action step)
    {
        // Kept so the loop can stop on any change of the level number, including a move to another
        // map.
        int level = LevelController.level;
        // At most 200 rounds of ten frames, 2000 frames in all, before the assert below fails.
        for (int i = 0; i < 200 && LevelController.level == level; i++)
        {
            // Cleared every round so enemies cannot block or hurt the player on the way.
            KillEnemies();
            step();
            for (int frame = 0; frame < 10; frame++) Engine.Frame();
        }
        Assert.NotEqual(level, LevelController.level);
    }

    /// <summary>
    /// Anything other than Defend or Collect is treated as Protect. Its walks are only 20 frames
    /// long because the target moves while the player is near it, so its position is read again
    /// more often.
    /// </summary>
    static void Complete(string objective)
    {
        if (objective == "Defend") UntilNextLevel(() => WalkTo(Zone.position.x, Zone.position.z, 50));
        else if (objective == "Collect") UntilNextLevel(() => WalkTo(Point.position.x, Point.position.z, 50));
        else UntilNextLevel(() => WalkTo(Target.position.x, Target.position.z, 20));
    }

    /// <summary>
    /// Single throws unless exactly one such object is found, and FindObjectsOfType skips inactive
    /// objects, so points already collected and hidden do not count.
    /// </summary>
    static Transform Zone => Object.FindObjectsOfType<DefenseObjectiveController>().Single().transform;
    static Transform Point => Object.FindObjectsOfType<CollectObjectiveController>().Single().transform;
    static Transform Target => Find<TargetController>("Target(Clone)").transform;

    [Fact]
    public void AttackLevelsNeedTwentyKillsALevelThenClearAndHeal()
    {
        NewGame();
        var level = Find<LevelController>("Level");
        Player.TakeDamage(10);
        KillUntilScore(10);
        // Ten of the level's twenty kills read as 0.5.
        Assert.Equal(0.5f, level.GetLevelProgress());
        KillUntilScore(19);
        while (Enemies.Count(e => e.hp > 0) < 2) Engine.Frame();
        KillUntilScore(20);
        // The ten damage taken earlier leaves room for the five the clear heals.
        float health = Player.GetHealth();
        Do("run 2");
        Assert.Equal(("Level 2", "Attack"), (Shown("LevelText"), Shown("ObjectiveText")));
        Assert.True(level.GetComponent<AudioSource>().isPlaying);
        Assert.Empty(Enemies);
        Assert.Equal(20, Score.GetScore());
        Assert.Equal(health + 5, Player.GetHealth());
        KillUntilScore(30);
        Do("run 1");
        // Ten kills into level 2 read as 0.25.
        Assert.Equal(0.25f, level.GetLevelProgress(), 3);
    }

    [Fact]
    public void WavesBringTiersUpToTheMapFromAllButTheNearestSpawnerUpToTheCap()
    {
        var level = ContinueAt(6, 1);
        // Lowered so the most enemies seen at once can be checked against it.
        level.spawnCap = 4;
        // Standing here makes the spawner near (60, 60) the nearest one, which must never be used.
        WalkTo(50, 50);
        KillEnemies();
        Do("run 5");
        var seen = new HashSet<EnemyController>();
        int most = 0;
        for (int i = 0; i < 7700; i++)
        {
            Engine.Frame();
            foreach (var enemy in Enemies.Where(seen.Add))
            {
                Vector3 at = enemy.transform.position;
                Assert.True(Math.Abs(at.x - 60) > 10 || Math.Abs(at.z - 60) > 10, "spawned at the nearest spawner");
            }
            most = Math.Max(most, Enemies.Length);
            // each wave is killed off, so the next ones have room
            KillEnemies();
        }
        Assert.Equal(4, most);
        // Map 6 sends every tier from 1 to 5, and the names are compared after sorting.
        Assert.Equal(Enumerable.Range(1, 5).Select(t => "Enemy" + t + "(Clone)"), seen.Select(e => e.gameObject.name).Distinct().OrderBy(n => n));
    }

    [Fact]
    public void ObjectiveLevelsDifferAndTheLastLevelMovesToTheNextMap()
    {
        ContinueAt(2, 3);
        string first = Shown("ObjectiveText");
        Complete(first);
        Do("run 1");
        Assert.Equal("Level 4", Shown("LevelText"));
        Assert.NotEqual(first, Shown("ObjectiveText"));
        Complete(Shown("ObjectiveText"));
        Do("run 2");
        // On the last level of map 2 the game saves map 3 and loads its scene, "Map 2".
        Assert.Equal(("Map 2", 3), (Scene, SaveSystem.LoadPlayer().map));

        ContinueAt(6, 4);
        Complete(Shown("ObjectiveText"));
        Do("run 2");
        // The last level of map 6 leads to the boss instead of another map.
        Assert.Equal("Boss", Scene);
    }

    [Fact]
    public void DefendCountsDownOnlyWhileThePlayerIsInTheZone()
    {
        var level = ContinueAt(2, 3, "Defend");
        var zone = Zone;
        var beacon = zone.Find("beacon").gameObject;
        Do("run 100");
        // Standing outside the zone for 100 frames adds no progress.
        Assert.Equal(0, level.GetLevelProgress());
        Assert.True(beacon.activeSelf);
        WalkTo(zone.position.x, zone.position.z);
        Assert.False(beacon.activeSelf);
        Do("run 200");
        // Stepping 20 units out stops the countdown partway; the range allows for frames counted
        // while walking.
        WalkTo(zone.position.x + 20, zone.position.z);
        float progress = level.GetLevelProgress();
        Assert.InRange(progress, 0.4f, 0.8f);
        Do("run 100");
        Assert.Equal(progress, level.GetLevelProgress());
        WalkTo(zone.position.x, zone.position.z);
        Do("run 250");
        Assert.Equal(4, LevelController.level);
        Assert.False(zone.gameObject.activeSelf);
    }

    [Fact]
    public void CollectShowsOnePointAtATimeUntilFive()
    {
        // Seeds are tried until the level's objective is Collect.
        ContinueAt(2, 3, "Collect");
        for (int collected = 1; collected <= 5; collected++)
        {
            var point = Point;
            WalkTo(point.position.x, point.position.z);
            Assert.Equal(collected, CollectObjectiveController.objectivesCollected);
            Assert.False(point.gameObject.activeSelf);
            Assert.True(Player.GetComponent<AudioSource>().isPlaying);
            // The next point only shows after a frame, and Point would throw if none existed yet.
            Do("run 1");
        }
        Assert.Equal(4, LevelController.level);
        Assert.Empty(Object.FindObjectsOfType<CollectObjectiveController>());
    }

    [Fact]
    public void TheTargetMovesOnlyWithThePlayerInItsCircleAndNoEnemy()
    {
        var level = ContinueAt(2, 3, "Protect");
        var target = Find<TargetController>("Target(Clone)");
        // Far enough from the target that the player is outside its circle.
        WalkTo(0, -20);
        KillEnemies();
        Vector3 left = target.transform.position;
        Do("run 100");
        Assert.Equal(left, target.transform.position);
        Assert.True(target.beacon.activeSelf);
        Assert.False(target.destination.activeSelf);

        // Three units from the target puts the player inside its circle, so it starts moving.
        WalkTo(left.x, left.z - 3);
        Do("run 10");
        Assert.NotEqual(left, target.transform.position);
        Assert.False(target.beacon.activeSelf);
        Assert.True(target.destination.activeSelf);

        KillEnemies();
        Do("run 2");
        level.spawners[1].SpawnEnemy(1);
        // Single holds because every other enemy was killed two frames earlier.
        Enemies.Single().transform.position = target.transform.position + Vector3.right * 3;
        Do("run 2");
        Vector3 held = target.transform.position;
        Do("run 20");
        // A live enemy three units away keeps the target still even with the player in the circle.
        Assert.Equal(held, target.transform.position);

        Complete("Protect");
        Assert.Equal(4, LevelController.level);
        Assert.Null(Find<TargetController>("Target(Clone)"));
    }

    [Fact]
    public void TheBossTeleporterWinsTheGame()
    {
        ContinueAt(7, 0);
        Assert.Equal("Boss", Scene);
        Find<Boss1Controller>("Boss").ScoreRemove();
        Do("run 1");
        var pad = Find<MapTeleporterController>("Pad").transform;
        // The pad only shows once the boss is removed and a frame has run.
        WalkTo(pad.position.x, pad.position.z);
        Do("run 2");
        Assert.Equal("End", Scene);
        Assert.NotNull(Find<Text>("WinText"));
        // After a win the save holds map 2, which is the scene "Map 1".
        Assert.Equal(2, SaveSystem.LoadPlayer().map);

        // a death while the win fades out leaves the win standing
        ContinueAt(7, 0);
        Player.Win();
        Player.TakeDamage(25);
        Do("run 2");
        Assert.NotNull(Find<Text>("WinText"));
    }

    [Fact]
    public void TutorialWalksTheUiThenSendsTiersOneAtATime()
    {
        Do("click Tutorial", "run 1");
        Assert.Equal("this is a tutorial for the menu and ui, click next to continue", Shown("Info"));
        Do("click Next");
        Assert.NotNull(Find<Image>("Arrow1"));
        Do("hold W", "run 20", "release W");
        Assert.Equal(new Vector3(-0.4f, 3, -2.28f), Player.transform.position);
        // The other fifteen Next clicks close the tutorial UI.
        for (int step = 2; step <= 16; step++) Do("click Next");
        Assert.Null(Find<TutorialUI>("TutorialUI"));

        WalkTo(0, 30);
        Assert.Equal("Move", Shown("LevelText"));
        Do("run 400");
        Assert.Empty(Enemies);

        WalkTo(0, 82);
        var sent = new List<string>();
        for (int i = 0; i < 3000 && Find<MapTeleporterController>("Teleporter") == null; i++)
        {
            Engine.Frame();
            // Only one enemy is ever alive at a time, and each is killed as soon as it is seen, so
            // the list records the order of tiers sent.
            Assert.True(Enemies.Length <= 1);
            foreach (var enemy in Enemies)
            {
                if (!sent.Contains(enemy.gameObject.name)) sent.Add(enemy.gameObject.name);
                enemy.hp = 0;
            }
        }
        Assert.Equal(Enumerable.Range(1, 5).Select(t => "Enemy" + t + "(Clone)"), sent);
        WalkTo(0, 97);
        Do("run 2");
        Assert.Equal("Map 1", Scene);
    }
}
