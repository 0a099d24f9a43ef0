/*
 * Lets the local player lower another player's Infection value by 5 for each E press that hits
 * within 3 units along the camera ray. The client only finds the target, and the server makes the
 * change, which reaches clients through the Infected SyncVar.
 */
using UnityEngine;
using Mirror;

public class Infect : NetworkBehaviour
{
    public Transform myCamera;
    public Infection mySelf;
    public GameObject hitObject;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!isLocalPlayer)
            return;
        if (isLocalPlayer)
        {
            if (Input.GetKeyDown(KeyCode.E))
            {
                Ray centerOfView = new Ray(myCamera.position, myCamera.forward);
                if (Physics.Raycast(centerOfView, out RaycastHit hit, 3f))
                {
                    hitObject = hit.collider.gameObject;
                    // A NetworkIdentity is required because Mirror passes a GameObject through a
                    // Command by its network identity.
                    if (hitObject.tag == "Player" && hitObject.GetComponent<NetworkIdentity>() != null)
                    {
                        if (hitObject.GetComponent<Infection>() != null)
                        {
                            CmdTellObject(hitObject);
                        }
                        else
                        {
                            Debug.Log("Component doesn't exist");
                        }
                    }
                }
            }
        }
    }
    [Command]
    void CmdTellObject(GameObject hitObject)
    {
        ObjectInformed(hitObject);
    }
    [Server]
    void ObjectInformed(GameObject hitObject)
    {
        Infection infection = hitObject.GetComponent<Infection>();
        if (infection != null)
        {
            // From the starting 100, twenty hits reach 0, which counts as dead because it is below
            // 1.
            infection.Infected -= 5;
        }
        else
        {
            Debug.LogError("Infection component is null");
        }
    }
}
