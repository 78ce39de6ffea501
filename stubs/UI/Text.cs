// Stand-in for UnityEngine.UI.Text (Unity UI): a label keeping its text.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }
}
