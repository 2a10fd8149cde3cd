/*
 * A ranged enemy that walks toward the player with its shield up. Within fireRadius it stops,
 * drops the shield and fires one bullet at the player every coolDownTime seconds. It sets no
 * destination during its first 2.5 seconds, and between 1.5 and 2.5 seconds it is held upright
 * with its agent off.
 */
using UnityEngine;
using UnityEngine.AI;

public class Level3EnemyController : EnemyController
{
    public GameObject player;
    public GameObject sheild;
    public GameObject bullet;
    public GameObject bulletParent;
    private NavMeshAgent agent;
    private Animator animator;
    public float sp = 1f;
    public float fireRadius = 20f;
    public float coolDownTime = 2f;
    public float moveSpeed = 15f;
    public float bulletSpeed = 30f;
    public float bulletDamage = 1;

    private bool shieldUp = true;
    private float cooldown;
    private float time;

    protected override void TakeDamage(float amount)
    {
        // While the shield is up, hits drain sp first and break the shield once sp + hp - amount
        // is no more than hp; with sp 1 and hp 1, a 1 hit leaves hp 1 and sp 0. With the shield
        // down, including whenever the player is in fire range, hits go straight to hp.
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
        hp = 1;
        level = 3;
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
                // The cooldown only counts down while the player stays in range, so leaving range
                // pauses it.
                cooldown -= Time.fixedDeltaTime;
            }
        }
        else
        {
            if (!agent.enabled)
            {
                agent.enabled = true;
            }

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
        // The bullet starts three units ahead along the aim and flies at bulletSpeed toward where
        // the player was at the moment of firing.
        var angle = Quaternion.LookRotation(player.transform.position - transform.position);
        var newBullet = Instantiate(bullet, transform.position + angle * Vector3.forward * 3, angle,
            bulletParent.transform);
        newBullet.GetComponent<Rigidbody>().velocity = Vector3.Normalize(player.transform.position - transform.position) *
                                                       bulletSpeed;
        newBullet.GetComponent<EnemyBulletController>().damage = bulletDamage;
    }
}
