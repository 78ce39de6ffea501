/*
 * Builds the list of locations in a tools UI. AddLocation looks up a stage in DataGameLocations,
 * instantiates a panel titled with that location's name, and fills it with one level button per
 * board preference through the panel's UIActorPanelLocationsLevels. Setup registers the data and
 * clears the container, and Clear empties it again.
 */
using TMPro;
using UnityEngine;

namespace NORVOTEC.UIActors.Tools
{
    using Data.Popup;
    using global::NORVOTEC.Solitaire.Data;

    public class UIActorPanelLocationsView : Actor
    {
        public DataViewLocationsUI dataViewLocationsUI;
        private bool _isInit;
        
        protected override void Setup()
        {
            Debug.Log("UIActorPanelLocationsLevels :" + "Setup");
            
            this.Add(this.dataViewLocationsUI, StorageType.Global);
            
            ClearChilds(dataViewLocationsUI.content);
            
            _isInit = true;
        }

        public void AddLocation(int stage)
        {
            var dataLocations = Toolbox.Get<DataGameLocations>();
            int count = dataLocations.dataLocations.Count;
            // Out-of-range stages, negative ones included, are ignored and create no panel.
            if (stage < 0 || stage >= count) return;
            
            string name = dataLocations.dataLocations[stage].location.Name;
            
            var ist = GameObject.Instantiate(dataViewLocationsUI.prefab_panels, dataViewLocationsUI.content); 
            // The panel prefab needs a child named "label" that has a TextMeshProUGUI component.
            var titel = ist.Find("label").GetComponent<TextMeshProUGUI>();
            titel.text = name;
            ist.gameObject.SetActive(true);

            // The panel prefab must carry UIActorPanelLocationsLevels to receive the level
            // buttons.
            UIActorPanelLocationsLevels actorsLevels = ist.GetComponent<UIActorPanelLocationsLevels>();

            // Adds one button per board preference, so 3 entries give levels 0, 1 and 2.
            int c = dataLocations.dataLocations[stage].location.boards_preferences.Count;    
            for (int i = 0; i < c; i++)
            {
                actorsLevels.AddLevel(stage, i);
            }
        }

        public void Clear()
        {
            ClearChilds(dataViewLocationsUI.content);
        }
        
        private void ClearChilds(Transform target)
        {
            foreach (Transform child in target)
            {
                GameObject.Destroy(child.gameObject);
            }
        }
    }
}
