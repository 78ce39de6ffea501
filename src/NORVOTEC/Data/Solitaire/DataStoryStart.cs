/*
 * Serializable holder for a list of PageContent entries; Setup and Dispose do nothing.
 */
using UnityEngine.UI.Extensions;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;
using TMPro;
using System;
using System.Collections.Generic;
using NORVOTEC.UIActors.Popups;

namespace NORVOTEC.Data.Solitaire
{
    [Serializable]
    public class DataStoryStart : IData
    {
        public List<PageContent> contents;       

        public void Setup(NORVOTEC.Actor actor)
        { }
        
        public void Dispose()
        { }
    }
}
