using NORVOTEC.Signals;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace NORVOTEC.Princess
{
    /// <summary>
    /// A player button of the change-player popup: selects its save slot, or asks for a new
    /// profile when IsNew; its delete button asks to delete the slot.
    /// </summary>
    public class ButtonPlayerSelect : MonoBehaviour
    {
        public int slotIDX;
        public TextMeshProUGUI labelName;
        public GameObject select;
        public Button delete;
        public bool isSelected;
        public bool IsNew;

        private void Awake()
        {
            GetComponent<Button>().onClick.AddListener(() => ProcessingSignals.Send(
                new SignalUIChange(SignalUIChange.Tag.SetPlayer, IsNew ? "PlayerNew" : "PlayerSelect", slotIDX)));
            delete.onClick.AddListener(() => ProcessingSignals.Send(new SignalUIChange(SignalUIChange.Tag.SetPlayer, "PlayerDelete", slotIDX)));
        }

        public void UpdateView()
        {
            select.SetActive(isSelected);
            delete.gameObject.SetActive(!IsNew);
        }
    }
}
