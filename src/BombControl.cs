/*
 * On its first collision the bomb spawns either the vortex or the explosion particle effect at its
 * own position and rotation, chosen by isVortex, and then destroys itself.
 */
using UnityEngine;

public class BombControl : MonoBehaviour
{
    public ParticleSystem explosion;
    public ParticleSystem vortex;
    public bool isVortex;
    public const float maxThrowDist = 25;
    public const float minThrowDist = 7;  
 
    private void OnCollisionEnter(Collision other)
    {
        if (isVortex)
        {
            Instantiate(vortex, transform.position, transform.rotation);
            
        }
        else
        {
            Instantiate(explosion, transform.position, transform.rotation);
        }
        Destroy(gameObject);
    }
}
