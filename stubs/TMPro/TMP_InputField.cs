// Stand-in for TMPro.TMP_InputField (TextMesh Pro): an input box holding the typed text.
namespace TMPro
{
    public class TMP_InputField : UnityEngine.MonoBehaviour
    {
        public string text = "";
    }
}
