/*
 * Keeps keyed integer statistics that fold each new value in according to their kind, and a
 * processor that receives statistics update signals. The processor's handler switches on the
 * UpdateStatisticsData and UpdateFacebookScore tags and breaks without touching any statistic.
 */
using NORVOTEC.Global;
using NORVOTEC.Global.States;
using NORVOTEC.Global.UI;
using NORVOTEC.LevelEditor.Functionalities;
using NORVOTEC.Signals;
using NORVOTEC.Solitaire.Data;
using UnityEngine;

namespace NORVOTEC.Global.Statistics
{
    public class DataStatistic : IData, IComponent
    {
        public string key;
        public int value;
        private StatisticsType _kind;
        private int _oldValue;

        public DataStatistic(string key, int value = 0, StatisticsType kind = StatisticsType.MAXIMUM)
        {
            this.key = key;
            this.value = value;
            _kind = kind;
        }

        public StatisticsType Kind
        {
            get { return _kind; }
        }

        /// <summary>
        /// Returns true only when value changed; e.g. MAXIMUM at 5 given 3 keeps 5 and returns
        /// false, while ADD at 5 given 3 gives 8 and returns true.
        /// </summary>
        public bool updateValue(int aValue)
        {
            _oldValue = value;
            switch (_kind)
            {
                case StatisticsType.MAXIMUM:
                    value = aValue > value ? aValue : value;
                    break;
                case StatisticsType.MINIMUM:
                    value = aValue < value ? aValue : value;
                    break;
                case StatisticsType.REPLACE:
                    value = aValue;
                    break;
                case StatisticsType.ADD:
                    value += aValue;
                    break;
            }

            return _oldValue != value;
        }

        public void reset()
        {
            value = 0;
            // MAXIMUM restarts at int.MinValue and MINIMUM at int.MaxValue so any next update
            // wins; other kinds restart at 0. A new statistic instead starts at the constructor's
            // value.
            value = _kind == StatisticsType.MAXIMUM
                ? int.MinValue
                : _kind == StatisticsType.MINIMUM ? int.MaxValue : value;
        }

        /// <summary>
        /// Declared without override, so it is used only when called through a DataStatistic
        /// reference.
        /// </summary>
        public string ToString()
        {
            return key + "(" + _kind + "):" + value;
        }
    }

    public class ProcessingStatistics : ProcessingBase
        , IReceive<SignalStatisticsUpdate>
    {
        #region Constructors

        public ProcessingStatistics()
        {
        }

        #endregion

        #region Interface handlers

        public void HandleSignal(SignalStatisticsUpdate arg)
        {
            switch (arg.tag)
            {
                case Tag.UpdateStatisticsData:
                case Tag.UpdateFacebookScore:
                {
                    break;
                }
            }
        }

        #endregion
    }
}
