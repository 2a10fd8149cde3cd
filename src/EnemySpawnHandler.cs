/*
 * Spawns five enemy types around its own position, and turns off its own renderer at start. Each
 * SpawnEnemyN picks a random offset, instantiates the matching template under enemyParent, and
 * hands the new enemy the player and the level controller; the shooting types also get the bullet
 * parent. SpawnEnemy dispatches by level number. GetEnemyCount reports enemyParent's direct
 * children, so it counts every child there, not only the ones spawned here.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemySpawnHandler : MonoBehaviour
{
    public GameObject level1EnemyTemplate;
    public GameObject level2EnemyTemplate;
    public GameObject level3EnemyTemplate;
    public GameObject level4EnemyTemplate;
    public GameObject level5EnemyTemplate;
    public Transform enemyParent;
    public GameObject player;
    public GameObject bulletParent;
    public LevelController levelController;

    // Start is called before the first frame update
    void Start()
    {
        var meshRenderer = GetComponent<MeshRenderer>();
        meshRenderer.enabled = false;
    }

    public void SpawnEnemy1()
    {
        // Random.Range(-1, 1) times 10 gives an offset between -10 and 10, so spawns land inside a
        // 20 by 20 square centred on the handler, at its height.
        var spawnX = Random.Range(-1f, 1f) * 10;
        var spawnZ = Random.Range(-1f, 1f) * 10;
        var spawnPoint = transform.position + new Vector3(spawnX, 0, spawnZ);
        var angle = Random.rotation;
        var enemy = Instantiate(level1EnemyTemplate, spawnPoint, angle, enemyParent);
        // The template must carry the matching controller; otherwise GetComponent returns null and
        // this assignment throws.
        enemy.GetComponent<Level1EnemyController>().player = player;
        enemy.GetComponent<Level1EnemyController>().controller = levelController;
    }

    public void SpawnEnemy2()
    {
        var spawnX = Random.Range(-1f, 1f) * 10;
        var spawnZ = Random.Range(-1f, 1f) * 10;
        var spawnPoint = transform.position + new Vector3(spawnX, 0, spawnZ);
        var angle = Random.rotation;
        var enemy = Instantiate(level2EnemyTemplate, spawnPoint, angle, enemyParent);
        enemy.GetComponent<Level2EnemyController>().player = player;
        enemy.GetComponent<Level2EnemyController>().controller = levelController;
    }

    public void SpawnEnemy3()
    {
        var spawnX = Random.Range(-1f, 1f) * 10;
        var spawnZ = Random.Range(-1f, 1f) * 10;
        var spawnPoint = transform.position + new Vector3(spawnX, 0, spawnZ);
        var angle = Random.rotation;
        var enemy = Instantiate(level3EnemyTemplate, spawnPoint, angle, enemyParent);
        enemy.GetComponent<Level3EnemyController>().player = player;
        enemy.GetComponent<Level3EnemyController>().bulletParent = bulletParent;
        enemy.GetComponent<Level3EnemyController>().controller = levelController;
        // Resetting the rotation to identity discards the random rotation passed to Instantiate,
        // leaving the enemy upright and facing world forward.
        enemy.GetComponent<Transform>().rotation = Quaternion.Euler(0, 0, 0);
    }

    public void SpawnEnemy4()
    {
        var spawnX = Random.Range(-1f, 1f) * 10;
        var spawnZ = Random.Range(-1f, 1f) * 10;
        var spawnPoint = transform.position + new Vector3(spawnX, 0, spawnZ);
        var angle = Random.rotation;
        var enemy = Instantiate(level4EnemyTemplate, spawnPoint, angle, enemyParent);
        enemy.GetComponent<Level4EnemyController>().player = player;
        enemy.GetComponent<Level4EnemyController>().controller = levelController;
        enemy.GetComponent<Transform>().rotation = Quaternion.Euler(0, 0, 0);
    }

    public void SpawnEnemy5()
    {
        var spawnX = Random.Range(-1f, 1f) * 10;
        var spawnZ = Random.Range(-1f, 1f) * 10;
        var spawnPoint = transform.position + new Vector3(spawnX, 0, spawnZ);
        var angle = Random.rotation;
        var enemy = Instantiate(level5EnemyTemplate, spawnPoint, angle, enemyParent);
        enemy.GetComponent<Level5EnemyController>().player = player;
        enemy.GetComponent<Level5EnemyController>().bulletParent = bulletParent;
        enemy.GetComponent<Level5EnemyController>().controller = levelController;
        // The agent starts disabled for this type; Level5EnemyController turns it back on itself
        // whenever the player is outside fireRadius.
        enemy.GetComponent<NavMeshAgent>().enabled = false;
        enemy.GetComponent<Transform>().rotation = Quaternion.Euler(0, 0, 0);
    }

    public void SpawnEnemy(int level)
    {
        // Levels outside 1 to 5 match no case, so nothing is spawned.
        switch (level)
        {
            case 1:
                SpawnEnemy1();
                break;
            case 2:
                SpawnEnemy2();
                break;
            case 3:
                SpawnEnemy3();
                break;
            case 4:
                SpawnEnemy4();
                break;
            case 5:
                SpawnEnemy5();
                break;
        }
    }

    public int GetEnemyCount()
    {
        return enemyParent.childCount;
    }
}
