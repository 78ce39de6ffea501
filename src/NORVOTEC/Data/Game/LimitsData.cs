/*
 * One level limit: a type string, an integer amount and a penalty string.
 */
using UnityEngine;

namespace NORVOTEC.Data.Game
{
    public class LimitsData
    {
        public string limitType;
        public int value;
        public string penalty;
    }
}
