// Stand-in for Unitycoding.UIWidgets.Tooltip (Unitycoding UI Widgets): a tooltip panel; Close hides it.
using UnityEngine;

namespace Unitycoding.UIWidgets
{
    public class Tooltip : MonoBehaviour
    {
        public void Close() => gameObject.SetActive(false);
    }
}
