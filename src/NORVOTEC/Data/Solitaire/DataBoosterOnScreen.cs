/*
 * Serializable on-screen booster: a button, fill image, a transform, score progress toward a
 * target, an index and the bonus kind.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace NORVOTEC.Data.Solitaire
{
    [Serializable]
    public class DataBoosterOnScreen : IData
    {
        /// <summary>
        /// none sits at -1, so a bonusType left at its default value 0 reads as destroy_one, not
        /// none.
        /// </summary>
        public enum TypeBonus
        {
            none = -1,
            destroy_one = 0,
            destroy_some_card = 1,
            bonus_key = 2,
            shuffle = 3
        }

        public Button btn;
        public PolyImage fillBg;
        public Transform cristal_on;

        [Space]
        public int targetScore;
        public int currentScore;
        public int index;

        [Space]
        public TypeBonus bonusType;

        /// <summary>
        /// Setup and Dispose do nothing for this type.
        /// </summary>
        public void Setup(NORVOTEC.Actor actor)
        { }

        public void Dispose()
        { }
    }
}
