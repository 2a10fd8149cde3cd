/*
 * Pulls things into a vortex. Each transform that enters this object's trigger is added to a list.
 * In every physics step, each listed transform tagged Target is placed at the vortex's position.
 */
using System.Collections.Generic;
using UnityEngine;

public class VortexControl : MonoBehaviour
{
    private List<Transform> transforms;

    void Start()
    {
        transforms = new List<Transform>();
    }

    void FixedUpdate()
    {
        foreach (Transform t in transforms)
        {
            // Touching an entry whose object has been destroyed throws MissingReferenceException.
            // The catch skips that entry and moves on, and the entry stays in the list.
            try
            {
                if (t.CompareTag("Target"))
                {
                    t.position = transform.position;
                }
            }
            catch (MissingReferenceException) { }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        transforms.Add(other.gameObject.transform);
    }
}
