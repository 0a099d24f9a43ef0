using UnityEngine;
using Mirror;

public class AudioManager : MonoBehaviour
{
    public AudioListener a;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        if (players.Length < 1)
            a.enabled = true;
        else
            a.enabled = false;
    }
}
