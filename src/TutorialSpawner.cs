/*
 * Drives the combat tutorial: after the player passes z 80, it spawns one enemy at a time, each
 * one level higher, once seven seconds have passed and none is alive. After the sixth enemy it
 * disables itself and reveals the final checkpoint and the teleporter.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialSpawner : MonoBehaviour
{
    public Transform player;
    private EnemySpawnHandler spawner;
    private bool canSpawn;
    private int level;
    private float timeTilSpawn;
    public GameObject finalCheckpoint;
    public GameObject teleporter;
    public Slider progressBar;

    // Start is called before the first frame update
    void Start()
    {
        spawner = gameObject.GetComponent<EnemySpawnHandler>();
        level = 1;
        timeTilSpawn = 7;
    }

    // Update is called once per frame
    void Update()
    {
        // The countdown also runs before the player reaches z 80, so the first enemy can appear as
        // soon as they cross that point.
        timeTilSpawn -= Time.deltaTime;

        if (!canSpawn && player.position.z > 80) canSpawn = true;
        
        if (canSpawn) 
        {
            if (timeTilSpawn <= 0 && spawner.GetEnemyCount() == 0)
            {
                timeTilSpawn = 7;
                spawner.SpawnEnemy(level);

                level += 1;
                if (level > 6) 
                {
                    gameObject.SetActive(false);
                    finalCheckpoint.SetActive(true);
                    teleporter.SetActive(true);
                }
            }
        }

        // Before any spawn, level is 1 and the bar is empty; each spawn adds 0.2 to it.
        progressBar.value = (level-1) / 5f;
    }
}
