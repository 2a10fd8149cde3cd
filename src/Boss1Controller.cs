/*
 * Runs a three-stage boss on a NavMeshAgent, with the base class choosing the stage each physics
 * step from hp. Stage 1 spins while walking at the player. Stage 2 sets the player's position as
 * the destination once and keeps it for coolDownLength seconds, so it charges at where the player
 * was. Stage 3 does the same at chargeSpeed2 and spins between charges. Update also spawns a level
 * 1 enemy every 1.5 seconds, ten units along world forward from the boss.
 */
using UnityEngine;
using UnityEngine.AI;

public class Boss1Controller : BossController
{
    [Header("Stage 1")] public float stage1Damage;
    public float moveSpeed1;
    [Header("Stage 2")] public float stage2Damage;
    public float chargeSpeed1;
    [Header("Stage 3")] public float stage3Damage;
    public float chargeSpeed2;
    [Header("All Stages")] public float damageRadius;
    public float throwBackForce;
    public float coolDownLength;
    public Transform enemyParent;
    public GameObject level1EnemyTemplate;
    private bool playerHit;
    private bool coolingDown;
    private float coolDownTime;
    private float enemySpawnTime;

    protected override void Start()
    {
        base.Start();
        // Total hp is the sum of the three stage pools, so the base class's thresholds on stage2Hp
        // + stage3Hp and on stage3Hp both fall inside it.
        hp = stage1Hp + stage2Hp + stage3Hp;
        agent = GetComponent<NavMeshAgent>();
        playerController = player.GetComponent<PlayerControl>();
        animator = GetComponent<Animator>();
        coolingDown = false;
        coolDownTime = 0.0f;
        enemySpawnTime = 1.5f;
    }


    void Update()
    {
        enemySpawnTime -= Time.deltaTime;
        if (enemySpawnTime <= 0)
        {
            enemySpawnTime = 1.5f;
            var spawnPoint = transform.position + Vector3.forward * 10;
            var angle = Random.rotation;
            var enemy = Instantiate(level1EnemyTemplate, spawnPoint, angle, enemyParent);
            // Only player is set; controller stays null, so these enemies never count toward a
            // LevelController's kills.
            enemy.GetComponent<Level1EnemyController>().player = player;
        }
    }

    protected override void Stage1()
    {
        CheckForDamage(stage1Damage);
        agent.speed = moveSpeed1;
        // Agent rotation is off so the manual spin below sets the facing instead of the path.
        agent.updateRotation = false;
        transform.Rotate(0.0f, 150.0f * Time.deltaTime, 0.0f);
        agent.destination = player.transform.position;
    }

    protected override void Stage2()
    {
        CheckForDamage(stage2Damage);
        agent.speed = chargeSpeed1;
        if (coolDownTime <= 0)
        {
            coolingDown = false;
        }

        if (!coolingDown)
        {
            agent.destination = player.transform.position;
            coolingDown = true;
            coolDownTime = coolDownLength;
        }
        else
        {
            coolDownTime -= Time.deltaTime;
        }
    }

    protected override void Stage3()
    {
        CheckForDamage(stage3Damage);
        CheckForDamage(stage2Damage);
        agent.speed = chargeSpeed2;
        if (coolDownTime <= 0)
        {
            coolingDown = false;
        }

        if (!coolingDown)
        {
            agent.destination = player.transform.position;
            coolingDown = true;
            coolDownTime = coolDownLength;
        }
        else
        {
            coolDownTime -= Time.deltaTime;
            agent.updateRotation = false;
            transform.Rotate(0.0f, 150.0f * Time.deltaTime, 0.0f);
        }
    }

    protected override void Die()
    {
        Destroy(gameObject);
    }

    void CheckForDamage(float damage)
    {
        // Damage lands once per contact: playerHit stays set while the player is inside
        // damageRadius and clears when they leave, but the knockback is added on every step
        // inside.
        if (Vector3.Distance(player.transform.position, transform.position) <= damageRadius)
        {
            if (!playerHit)
            {
                playerController.TakeDamage(damage);
                playerHit = true;
            }

            player.GetComponent<Rigidbody>()
                .AddExplosionForce(throwBackForce, transform.position + Vector3.down * 10, 30.0f);
        }
        else
        {
            playerHit = false;
        }
    }

    void TakeDamage(float damage)
    {
        hp -= damage;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Bullet"))
        {
            var bulletController = other.GetComponent<BulletControl>();
            bulletController.Hit(false);
            // Destroy takes effect after the current update, so the bullet's shot can still be
            // read on the next line.
            Destroy(other.gameObject);
            TakeDamage(bulletController.shot.GetDamage());
        }
        else if (other.CompareTag("Explosion"))
        {
            TakeDamage(ShotType.explosive.GetDamage());
        }
        else if (other.CompareTag("Bomb"))
        {
            TakeDamage(ShotType.bombDamage);
        }
    }

    public float GetHpProportion()
    {
        return hp / (stage1Hp + stage2Hp + stage3Hp);
    }
}
