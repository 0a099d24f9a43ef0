/*
 * Lets the local player orbit a camera around a target by dragging with the left mouse button,
 * keeping the camera distanceToTarget units back; remote copies ignore input.
 */
using UnityEngine;
using Mirror;

public class CameraMovement : NetworkBehaviour
{
    [SerializeField]
    private float distanceToTarget = 10;

    [SerializeField]
    private Camera cam;

    [SerializeField]
    private Transform target;

    private Vector3 previousPosition;

    void Start()
    {
        if (isLocalPlayer)
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!isLocalPlayer)
            return;
        if (isLocalPlayer)
        {
            if (Input.GetMouseButtonDown(0))
            {
                previousPosition = cam.ScreenToViewportPoint(Input.mousePosition);
            }
            else if (Input.GetMouseButton(0))
            {
                Vector3 newPosition = cam.ScreenToViewportPoint(Input.mousePosition);
                Vector3 direction = previousPosition - newPosition;

                // Viewport coordinates run 0 to 1, so a full-screen drag maps to 180 degrees;
                // dragging right from x 0.5 to 0.6 gives direction.x -0.1 and an 18 degree yaw.
                float rotationAroundYAxis = -direction.x * 180; // camera moves horizontally
                float rotationAroundXAxis = direction.y * 180; // camera moves vertically

                cam.transform.position = target.position;

                cam.transform.Rotate(new Vector3(1, 0, 0), rotationAroundXAxis);
                cam.transform.Rotate(new Vector3(0, 1, 0), rotationAroundYAxis, Space.World);

                // This runs after both rotations so that the pull-back follows the new facing and
                // places the camera behind the target.
                cam.transform.Translate(new Vector3(0, 0, -distanceToTarget));

                previousPosition = newPosition;
            }
        }

    }
}
