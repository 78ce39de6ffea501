/*
 * Serializable booster progress: a name, current and target score, and a target fill value.
 */
using System;
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;

namespace NORVOTEC.Data.Solitaire
{
    [Serializable]
    public class DataGameBooster
    {
        public string Name;
        public int targetScore;
        public int currentScore;
        public float targetFill;
    }
}
