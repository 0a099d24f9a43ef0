using UnityEngine;
using Mirror;

public class QuakeMode : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

        SaveBrowserData data = SaveAndLoadServerBrowser.LoadBrowser();
        if (data.bdQuake == true)
        {
            GetComponent<Camera>().fieldOfView = 120;
        }
        else
        {
            GetComponent<Camera>().fieldOfView = 90;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
