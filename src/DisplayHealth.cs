/*
 * Writes the Infection value as health text into a HUD object; the local player takes the scene
 * object tagged "myhp", while remote copies deactivate their own assigned one.
 */
using UnityEngine;
using Mirror;
using TMPro;

public class DisplayHealth : NetworkBehaviour
{
    public GameObject playerName;
    void Start()
    {
        if (isLocalPlayer)
        {
            playerName = GameObject.FindGameObjectWithTag("myhp");
        }
        else
        {
            playerName.SetActive(false);
        }
    }
    public bool showHealthTag = false;
    void Update()
    {
        playerName.GetComponent<TMP_Text>().text = "<size=16>  HEALTH </size><font=\"halflife2 SDF\">" + GetComponent<Infection>().Infected.ToString();
    }
}
