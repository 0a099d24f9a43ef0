// Stand-in for TextMeshPro: a text component.
namespace TMPro;

public class TMP_Text : UnityEngine.MonoBehaviour
{
    public string text = "";
}
