using UnityEngine;
using Mirror;


public class Spray : NetworkBehaviour
{
    public GameObject spray;
    public Transform camera;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(isLocalPlayer == true)
        {
            if (Input.GetKeyDown(KeyCode.T))
            {
                Tag();
            }
  
        }
        
    }

    [Command]
    void Tag()
    {


        //Spawns allows people to see this change
        GameObject s = Instantiate(spray, camera.position, camera.rotation);
        NetworkServer.Spawn(s, null);

        
    }
}
