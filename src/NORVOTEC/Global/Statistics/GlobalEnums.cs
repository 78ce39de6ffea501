/*
 * Statistics update signal carrying a tag, name, integer value and a StatisticsType of maximum,
 * minimum, add or replace.
 */
using System;
using UnityEngine;

namespace NORVOTEC.Global.Statistics
{
    public struct SignalStatisticsUpdate
    {
        public Int32 tag;
        public String Name;
        public Int32 Value;
        public StatisticsType Type;
    }

    /// <summary>
    /// ADD and REPLACE are unnumbered and continue at 2 and 3.
    /// </summary>
    public enum StatisticsType
    {
        MAXIMUM = 0,
        MINIMUM = 1,
        ADD,
        REPLACE,
    }
}
