/*
 * Level-select button actor. UpdateData stores the stage and level the button stands for, plus the
 * signal names, and a tap sends a LevelSelect signal followed by a StateChange UI signal built
 * from that data.
 */
using NORVOTEC.Data.Popup;
using NORVOTEC.Signals;
using TMPro;
using UnityEngine.Events;
using UnityEngine.UI;

namespace NORVOTEC.UIActors.Tools
{
    public class UIActorButtonLevel : Actor
    {
        public DataButton dataButton;
        
        private Button _btn;

        protected override void Setup()
        {
            Add(this.dataButton, StorageType.Global);
            
            // Expects a Button on the same GameObject; Setup must have run before taps are
            // handled.
            _btn = transform.GetComponent<Button>();
            _btn.onClick.AddListener(OnTap);
        }

        public void UpdateData(int stage, int level, string buttonName, string eventName)
        {
            dataButton.stage = stage;
            dataButton.level = level;
            dataButton.buttonName = buttonName;
            dataButton.eventName = eventName;

            // The label counts from one while the level is stored from zero, so level 0 shows "1".
            dataButton.label.text = (level + 1).ToString();
        }

        private void OnTap()
        {
            ProcessingSignals.Send(new SignalLevelSelect()
            {
                tag = Tag.TapStart,
                Name = dataButton.buttonName,
                Stage = dataButton.stage,
                Level = dataButton.level,
            });
            
            ProcessingSignals.Send(new SignalUIChange()
            {
                tag = Tag.StateChange,
                Name = dataButton.eventName,
            });
        }
        
    }
}
