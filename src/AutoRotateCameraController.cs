/*
 * Turns its object about the vertical axis at five degrees per second, whatever the frame rate.
 */
using UnityEngine;

public class AutoRotateCameraController : MonoBehaviour
{
    void Update()
    {
        gameObject.transform.Rotate(0f, 5f * Time.deltaTime, 0f);
    }
}
