// Stand-in for TMPro.TextMeshProUGUI and TMPro.FontStyles (TextMesh Pro): a UI label keeping its text, color and style.
using System;

namespace TMPro
{
    [Flags]
    public enum FontStyles
    {
        Bold = 1,
        Strikethrough = 2
    }

    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text = "";
        public UnityEngine.Color color = new UnityEngine.Color(1f, 1f, 1f, 1f);
        public FontStyles fontStyle;
    }
}
