using System.Collections.Generic;

namespace NORVOTEC
{
    /// <summary>
    /// Receivers listed by the hash of the signal type they take. Delivery walks a copy of the
    /// list, so a receiver added during delivery misses that signal and a removal is safe.
    /// </summary>
    public class ProcessingSignals
    {
        public static ProcessingSignals Default;

        public Dictionary<int, List<IRecieve>> signals = new Dictionary<int, List<IRecieve>>();

        public void Add(System.Type signal, IRecieve receiver)
        {
            int id = signal.GetHashCode();
            if (!signals.TryGetValue(id, out List<IRecieve> list))
            {
                list = new List<IRecieve>();
                signals.Add(id, list);
            }

            list.Add(receiver);
        }

        public void Remove(System.Type signal, IRecieve receiver)
        {
            if (signals.TryGetValue(signal.GetHashCode(), out List<IRecieve> list))
            {
                list.Remove(receiver);
            }
        }

        public static void Send<T>(T signal)
        {
            if (!Default.signals.TryGetValue(typeof(T).GetHashCode(), out List<IRecieve> list)) return;

            foreach (IRecieve receiver in list.ToArray())
            {
                if (list.Contains(receiver))
                {
                    ((IReceive<T>) receiver).HandleSignal(signal);
                }
            }
        }

        /// <summary>
        /// Takes the first receiver off the list, then hands it the signal.
        /// </summary>
        public static void SendFirstAndRemove<T>(T signal)
        {
            if (!Default.signals.TryGetValue(typeof(T).GetHashCode(), out List<IRecieve> list) || list.Count == 0) return;

            var receiver = (IReceive<T>) list[0];
            list.RemoveAt(0);
            receiver.HandleSignal(signal);
        }
    }
}
