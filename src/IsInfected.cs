/*
 * Holds one public infected flag; Start and Update do nothing.
 */
using UnityEngine;

public class IsInfected : MonoBehaviour
{
    public bool isInfected;
    void Start()
    {
        
        }

    void Update()
    {
    }
}
