using UnityEngine;
using TMPro;
using Mirror;

public class Leaderboard : MonoBehaviour
{
    public GameObject[] gameObjects;
    public int pa = 255;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        gameObjects = GameObject.FindGameObjectsWithTag("Player");
        if (gameObjects.Length != pa)
        {
            GetComponent<TMP_Text>().text = "";
            foreach (var player in gameObjects)
            {
                GetComponent<TMP_Text>().text += "\n" + player.GetComponent<ScreenName>().Name; 
            }
        }
    }
}
