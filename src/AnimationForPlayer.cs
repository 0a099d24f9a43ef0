/*
 * Picks which renderers each copy of a player shows and, for the local player only, which
 * animation clip plays. Start splits first-person view models from the third-person body by
 * isLocalPlayer. Update picks a clip each frame from the Infection value and held keys.
 */
using UnityEngine;
using Mirror;

public class AnimationForPlayer : NetworkBehaviour
{
    public SkinnedMeshRenderer guy;
    public GameObject guyXtra;
    public MeshRenderer[] viewmodels;
    public MeshRenderer[] worldmodels;
    public Animator guysAnimator;
    // Start is called before the first frame update
    void Start()
    {
        // The owner sees only the first-person models, while every other client's copy shows the
        // body and the world models instead.
        if (isLocalPlayer)
        {
            guy.enabled = false;
            foreach (MeshRenderer viewModel in viewmodels)
                viewModel.enabled = true;
            foreach (MeshRenderer worldModel in worldmodels)
                worldModel.enabled = false;
        }
        else
        {
            foreach (MeshRenderer viewModel in viewmodels)
                viewModel.enabled = false;
            guy.enabled = true;
            foreach (MeshRenderer worldModel in worldmodels)
                worldModel.enabled = true;
        }
    }
    public Infection infection;
    // Update is called once per frame
    void Update()
    {
        if (!isLocalPlayer)
            return;
        if (isLocalPlayer)
        {
            // Checks run in priority order, so a value below 1 plays death even while movement
            // keys are held.
            if (infection.Infected < 1)
                guysAnimator.Play("death");
            else if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.D))
                guysAnimator.Play("walking");
            else if (Input.GetKey(KeyCode.H))
                guysAnimator.Play("death");

            else
                guysAnimator.Play("idle");
        }
    }
}
