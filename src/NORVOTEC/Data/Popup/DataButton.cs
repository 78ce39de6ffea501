/*
 * Serializable button description with a template, the labelLoc, event and button name strings,
 * plus stage and level numbers; Setup and Dispose do nothing.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using DG.Tweening;
using TMPro;

using NORVOTEC.UIActors.Popups;

namespace NORVOTEC.Data.Popup
{
    [Serializable]
    public class DataButton : IData
    {
        public Transform template;
        public string labelLoc;
        public string eventName;
        public string buttonName;

        /// <summary>
        /// Not serialized, so the label component is never restored from saved data and has to be
        /// assigned at runtime.
        /// </summary>
        [NonSerialized]
        public TextMeshProUGUI label;

        public Int32 stage;
        public Int32 level;

        public void Setup(NORVOTEC.Actor actor)
        { }

        public void Dispose()
        { }
    }
}
