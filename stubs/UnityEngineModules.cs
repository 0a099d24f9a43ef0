// Stand-in for the Unity engine's UI, event system and scene modules.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public RectTransform rectTransform = new RectTransform();
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }

    public class StandaloneInputModule : MonoBehaviour
    {
        public bool forceModuleActive;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    // LoadScene empties the scene and runs the builder registered under its name, at the end of the frame.
    public static class SceneManager
    {
        public static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Scene current;
        static string pending;

        public static Scene GetSceneAt(int index) => current;

        public static void LoadScene(string sceneName) => pending = sceneName;

        public static void LoadPending()
        {
            if (pending != null)
            {
                current.name = pending;
                pending = null;
                GameObject.scene.Clear();
                Engine.routines.Clear();
                builders[current.name]();
            }
        }
    }
}
