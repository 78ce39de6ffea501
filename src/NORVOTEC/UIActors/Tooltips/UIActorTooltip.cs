/*
 * Tooltip actor whose button tap shows the tooltip object, sets its text to the localized string
 * for the label and registers itself with ProcessingTooltips. Hide only deactivates the tooltip
 * object, and does nothing if none is assigned.
 */
using NORVOTEC.Data.Popup;
using NORVOTEC.Data.Tooltips;
using NORVOTEC.Signals;
using Processings;
using Processings.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace NORVOTEC.UIActors.Tooltips
{
    public class UIActorTooltip : Actor
    {
        public DataTooltip dataTooltip;

        protected override void Setup()
        {
            this.Add(this.dataTooltip, StorageType.Global);
            
            // Expects a Button on the same GameObject.
            transform.GetComponent<Button>().onClick.AddListener(Show);
        }
        public void Show()
        {
            dataTooltip.tooltip.gameObject.SetActive(true);
            dataTooltip.text.text = ProcessingLocalization.Default.GetLocalStringByName(dataTooltip.label);
            
            Toolbox.Get<ProcessingTooltips>().Add(this);
        }

        public void Hide()
        {
            if (dataTooltip.tooltip == null) return;
            dataTooltip.tooltip.gameObject.SetActive(false);
        }
        
    }
}
