/*
 * Ties an instance's lifetime to the framework's registries: construction subscribes it by the
 * interfaces it implements, and Dispose unsubscribes it and then runs OnDispose. The matching
 * Default of ProcessingSignals, ProcessingUpdate or ProcessingLocalization must already exist.
 * Toolbox.Awake sets ProcessingSignals.Default before it constructs ProcessingLocalization.
 */
using System;

namespace NORVOTEC
{
    /// <summary>
    /// Registers the instance for each IReceive&lt;T&gt; it implements, for ticks when ITick and for
    /// language changes when ILocalization; Dispose undoes it.
    /// </summary>
    public class ProcessingBase : IDisposable
    {
        public ProcessingBase()
        {
            foreach (Type signal in Signals())
            {
                ProcessingSignals.Default.Add(signal, (IRecieve) this);
            }

            if (this is ITick tick) ProcessingUpdate.Default.Add(tick);
            if (this is ILocalization localization) ProcessingLocalization.Default.Add(localization);
        }

        private Type[] Signals()
        {
            // Each closed IReceive<X> yields X; for example, IReceive<SignalLocalizationsChange>
            // gives SignalLocalizationsChange. ProcessingSignals keys receivers by that type, so
            // Send must use exactly it.
            return Array.ConvertAll(Array.FindAll(GetType().GetInterfaces(),
                    i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IReceive<>)),
                i => i.GetGenericArguments()[0]);
        }

        public void Dispose()
        {
            foreach (Type signal in Signals())
            {
                ProcessingSignals.Default.Remove(signal, (IRecieve) this);
            }

            if (this is ITick tick) ProcessingUpdate.Default.Remove(tick);
            if (this is ILocalization localization) ProcessingLocalization.Default.Remove(localization);

            // Runs after all unregistering, so subclass cleanup here gets no further signals,
            // ticks or relabels.
            OnDispose();
        }

        protected virtual void OnDispose()
        {
        }
    }
}
