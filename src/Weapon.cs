/*
 * Base class for networked weapons. Ironsight sets the camera's field of view, and Fire raycasts
 * from the camera. A hit on a Player-tagged object that has a NetworkIdentity and an Infection
 * component is sent to the server as a command. The server then lowers that object's Infected
 * value by healthToRemove. Subclasses set maxDistance and healthToRemove and call Fire and
 * Ironsight from input.
 */
using UnityEngine;
using Mirror;

public class Weapon : NetworkBehaviour
{
    public Transform myCamera;
    public GameObject hitObject;
    public float maxDistance;

    public float healthToRemove;

    public bool canZoom;

    public void Ironsight(float amount, bool zoomIn)
    {
        if (zoomIn)
        {
            myCamera.GetComponent<Camera>().fieldOfView = amount;
        }
        else
        {
            // When zooming out, amount is ignored: the view returns to 120 if the loaded browser
            // settings have bdQuake set, otherwise to 90.
            if (SaveAndLoadServerBrowser.LoadBrowser().bdQuake == true)
            {
                myCamera.GetComponent<Camera>().fieldOfView = 120;
            }
            else
            {
                myCamera.GetComponent<Camera>().fieldOfView = 90;
            }

        }
    }

    public void Fire()
    {
        RaycastHit hit;
            if(Physics.Raycast(new Ray(myCamera.position, myCamera.forward), out hit, maxDistance))
        {
            hitObject = hit.collider.gameObject;

            // Mirror can pass a GameObject as a command argument only when it has a
            // NetworkIdentity.
            if (hitObject.tag == "Player" && hitObject.GetComponent<NetworkIdentity>() != null)
            {
                //Send hit object to server
                if(hitObject.GetComponent<Infection>() != null)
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

    //Command client says a server
    [Command]
    private void CmdTellObject(GameObject hitObject)
    {
        ObjectInformed(hitObject);
    }

    //Server code runs only on the server, whose synced health reaches all clients
    [Server]
    private void ObjectInformed(GameObject hitObject)
    {
        //Here we can say to the hitObject the code that need to change
        Infection infection = hitObject.GetComponent<Infection>();
        if(infection != null)
        {
            infection.Infected = infection.Infected - healthToRemove;
        }
        else
        {
            Debug.LogError("Infection component is null");
            
        }
        
    }
}
