/*
 * Base for bosses: each physics step it maps the remaining hp onto three stage handlers a subclass
 * supplies, and sets the Death trigger once hp is at or below zero. A boss that falls below y = -5
 * is put back at the point recorded in Start. ScoreRemove awards 25 points, calls Die, and spawns
 * a map teleporter above the boss, wired to the player and the player's scene transition.
 */
using UnityEngine;
using UnityEngine.AI;

public abstract class BossController : MonoBehaviour
{
    public GameObject player;
    public GameObject mapTeleporter;
    public float stage1Hp;
    public float stage2Hp;
    public float stage3Hp;
    protected float hp;
    protected NavMeshAgent agent;
    protected PlayerControl playerController;
    protected Animator animator;
    private Vector3 initialPosition;

    /// <summary>
    /// Records the start point that a fall returns to; a subclass's Start calls this one first.
    /// </summary>
    protected virtual void Start()
    {
        initialPosition = transform.position;
    }

    void FixedUpdate()
    {
        // Stages are checked from the top: with pools of 10, 10 and 10 and a starting hp of 30, hp
        // 25 runs Stage1, hp 15 Stage2, and hp 5 Stage3.
        if (hp > stage2Hp + stage3Hp)
        {
            Stage1();
        }
        else if (hp > stage3Hp)
        {
            Stage2();
        }
        else if (hp > 0)
        {
            Stage3();
        }
        else
        {
            // The trigger is set again on every step while hp is at or below zero; nothing in this
            // method removes the boss.
            animator.SetTrigger("Death");
        }

        if (transform.position.y < -5)
        {
            transform.position = initialPosition;
            Debug.Log("respawn");
        }
    }

    protected abstract void Stage1();

    protected abstract void Stage2();

    protected abstract void Stage3();

    public void ScoreRemove()
    {
        Score.AddScore(25);
        Die();
        var teleporter = Instantiate(mapTeleporter, transform.position + new Vector3(0, 2.7f, 0),
            new Quaternion(0, 0, 0, 0));
        var mapTeleporterController = teleporter.GetComponentInChildren<MapTeleporterController>();
        mapTeleporterController.player = player;
        mapTeleporterController.sceneTransition = player.GetComponent<PlayerControl>().sceneTransition;
    }

    public void NoScoreRemove()
    {
        Die();
    }

    protected abstract void Die();
}
