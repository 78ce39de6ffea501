/*
 * Serializable references for a tools panel: button prefab, content transform and title text;
 * Setup does nothing and Dispose writes one log line.
 */
using System;
using UnityEngine;
using UnityEngine.UI.Extensions;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

namespace NORVOTEC.Data.Tools
{
    [Serializable]
    public class DataToolsUI : IData
    {
        public Transform prefab_btns;
        public Transform content;
        public TextMeshProUGUI title;

        /// <summary>
        /// Kept out of serialization and reachable only from this assembly or derived types.
        /// </summary>
        [NonSerialized]
        protected internal Transform view;

        public void Setup(NORVOTEC.Actor actor)
        { }

        public void Dispose()
        {
            Debug.Log("DataToolsUI :Dispose");
        }
    }
}
