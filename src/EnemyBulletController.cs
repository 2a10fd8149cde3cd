/*
 * An enemy projectile that destroys itself after ten seconds, or on touching anything other than
 * another enemy bullet; if that thing is tagged Player, it first deals its damage through
 * PlayerControl.
 */
using UnityEngine;

public class EnemyBulletController : MonoBehaviour
{
    public float damage;
    private float unloadTime;

    private void Start()
    {
        unloadTime = 10;
    }

    // Update is called once per frame
    private void Update()
    {
        unloadTime -= Time.deltaTime;
        if (unloadTime < 0)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerControl>().TakeDamage(damage);
        }

        if (other.GetComponent<EnemyBulletController>() == null)
        {
            Destroy(gameObject);
        }
    }
}
