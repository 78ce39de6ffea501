using System;
using System.Collections.Generic;

namespace NORVOTEC
{
    public static class Timer
    {
        /// <summary>
        /// Runs action once, after that much frame time.
        /// </summary>
        public static void Add(float seconds, Action action)
        {
            ProcessingTimer.Default.Add(seconds, action);
        }
    }

    public class ProcessingTimer : IDisposable
    {
        public static ProcessingTimer Default;

        private class Entry
        {
            public float left;
            public Action action;
        }

        private readonly List<Entry> timers = new List<Entry>();

        public void Add(float seconds, Action action)
        {
            timers.Add(new Entry { left = seconds, action = action });
        }

        /// <summary>
        /// A timer added by an action starts counting on the next tick.
        /// </summary>
        public void Tick(float delta)
        {
            foreach (Entry timer in timers.ToArray())
            {
                if (!timers.Contains(timer)) continue;
                timer.left -= delta;
                if (timer.left > 0) continue;

                timers.Remove(timer);
                timer.action();
            }
        }

        /// <summary>
        /// Drops every pending timer.
        /// </summary>
        public void Dispose()
        {
            timers.Clear();
        }
    }
}
