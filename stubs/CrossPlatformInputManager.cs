// Stand-in for the Standard Assets' cross-platform input: hands to Input.
namespace UnityStandardAssets.CrossPlatformInput;

public static class CrossPlatformInputManager
{
    public static bool GetButtonDown(string name) => UnityEngine.Input.GetButtonDown(name);
}
