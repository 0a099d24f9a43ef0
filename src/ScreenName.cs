/*
 * Keeps a player's Name SyncVar in step with the local Username.Name: the owner sends it to the
 * server on start and then once a second, and the server's write reaches every client.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Mirror;

public class ScreenName : NetworkBehaviour
{
    [SyncVar(hook = nameof(OnNameChanged))]
    public string Name;
    // Start is called before the first frame update
    void Start()
    {
        if (isLocalPlayer)
        {
            CmdSetPlayerName(Username.Name);
            StartCoroutine(UpdatePlayerNameRoutine());
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    [Command]
    void CmdSetPlayerName(string newName)
    {
        Name = newName;
    }
    IEnumerator UpdatePlayerNameRoutine()
    {
        // Loops while the object lives and resends the name even when it has not changed.
        while (true)
        {
            yield return new WaitForSeconds(1f);
            CmdSetPlayerName(Username.Name);
        }
    }
    void OnNameChanged(string oldName, string newName)
    {

    }
}
