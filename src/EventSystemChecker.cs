/*
 * Makes sure the scene has an EventSystem on Awake, creating one with a force-active standalone
 * input module when none is found.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class EventSystemChecker : MonoBehaviour
{
    private void Awake()
    {
        if (!FindObjectOfType<EventSystem>())
        {
            var eventSystem = new GameObject("EventSystem");
            eventSystem.AddComponent<EventSystem>();
            var standaloneInputModule = eventSystem.AddComponent<StandaloneInputModule>();

            standaloneInputModule.forceModuleActive = true;
        }
    }
}
