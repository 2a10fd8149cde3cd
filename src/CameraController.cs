/*
 * Keeps the camera at a rotatable offset from followMe, easing toward that point each physics step
 * and always facing it; Q and E turn the offset a quarter turn.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraController : MonoBehaviour
{
    public Transform followMe;
    public Vector3 orbitOffset;
    public Quaternion cameraRotation;

    private void Start()
    {
        cameraRotation = Quaternion.Euler(0, 0, 0);
    }

    private void FixedUpdate()
    {
        Vector3 newPos = followMe.position + cameraRotation * orbitOffset;

        // The factor fixedDeltaTime*5 closes a fixed share of the gap per step, for example 0.1 of
        // it at a 0.02 s step.
        transform.position = Vector3.Lerp(transform.position, newPos, Time.fixedDeltaTime * 5);
        transform.LookAt(followMe.position);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q)) cameraRotation *= Quaternion.Euler(0, -90, 0);
        else if (Input.GetKeyDown(KeyCode.E)) cameraRotation *= Quaternion.Euler(0, 90, 0);
    }
}
