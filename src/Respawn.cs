/*
 * Each frame counts players whose Infection value is at least 1. When fewer than two remain, it
 * starts a coroutine that sets the assigned Infection back to 100 after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Mirror;

public class Respawn : MonoBehaviour
{
    public Infection infection;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("Player");

        List<GameObject> aliveObjects = new List<GameObject>();

        foreach (GameObject player in gameObjects)
        {
            if (player.GetComponent<Infection>().Infected >= 1)
                aliveObjects.Add(player);
        }
        // A new coroutine starts on every frame this condition holds, so several can be waiting at
        // once.
        if (aliveObjects.Count < 2)
        {
            StartCoroutine(dieTimerBeforeRespawn());
        }
    }
    IEnumerator dieTimerBeforeRespawn()
    {
        yield return new WaitForSeconds(1);
        infection.Infected = 100f;
    }
}
