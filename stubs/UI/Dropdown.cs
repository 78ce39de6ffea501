// Stand-in for UnityEngine.UI.Dropdown (Unity UI): the scripts only hold a reference to one.
namespace UnityEngine.UI
{
    public class Dropdown : MonoBehaviour { }
}
