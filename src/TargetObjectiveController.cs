/*
 * Reports whether an object tagged Target is inside this zone; LevelController polls this to end a
 * protect level, and ground is the point the target walks to.
 */
using UnityEngine;

public class TargetObjectiveController : MonoBehaviour
{
    private bool targetIsColliding;
    public Transform ground;

    public bool TargetIsTouching()
    {
        return targetIsColliding;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Target") targetIsColliding = true;
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Target") targetIsColliding = false;
    }
}
