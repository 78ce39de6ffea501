/*
 * Fills a panel with level buttons for a single stage. Setup registers the data and clears any
 * existing children. Each AddLevel instantiates the button prefab under the content container and
 * configures it with the stage, the zero-based level, a name such as levelSelect_2_0 and the
 * shared event name levelSelect.
 */
using TMPro;
using UnityEngine;

namespace NORVOTEC.UIActors.Tools
{
    using Data.Tools;
    using Data.Popup;
    using global::NORVOTEC.Solitaire.Data;
    
    public class UIActorPanelLocationsLevels : Actor
    {
        public DataToolsUI dataToolsUI;

        protected override void Setup()
        {
            this.Add(this.dataToolsUI, StorageType.Global);
            
            ClearChilds(dataToolsUI.content);
        }

        public void AddLevel(int stage, int level)
        {
            var ist = GameObject.Instantiate(dataToolsUI.prefab_btns, dataToolsUI.content); 
            // The button prefab must carry a UIActorButtonLevel component.
            var actorsLevelBtn = ist.GetComponent<UIActorButtonLevel>();
            
            actorsLevelBtn.UpdateData(
                stage,
                level, 
                $"levelSelect_{stage}_{level}",
                "levelSelect");
        }
        
        /// <summary>
        /// Accepts the localization call but does nothing with it.
        /// </summary>
        public void UpdateLocalization(string locTitle, string locContent) { }
        
        private void ClearChilds(Transform target)
        {
            foreach (Transform child in target)
            {
                // Destroy takes effect at the end of the frame, so removing children while
                // iterating the transform does not disturb the loop.
                GameObject.Destroy(child.gameObject);
            }
        }
    }
}
