/*
 * A melee enemy that chases the player with its NavMeshAgent. Within damageRadius it deals damage
 * once, turns the agent off and is knocked back by an explosion force centred below the player. It
 * chases again only when its rigidbody has fully stopped, the player is beyond continueRadius and
 * the cooldown coroutine has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Level1EnemyController : EnemyController
{
    public GameObject player;
    private Rigidbody rb;
    private NavMeshAgent agent;
    private Animator animator;
    public float damageRadius = 1.5f;
    public float continueRadius = 3.0f;
    public float damage = 1.0f;
    private bool coolingDown;
    public float fallBackForce = 50.0f;
    public float coolDownTime = 1.0f;
    public float moveSpeed = 3.5f;


    protected override void TakeDamage(float amount)
    {
        hp -= amount;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Start overwrites any inspector hp and level with 1, so one point of damage kills it and
        // a kill scores 1.
        hp = 1;
        level = 1;
        rb = GetComponent<Rigidbody>();
        agent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        agent.speed = moveSpeed;
    }

    // FixedUpdate is called once per physics step
    void FixedUpdate()
    {
        if (hp <= 0)
        {
            // The Die trigger is set on every step while hp is at or below zero; the hp > 0 check
            // below keeps a dying enemy from attacking.
            animator.SetTrigger("Die");
        }

        var diff = player.transform.position - transform.position;
        var dist = diff.magnitude;
        if (dist < damageRadius && agent.enabled && hp > 0)
        {
            agent.enabled = false;
            rb.AddExplosionForce(fallBackForce, player.transform.position + Vector3.down * 2.5f, 10);
            StartCoroutine(CoolDown());
            player.GetComponent<PlayerControl>().TakeDamage(damage);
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
