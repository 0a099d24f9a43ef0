using UnityEngine;
using Mirror;

public class Fullscreen : NetworkBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(isLocalPlayer)
        {
            if(Input.GetKeyDown(KeyCode.F11))
            {
                if(Screen.fullScreen == true)
                {
                    Screen.fullScreen = false;
                }
                else
                {
                    Screen.fullScreen = true;
                }
            }
        }
    }
}
