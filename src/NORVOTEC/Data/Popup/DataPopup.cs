/*
 * Serializable popup description pairing title and content text components with their locTitle and
 * locContent strings; Setup and Dispose do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;
using DG.Tweening;

using NORVOTEC.Data.Tools;
using NORVOTEC.UIActors.Popups;

namespace NORVOTEC.Data.Popup
{
    [Serializable]
    public class DataPopup : IData
    {
        public Transform template;

        public TextMeshProUGUI title;
        public string locTitle;
        public TextMeshProUGUI content;
        public string locContent;

        public void Setup(NORVOTEC.Actor actor)
        { }

        public void Dispose()
        { }
    }
}
