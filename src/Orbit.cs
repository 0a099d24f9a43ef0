/*
 * Locks and hides the cursor, then turns this object by mouse motion, pitching about its own right
 * axis and yawing about world up; an axis value of 1 at speed 300 over a 0.01 s frame turns 3
 * degrees.
 */
using UnityEngine;
using Mirror;

public class Orbit : MonoBehaviour
{
    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    public float rotationSpeed = 300f;
    void Update()
    {
        if (Input.GetAxis("Mouse Y") !=0 || Input.GetAxis("Mouse X") !=0)
        {
            float pitchMovement = Input.GetAxis("Mouse Y") * rotationSpeed * Time.deltaTime;
            float yawMovement = Input.GetAxis("Mouse X") * rotationSpeed * Time.deltaTime;

            transform.Rotate(Vector3.right, pitchMovement);
            transform.Rotate(Vector3.up, yawMovement, Space.World);
        }
    }
}
