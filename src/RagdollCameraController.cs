using UnityEngine;
using Mirror;

public class RagdollCameraController : MonoBehaviour
{
    public Transform target; // The target object (your ragdoll) that the camera will orbit around.
    public float rotationSpeed = 5f; // Speed at which the camera rotates.

    void Update()
    {
        if (target != null)
        {
            // Get input for horizontal rotation (mouse movement).
            float horizontalInput = Input.GetAxis("Mouse X");

            // Rotate the camera around the target based on mouse input.
            transform.RotateAround(target.position, Vector3.up, horizontalInput * rotationSpeed * Time.deltaTime);
        }
    }
}
