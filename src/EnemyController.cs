/*
 * Base for regular enemies: it routes bullet, explosion and bomb trigger hits into the subclass's
 * TakeDamage, and removes an enemy without score once it falls below y = -30. A removal with score
 * adds the enemy's level to the score and, when a LevelController is set, counts a kill before the
 * object is destroyed.
 */
using UnityEngine;
using UnityEngine.AI;

public abstract class EnemyController : MonoBehaviour
{
    public float hp;
    public int level;
    public LevelController controller;

    protected abstract void TakeDamage(float amount);

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Bullet"))
        {
            TakeDamage(other.GetComponent<BulletControl>().GetDamage());
            other.GetComponent<BulletControl>().Hit(false);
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

    public void PlayDeathNoise()
    {
        gameObject.GetComponent<AudioSource>().Play();
    }

    private void Update()
    {
        if (transform.position.y < -30)
        {
            Remove(false);
        }
    }

    protected virtual void Remove(bool addScore)
    {
        if (addScore)
        {
            Score.AddScore(level);
            if (controller != null)
            {
                controller.AddKill();
            }
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// ScoreRemove and NoScoreRemove are the parameterless ways into Remove, with and without the
    /// reward.
    /// </summary>
    protected virtual void ScoreRemove()
    {
        Remove(true);
    }

    protected virtual void NoScoreRemove()
    {
        Remove(false);
    }
}
