using System.Collections.Generic;

namespace NORVOTEC
{
    /// <summary>
    /// Ticks every registered ITick once a frame, over a copy, so adding or removing during a tick
    /// is safe; a tick removed mid-frame is not called.
    /// </summary>
    public class ProcessingUpdate
    {
        public static ProcessingUpdate Default;

        private readonly List<ITick> ticks = new List<ITick>();

        public void Add(ITick tick)
        {
            if (!ticks.Contains(tick)) ticks.Add(tick);
        }

        public void Remove(ITick tick)
        {
            ticks.Remove(tick);
        }

        public void Tick()
        {
            foreach (ITick tick in ticks.ToArray())
            {
                if (ticks.Contains(tick)) tick.Tick();
            }
        }
    }
}
