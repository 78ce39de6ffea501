using UnityEngine;

namespace NORVOTEC.Princess
{
    /// <summary>
    /// A more-games tile: opens its game's link.
    /// </summary>
    public class ButtonGameLink : MonoBehaviour
    {
        public string Link;

        public void OpenLink()
        {
            Application.OpenURL(Link);
        }
    }
}
