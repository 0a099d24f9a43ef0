/*
 * Holds a player's synced Infected value, which other scripts treat as health, and applies its
 * effects on the owner's client. Below 1 it zeroes movement and look, hides the inventory, rolls
 * the camera 90 degrees and asks the server to spawn gibs. Otherwise it restores fixed movement
 * values.
 */
using UnityEngine;
using Mirror;

public class Infection : NetworkBehaviour
{
    [SyncVar(hook = nameof(OnInfectedChanged))]
    public float Infected = 100f;

    public bool WasntDead = true;
    public GameObject gibs;

    public GameObject mainCamera;
    public GameObject freelookCamera;

    public CPMPlayer player;

    public GameObject inventory;
    public MeshRenderer playermodel;
    public ScreenName name;
    // Start is called before the first frame update
    void Start()
    {
        // Only the server writes the SyncVar here, and clients receive it from there.
        if (isServer)
            Infected = 100f;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isLocalPlayer)
            return;
        if (isLocalPlayer)
        {

            if (Infected < 1)
            {
                player.jumpSpeed = 0;
                player.moveSpeed = 0;
                mainCamera.transform.rotation = Quaternion.Euler(new Vector3(0, mainCamera.transform.eulerAngles.y, 90));
                player.xMouseSensitivity = 0;
                player.yMouseSensitivity = 0;
                inventory.SetActive(false);
                // WasntDead limits the gib spawn to the first dead frame, and it is set back to
                // true once the value is 1 or more again.
                if (WasntDead)
                {
                    Gib();
                    WasntDead = false;
                }
            }
            else
            {
                player.jumpSpeed = 8f;
                player.moveSpeed = 7f;
                player.xMouseSensitivity = 100;
                player.yMouseSensitivity = 100;
                inventory.SetActive(true);
                WasntDead = true;
            }
        }
    }
    [Command]
    public void CmdSetBool(float infected)
    {
        Infected = infected;
    }
    [Command]
    void Gib() => NetworkServer.Spawn(Instantiate(gibs, transform.position, Quaternion.identity));

    void OnInfectedChanged(float oldInfected, float newInfected)
    {

    }
}
