// Stand-in for the TextMeshPro package (TMPro): text components that hold their text and style.
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        Left,
        Center
    }

    public class TMP_Text : MonoBehaviour
    {
        public string text { get; set; }
        public float fontSize { get; set; }
        public Color color { get; set; } = Color.white;
        public TextAlignmentOptions alignment { get; set; }

        public void SetText(string sourceText) => text = sourceText;
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
