// Stand-in for UnityEngine.Events (Unity engine): UnityEvent, UnityEvent<T> and UnityAction.
// Listeners added at run time are not serialized, so a copied event starts with none.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] private List<UnityAction> _listeners;

        private List<UnityAction> Listeners => _listeners ??= new List<UnityAction>();

        public void AddListener(UnityAction call) => Listeners.Add(call);

        public void RemoveAllListeners() => Listeners.Clear();

        /// <summary>Calls a snapshot, so listeners may add or remove listeners.</summary>
        public void Invoke()
        {
            foreach (UnityAction call in Listeners.ToArray()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized] private List<UnityAction<T0>> _listeners;

        private List<UnityAction<T0>> Listeners => _listeners ??= new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => Listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Listeners.ToArray()) call(arg0);
        }
    }
}
