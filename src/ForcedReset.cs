using UnityEngine;
using UnityEngine.UI;

using UnityStandardAssets.CrossPlatformInput;

[RequireComponent (typeof(Image))]
public class ForcedReset :MonoBehaviour
{
	private void Update()
	{
		// if we have forced a reset ...
		if (CrossPlatformInputManager.GetButtonDown("ResetObject"))
		{
			// ... reload the scene
			UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetSceneAt(0).name);
		}
	}
}
