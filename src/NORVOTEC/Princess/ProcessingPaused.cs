/*
 * Shows an overlay while the game is paused. The constructor looks the overlay up and hides it at
 * once. A StateStart signal named "Paused" refreshes its label from localization and shows it, and
 * a StateStop with the same name hides it. Other tags and names are ignored.
 */
namespace NORVOTEC.Princess
{
    using NORVOTEC.Signals;
    using TMPro;
    using UnityEngine;

    public class ProcessingPaused : ProcessingBase, IReceive<SignalUIChange>
    {
        private Transform _uiPopupsLayer;

        private TextMeshProUGUI _content;

        public ProcessingPaused()
        {
            UnityEngine.Debug.Log("ProcessingPaused :ProcessingPaused");
            this.SetupUI();
        }

        private void SetupUI()
        {
            this._uiPopupsLayer = ProcessingScene.Default.Get("[UI]/MasterCanvas/ResizebleCanvas/UIE - Paused/");
            this._uiPopupsLayer.gameObject.SetActive(false);
            this._content = ProcessingScene.Default.Get("[UI]/MasterCanvas/ResizebleCanvas/UIE - Paused/WaitPopup/Content/label").GetComponent<TextMeshProUGUI>();
        }

        public void HandleSignal(SignalUIChange arg)
        {
            switch (arg.tag)
            {
                case Tag.StateStart:
                    if (arg.Name == "Paused")
                    {
                        UnityEngine.Debug.Log("Paused ON");
                        // The label is set on every showing, so it follows the language current at
                        // that moment.
                        UpdateLocalization();
                        _uiPopupsLayer.gameObject.SetActive(true);
                    }
                    break;
                case Tag.StateStop:
                    if (arg.Name == "Paused")
                    {
                        UnityEngine.Debug.Log("Paused OFF");
                        _uiPopupsLayer.gameObject.SetActive(false);
                    }
                    break;
            }
        }

        public void UpdateLocalization()
        {
            _content.text = ProcessingLocalization.Default.GetLocalStringByName("big_paused");
        }
    }
}
