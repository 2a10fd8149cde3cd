/*
 * A projectile that reads its speed, damage and behaviour from an assigned Shot: it gets one
 * forward push at start, expires after ten seconds, and is removed on hitting ground, obstacles or
 * targets, with explosive shots leaving an explosion.
 */
using UnityEngine;

public class BulletControl : MonoBehaviour
{
    public ParticleSystem explosion;
    public Shot shot;
    private float unloadTime;

    // Start is called before the first frame update
    void Start()
    {
        unloadTime = 10f;
        if (shot == null)
        {
            Destroy(gameObject);
            return;
        }
        gameObject.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * shot.GetSpeed());
    }

    // Update is called once per frame
    void Update()
    {
        unloadTime -= Time.deltaTime;
        if (unloadTime < 0) Destroy(gameObject);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Ground or Obstacle") || other.CompareTag("Target")) Hit(true);
    }

    public void Hit(bool destroyPower = false)
    {
        // Power shots survive any Hit call made with the default argument; only destroyPower,
        // which the ground and target trigger passes, removes them.
        if (shot.GetName() != "power" | destroyPower)
        {
            if (shot.GetName() == "explosive") Instantiate(explosion, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }


    public float GetDamage()
    {
        return shot.GetDamage();
    }
}
