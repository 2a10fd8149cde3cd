/*
 * A shielded melee enemy with the same chase, hit, knockback and resume cycle as the level 1
 * enemy, over wider radii. It moves at slowSpeed while its shield is up, and once the shield
 * breaks it switches to fastSpeed and hides the shield object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Level2EnemyController : EnemyController
{
    public GameObject player;
    public GameObject sheild;
    private Rigidbody rb;
    private NavMeshAgent agent;
    private Animator animator;
    public float sp = 1;
    public float damage = 1.5f;
    public float damageRadius = 4.0f;
    public float continueRadius = 6.0f;
    public float fallBackForce = 50.0f;
    public float coolDownTime = 1.0f;
    private bool coolingDown;
    public float slowSpeed = 3.5f;
    public float fastSpeed = 8f;

    private bool shieldUp = true;

    protected override void TakeDamage(float amount)
    {
        // sp + hp - amount is what is left of both pools, and the shield breaks once that is no
        // more than hp. With sp 1 and hp 1, a 0.5 hit gives 1.5 and only lowers sp to 0.5; a 1 hit
        // gives 1, which breaks the shield and leaves hp 1; a 2 hit gives 0, breaking the shield
        // and killing in one shot. After the break sp is 0, so later hits lower hp directly.
        var diff = sp + hp - amount;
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

    // Start is called before the first frame update
    void Start()
    {
        hp = 1;
        level = 2;
        rb = GetComponent<Rigidbody>();
        agent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
    }

    // FixedUpdate is called once per physics step
    void FixedUpdate()
    {
        if (hp <= 0)
        {
            animator.SetTrigger("Die");
        }

        var diff = player.transform.position - transform.position;
        var dist = diff.magnitude;
        if (dist < damageRadius && agent.enabled && hp > 0)
        {
            agent.enabled = false;
            // Unlike the level 1 enemy, the knockback centre is the player's own position.
            rb.AddExplosionForce(fallBackForce, player.transform.position, 10);
            StartCoroutine(CoolDown());
            player.GetComponent<PlayerControl>().TakeDamage(damage);
        }

        if (shieldUp)
        {
            agent.speed = slowSpeed;
        }
        else
        {
            agent.speed = fastSpeed;
            sheild.SetActive(false);
        }

        if (agent.enabled)
        {
            agent.destination = player.transform.position;
        }

        if (rb.velocity.magnitude == 0 && dist > continueRadius && !coolingDown)
        {
            agent.enabled = true;
        }
    }

    IEnumerator CoolDown()
    {
        coolingDown = true;
        yield return new WaitForSeconds(coolDownTime);
        coolingDown = false;
    }
}
