// Stand-in for UnityEngine.UI.Text (Unity UI): a label keeping its text and color.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = new Color(1f, 1f, 1f, 1f);
    }
}
