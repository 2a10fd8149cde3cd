/*
 * A suicide enemy that chases the player and removes itself once it is within boomRadius or out of
 * hp, spawning bombEffect where it stood. Only a removal through lost hp adds score and a kill.
 */
using UnityEngine;
using UnityEngine.AI;

public class Level4EnemyController : EnemyController
{
    public float moveSpeed;
    public float boomRadius;
    public GameObject bombEffect;
    public GameObject player;
    private NavMeshAgent agent;
    private float time;

    protected override void TakeDamage(float amount)
    {
        hp -= amount;
    }

    // Start is called before the first frame update
    void Start()
    {
        hp = 2;
        level = 4;
        agent = GetComponent<NavMeshAgent>();
        agent.speed = moveSpeed;
        time = 0f;
    }

    // FixedUpdate is called once per physics step
    void FixedUpdate()
    {
        time += Time.deltaTime;

        // The agent is re-enabled on every step, so the upright hold between 1.5 and 2.5 seconds
        // only turns it off until the next step.
        agent.enabled = true;
        agent.destination = player.transform.position;
        
        var diff = player.transform.position - transform.position;
        var dist = diff.magnitude;
        if (dist < boomRadius || hp <= 0)
        {
            Remove(hp <= 0);
        }

        if (time > 1.5f && time < 2.5f)
        {
            transform.rotation = Quaternion.Euler(0, 0, 0);
            agent.enabled = false;
        }
    }

    protected override void Remove(bool addScore)
    {
        base.Remove(addScore);
        Instantiate(bombEffect, transform.position, transform.rotation);
    }
}
