/*
 * Serializable references to a panels prefab and a content transform; Setup and Dispose each only
 * write a log line naming the class and step.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;


namespace NORVOTEC.Data.Popup
{
    [System.Serializable]
    public class DataViewLocationsUI : IData
    {
        public Transform prefab_panels;
        public Transform content;

        public void Setup(NORVOTEC.Actor actor)
        {
            Debug.Log("DataViewLocationsUI :Setup");
        }

        public void Dispose()
        {
            Debug.Log("DataViewLocationsUI :Dispose");
        }
    }
}
