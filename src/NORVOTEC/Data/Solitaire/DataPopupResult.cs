/*
 * Serializable references for a result popup: hand, perfect and stars titles, a list of result
 * rows, mark and star prefabs, and title and value text pairs for score, multiplier, bonus,
 * result, chapter score and a pickable item value. Setup and Dispose do nothing.
 */
using UnityEngine.UI.Extensions;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;

using NORVOTEC;
using NORVOTEC.Global.States;
using NORVOTEC.UIActors.Popups;
using TMPro;
using System.Collections.Generic;
using System;

namespace NORVOTEC.Data.Solitaire
{
    [Serializable]
    public struct ResultRow
    {
        public TextMeshProUGUI title;

        public GameObject perfect;
        public GameObject stars;
    }

    [Serializable]
    public class DataPopupResult : IData
    {

        [Space]
        public TextMeshProUGUI titleHand;
        public TextMeshProUGUI titlePerfect;
        public TextMeshProUGUI titleStars;

        /// <summary>
        /// [Space] only inserts gaps in the Unity inspector and has no effect at runtime.
        /// </summary>
        [Space]
        public List<ResultRow> resultRow;

        /// <summary>
        /// Two mark prefabs, V and X, followed by three separate star prefabs numbered one to
        /// three.
        /// </summary>
        [Space]
        public GameObject prefabMarkV;
        [Space]
        public GameObject prefabMarkX;

        [Space]
        public GameObject prefabStar1;
        [Space]
        public GameObject prefabStar2;
        [Space]
        public GameObject prefabStar3;

        [Space]
        public TextMeshProUGUI titleScore;
        public TextMeshProUGUI valueScore;

        [Space]
        public TextMeshProUGUI titleMultiplier;
        public TextMeshProUGUI valueMultiplier;

        [Space]
        public TextMeshProUGUI titleBonus;
        public TextMeshProUGUI valueBonus;

        [Space]
        public TextMeshProUGUI titleScoreResult;
        /// <summary>
        /// valueScoreScore is the value text paired with titleScoreResult.
        /// </summary>
        public TextMeshProUGUI valueScoreScore;

        [Space]
        public TextMeshProUGUI titleScoreChapter;
        public TextMeshProUGUI valueScoreChapter;

        [Space]
        public TextMeshProUGUI valuePickableItem;

        public void Setup(NORVOTEC.Actor actor)
        { }

        public void Dispose()
        { }
    }
}
