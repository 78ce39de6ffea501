/*
 * Serializable records of solitaire progress: a chapter with its name, number, stars and best
 * combo plus per-hand results.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NORVOTEC.Data.Solitaire
{
    [Serializable]
    public struct DataChapter
    {
        public string Name;
        public int Number;
        public int Stars;
        public int ComboBest;
        /// <summary>
        /// As a struct field with no initializer, Hands is null until a list is assigned.
        /// </summary>
        public List<DataHand> Hands;
    }

    /// <summary>
    /// Results of one hand: win and perfect flags, stars, cards left and saved, combo totals and
    /// multipliers, and scores.
    /// </summary>
    [Serializable]
    public struct DataHand
    {
        public string Name;
        public int Number;
        public bool isPerfect;
        public int Stars;
        public bool isWin;
        public int ComboBest;
        public Time HandTime;
        public int CardsLeft;
        public int CardsSaved;
        public int ComboTotalSum;
        public float ComboMultiplier;
        public float ComboBestMultiplier;
        public int Score;
        public int RecordScore;
        public int ScoreTotal;
    }
}
