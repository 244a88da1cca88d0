// Stand-in for TextMeshPro: a component that holds its text.
namespace TMPro
{
    public class TextMeshPro : UnityEngine.MonoBehaviour
    {
        public string text { get; set; } = string.Empty;
    }
}
