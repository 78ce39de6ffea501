// Stand-in for UnityEngine.UI.Image (Unity UI): keeps the sprite and display settings it is given.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        public bool preserveAspect;
    }
}
