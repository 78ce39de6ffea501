/*
 * Pairs a TextMeshPro label with a locString value set on the component.
 */
using UnityEngine;
using TMPro;

namespace NORVOTEC.Princess.Data
{
    public class DataHackResultAnim : MonoBehaviour
    {
        public TextMeshProUGUI label;
        public string locString;
    }
}
