/*
 * For the local player only, shows the screen name of whichever player the camera's centre ray
 * hits, and clears the label on any other hit or on a miss.
 */
using UnityEngine;
using TMPro;
using Mirror;

public class GetPlayerName : NetworkBehaviour
{
    public Transform myCamera;
    public GameObject playerName;
    // Start is called before the first frame update
    void Start()
    {
        if (isLocalPlayer)
        {
            // Only the owner binds to the shared scene label tagged "pns"; remote copies
            // deactivate the object assigned in their own field.
            playerName = GameObject.FindGameObjectWithTag("pns");
        }
        else
        {
            playerName.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!isLocalPlayer)
            return;
        Ray centerOfView = new Ray(myCamera.position, myCamera.forward);
        if (Physics.Raycast(centerOfView, out RaycastHit hit, 1000000f))
        {
            GameObject hitObject = hit.collider.gameObject;
            if (hitObject.tag == "Player")
            {
                // Every Player-tagged collider hit here is expected to carry ScreenName.
                playerName.GetComponent<TMP_Text>().text = ("Player: " + hitObject.GetComponent<ScreenName>().Name);
            }
            else
            {
                playerName.GetComponent<TMP_Text>().text = ("");
            }
        }
        else
        {
            playerName.GetComponent<TMP_Text>().text = ("");
        }
    }
}
