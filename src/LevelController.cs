/*
 * Runs a scene as up to four consecutive levels and then leaves it. SetupLevel picks each level's
 * type and stores its per-frame check in PlayLevel. Update calls that check every frame, and when
 * it returns true, EndLevel stops the enemies and resets counters before the next level is set up.
 * Levels 1 and 2 are kill-count levels, levels 3 and 4 are two different random objective types,
 * and every type spawns waves through SpawnEnemies. After level 4 the player is healed and saved,
 * and the scene moves on or the game is won.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine.AI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelController : MonoBehaviour
{
    public GameObject ui;
    private Menu menu;
    public int mapNumber;
    public GameObject player;
    public Image sceneTransition;
    private PlayerControl playerControl;
    public EnemySpawnHandler[] spawners;
    private List<Level> objectiveLevelTypes;
    public int spawnCap;
    private AudioSource levelDoneAudio;
    /// <summary>
    /// Static, so the level number survives a scene reload; it is set to 0 after the last level, so
    /// the next scene's Start begins again at 1.
    /// </summary>
    public static int level;

    // Kill Counting
    private int kills;
    private int killRequirement;

    private Level levelType;
    private float secondsToNextWave;
    private float spawnFrequency;
    private int waveNumber;

    // Defence
    private float captureTimeRemaining;
    public GameObject[] defenseObjectives;
    public float objectiveCaptureTime;
    private bool defenseHasStarted;

    // Collect
    public GameObject[] collectObjectives;
    private List<GameObject> randomCollectObjectives;
    public int objectiveCollectionRequiremnt;
    private int objectivesCollectedPreviously;

    // Protect
    public GameObject[] targetObjectives;
    public float targetMoveSpeed;
    public Transform center;
    public GameObject targetPrefab;
    private GameObject target;
    private GameObject targetObjective;
    private float farDistance;


    //Levels
    private Func<bool> PlayLevel;

    private Level normal;
    private Level defenseObjective;
    private Level protectObjective;
    private Level collectObjective;

    // Start is called before the first frame update
    void Start()
    {
        normal = new Level("Attack", NormalLevel, 30, 20);
        defenseObjective = new Level("Defend", DefenseLevel, 15, 60);
        protectObjective = new Level("Protect", ProtectLevel, 30, 30);
        collectObjective = new Level("Collect", CollectLevel, 15, 50);

        // An objective type is removed from this list when it is drawn, so levels 3 and 4 never
        // repeat one.
        objectiveLevelTypes = new List<Level> { collectObjective, defenseObjective, protectObjective };
        randomCollectObjectives = collectObjectives.ToList();

        menu = ui.GetComponent<Menu>();
        playerControl = player.GetComponent<PlayerControl>();
        PlayerControl.currentMap = SceneManager.GetActiveScene().buildIndex;

        if (level == 0) level = 1;

        levelDoneAudio = GetComponent<AudioSource>();

        defenseHasStarted = false;
        // The count is static on the pickup class, so it must be reset for each scene; the -1
        // makes the first CollectLevel call see a change and activate the first pickup.
        CollectObjectiveController.objectivesCollected = 0;
        objectivesCollectedPreviously = -1;

        SetupLevel(level);
    }

    // Update is called once per frame
    void Update()
    {
        // EndLevel must run before SetupLevel so that kills and waveNumber are cleared before the
        // next level starts counting.
        if (PlayLevel())
        {
            EndLevel();
            SetupLevel(level + 1);
        }
    }

    public void AddKill()
    {
        kills += 1;
    }

    public float GetLevelProgress()
    {
        // Each level type gives a 0 to 1 fraction: kills over the requirement, the elapsed share
        // of the capture time, or the share of the starting distance covered. For example, with
        // farDistance 40 and the target 10 from the ground point, progress is 1 - 10/40 = 0.75. It
        // is 0 before a protect target exists.
        if (levelType == normal) return (float)kills / killRequirement;
        else if (levelType == defenseObjective) return 1 - (captureTimeRemaining / objectiveCaptureTime);
        else if (levelType == protectObjective && target != null) return 1 - Vector3.Distance(targetObjective.GetComponent<TargetObjectiveController>().ground.position, target.transform.position) / farDistance;
        else if (levelType == collectObjective) return (float)CollectObjectiveController.objectivesCollected / objectiveCollectionRequiremnt;
        return 0;
    }

    private void SpawnEnemies()
    {
        if (secondsToNextWave <= 0)
        {
            waveNumber += 1;
            // spawn a bunch of enemies

            float minDist = Vector3.Distance(spawners[0].transform.position, player.transform.position);
            // No enemy spawns at the spawner nearest the player, so none appears right beside them.
            int nearestSpawner = 0;
            for (int i = 0; i < spawners.Length; i++) 
            {
                float dist = Vector3.Distance(spawners[i].transform.position, player.transform.position);
                if (dist < minDist)
                {
                    minDist = dist;
                    nearestSpawner = i;
                }
            }

            // Each wave rolls up to 30% of the kill requirement, scaled by the wave number: with
            // killRequirement 30 the float roll lies in 0 to 9 and is rounded up, so wave 2 makes
            // at most 18 spawn attempts.
            int enemyCount = Mathf.CeilToInt(UnityEngine.Random.Range(0, killRequirement * 0.3f)) * waveNumber;
            for (int i = 0; i < enemyCount; i++)
            {
                int n = UnityEngine.Random.Range(0, spawners.Length);
                // An enemy level from 1 to mapNumber, since the upper bound is exclusive.
                int enemyLevel = UnityEngine.Random.Range(1, mapNumber + 1);
                // Attempts that land on the nearest spawner are dropped rather than rerolled, so a
                // wave often yields fewer than enemyCount enemies; no attempt spawns once the
                // count reported by spawners[0] reaches spawnCap.
                if (n != nearestSpawner && spawners[0].GetEnemyCount() < spawnCap) spawners[n].SpawnEnemy(enemyLevel);
            }

            secondsToNextWave = spawnFrequency;
        }
        else secondsToNextWave -= Time.deltaTime;
    }

    void SetupLevel(int level)
    {
        playerControl.RegenHealth(5);

        if (level <= 4 && level > 0)
        {
            LevelController.level = level;
            if (level <= 2) levelType = normal;
            else if (level <=4) 
            {
                int rand = UnityEngine.Random.Range(0, objectiveLevelTypes.Count);
                levelType = objectiveLevelTypes[rand];
                objectiveLevelTypes.RemoveAt(rand);
            }
            killRequirement = levelType.GetKillRequirement();
            spawnFrequency = levelType.GetSpawnFrequency();
            // Kill levels scale their requirement by the level number, so level 2 needs twice as
            // many kills as level 1.
            if (levelType == normal) killRequirement *= level;

            PlayLevel = levelType.GetLevelFunc();
            // Level 1 keeps the default countdown of zero, so its first wave spawns on the first
            // frame; later levels wait five seconds.
            if (level != 1) secondsToNextWave = 5;
            menu.Announcement("Level " + level, levelType.GetObjectiveText());
        }
        else
        {
            // NoLevel always returns false, so Update sets up no further level while the scene
            // transition runs.
            PlayLevel = NoLevel;
            LevelController.level = 0;
            playerControl.RegenHealth(50);
            playerControl.Save();

            int n = SceneManager.GetActiveScene().buildIndex;
            // The last two build indices are the boss and the end scene: a map fades on to the next
            // index, so the last map leads to the boss, and only from those two does the player win.
            if (n < SceneManager.sceneCountInBuildSettings - 2) sceneTransition.GetComponent<SceneTransition>().FadeToLevel(n + 1);
            else playerControl.Win();
        }
           
    }

    void EndLevel()
    {
        levelDoneAudio.Play();

        // ends all of the enemy actions
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject enemy in enemies)
        {
            enemy.GetComponent<Animator>().SetTrigger("End");
        }

        waveNumber = 0;
        kills = 0;
        secondsToNextWave = 5;
    }

    public bool NormalLevel()
    {
        SpawnEnemies();
        return kills >= killRequirement;
    }

    private bool DefenseLevel()
    {
        SpawnEnemies();

        // The flag is set to false only in Start, so this setup runs once per scene, which is
        // enough because the defence type can be drawn only once per scene.
        if (!defenseHasStarted)
        {
            defenseHasStarted = true;
            captureTimeRemaining = objectiveCaptureTime;
            defenseObjectives[UnityEngine.Random.Range(0, defenseObjectives.Length)].SetActive(true);
        }

        // The capture timer runs only while the player is in the zone; it pauses when they leave
        // and does not reset.
        if (DefenseObjectiveController.playerIsColliding) captureTimeRemaining -= Time.deltaTime;

        if (captureTimeRemaining < 0)
        {
            player.GetComponent<AudioSource>().Play();
            foreach (GameObject obj in defenseObjectives) obj.SetActive(false);
            return true;
        }

        return false;
    }

    private bool ProtectLevel()
    {
        SpawnEnemies();
        // The first call picks a destination, spawns the target at center and wires it up;
        // farDistance stores the starting distance as the baseline for GetLevelProgress.
        if (target == null)
        {
            targetObjective = targetObjectives[UnityEngine.Random.Range(0, targetObjectives.Length)];
            targetObjective.SetActive(true);
            target = Instantiate(targetPrefab, center.position, Quaternion.identity);
            target.GetComponent<TargetController>().destination = targetObjective;
            target.GetComponent<TargetController>().player = player.transform;
            target.GetComponent<NavMeshAgent>().speed = targetMoveSpeed;
            farDistance = Vector3.Distance(targetObjective.transform.position, center.position);
        }
        else if (targetObjective.GetComponent<TargetObjectiveController>().TargetIsTouching())
        {
            player.GetComponent<AudioSource>().Play();
            Destroy(target);
            targetObjective.SetActive(false);
            return true;
        }

        return false;
    }

    private bool CollectLevel()
    {
        SpawnEnemies();

        // A new random pickup is activated each time the count rises, but not once the count
        // reaches the requirement. With a requirement of 3, pickups appear at counts 0, 1 and 2,
        // and none repeats.
        if (CollectObjectiveController.objectivesCollected > objectivesCollectedPreviously && CollectObjectiveController.objectivesCollected < objectiveCollectionRequiremnt)
        {
            int n = UnityEngine.Random.Range(0, randomCollectObjectives.Count);
            randomCollectObjectives[n].SetActive(true);
            randomCollectObjectives.RemoveAt(n);
        }
        objectivesCollectedPreviously = CollectObjectiveController.objectivesCollected;

        if (CollectObjectiveController.objectivesCollected >= objectiveCollectionRequiremnt)
        {
            foreach (GameObject obj in collectObjectives) obj.SetActive(false);
            return true;
        }
        return false;
    }

    private bool NoLevel()
    {
        return false;
    }
}
