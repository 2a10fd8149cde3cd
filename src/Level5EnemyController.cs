/*
 * A ranged enemy that fires a three-shot spread. While the player is within fireRadius it stands
 * still with its shield down and fires every coolDownTime seconds. Otherwise it turns its agent
 * on, raises the shield and, after 2.5 seconds, walks toward the player. Between 1.5 and 2.5
 * seconds after spawning it is held upright with the agent off.
 */
using UnityEngine;
using UnityEngine.AI;

public class Level5EnemyController : EnemyController
{
    public GameObject player;
    public GameObject sheild;
    public GameObject bullet;
    public GameObject bulletParent;
    private NavMeshAgent agent;
    private Animator animator;
    public float sp = 1f;
    public float fireRadius;
    public float coolDownTime;
    public float moveSpeed;
    public float bulletSpeed;
    public float bulletDamage;
    public float burstSpread;

    private bool shieldUp = true;
    private float cooldown;
    private float time;

    protected override void TakeDamage(float amount)
    {
        // Same shield rule as the level 3 enemy, but with 2 hp: from sp 1 and hp 2, a 0.5 hit
        // leaves sp at 0.5, while a 2 hit gives 1, which breaks the shield and leaves hp 1.
        var diff = sp + hp - amount;
        if (shieldUp)
        {
            if (diff <= hp)
            {
                shieldUp = false;
                hp = diff;
                sp = 0;
            }
            else
            {
                sp -= amount;
            }
        }
        else
        {
            hp -= amount;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        hp = 2;
        level = 5;
        agent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        cooldown = 0;
        time = 0;
    }

    // FixedUpdate is called once per physics step
    void FixedUpdate()
    {
        time += Time.deltaTime;
        if (hp <= 0)
        {
            animator.SetTrigger("Die");
        }

        if (sp == 0)
        {
            shieldUp = false;
        }

        sheild.SetActive(shieldUp);

        var diff = player.transform.position - transform.position;
        var dist = diff.magnitude;

        if (dist < fireRadius)
        {
            shieldUp = false;
            agent.enabled = false;
            if (cooldown <= 0)
            {
                FireBullet();
                cooldown = coolDownTime;
            }
            else
            {
                cooldown -= Time.fixedDeltaTime;
            }
        }
        else
        {
            // This is what turns on the agent that EnemySpawnHandler disables at spawn.
            agent.enabled = true;
            shieldUp = true;
            if (time > 2.5f)
            {
                agent.destination = player.transform.position;
            }
        }

        if (time > 1.5f && time < 2.5f)
        {
            transform.rotation = Quaternion.Euler(0, 0, 0);
            agent.enabled = false;
        }
    }

    private void FireBullet()
    {
        // Only the yaw of the aim is kept, so bullets fly level even when the player is higher or
        // lower.
        Vector3 angles = Quaternion.LookRotation(player.transform.position - transform.position).eulerAngles;

        // i takes the values -1, 0 and 1, giving shots at the aim yaw minus burstSpread, at the
        // yaw, and plus burstSpread; a yaw of 90 with a spread of 15 gives 75, 90 and 105 degrees.
        for (var i = -1; i <= 1; i++)
        {
            var angle = Quaternion.Euler(0f, angles.y + burstSpread * i, 0f);
            var newBullet = Instantiate(bullet, transform.position + angle * Vector3.forward * 3, angle,
                bulletParent.transform);
            newBullet.GetComponent<Rigidbody>().velocity = angle * Vector3.forward * bulletSpeed;
            newBullet.GetComponent<EnemyBulletController>().damage = bulletDamage;
        }
    }
}
