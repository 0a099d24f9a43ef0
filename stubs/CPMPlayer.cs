// Stand-in for the player movement controller: the fields that Infection sets.
public class CPMPlayer : UnityEngine.MonoBehaviour
{
    public float moveSpeed, jumpSpeed, xMouseSensitivity, yMouseSensitivity;
}
