/*
 * Serializable save slot: name, stage, level, story line, game-over flag, booster list, a
 * two-dimensional wild card grid and its maximum count.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using TMPro;

using NORVOTEC;
using NORVOTEC.UIActors;

namespace NORVOTEC.Data.Solitaire
{
    [Serializable]
    public class DataSaveSlot
    {
        public string Name;
        public int Stage;
        public int Level;
        public int StoryLine;
        public bool isGameOver;

        /// <summary>
        /// Initialized inline, so a new slot starts with an empty booster list while WildCards
        /// stays null.
        /// </summary>
        public List<DataGameBooster> GameBoosters = new List<DataGameBooster>();
        public int[,] WildCards;
        public int WildCard_MaxCount;
    }
}
