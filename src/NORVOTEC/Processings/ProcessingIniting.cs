/*
 * Runs the start-up init sequence one step at a time. When told StateSetup, it adds three
 * processings, counts the receivers of SignalGlobalInit and sends a Setup signal for the first
 * step. Each receiver that answers with an OK StepReady raises the progress and triggers the next
 * Setup. Once every counted receiver has answered, a final InitAdvance is sent with progress 1 and
 * Next "Finish".
 */
using System.Collections.Generic;
using NORVOTEC.Signals;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace NORVOTEC.Processings
{
    public class ProcessingIniting : ProcessingBase
        , IReceive<SignalInitingReady>
    {
        private TextMeshProUGUI _labelPercentsText;
        private int             _count;
        private int             _countTarget;
        private bool            _isInit;

        private List<IRecieve> cachedSignals;

        public ProcessingIniting()
        {
            _isInit = true;
        }

        private void Start()
        {
            Toolbox.Add<ProcessingDataSettings>();
            Toolbox.Add<ProcessingSounds>();
            Toolbox.Add<Global.UI.ProcessingButtons>();
			
            // With no SignalGlobalInit receivers registered, the method stops here and no progress
            // or finish signal is sent.
            if (!ProcessingSignals.Default.signals
                .TryGetValue(typeof(SignalGlobalInit).GetHashCode(), out cachedSignals))
                return;
                
            _count      = 0;
            // The step count is fixed here from the size of the receiver list at this moment.
            _countTarget = cachedSignals.Count;

            NextStep();
        }

        void NextStep()
        {
            // Example with three receivers: calls one to three send Setup, and the fourth call,
            // with _count at 4, sends the finish signal.
            _count++;
            
            if(_count <= _countTarget)
            {
                ProcessingSignals.SendFirstAndRemove(new SignalGlobalInit{tag = SignalGlobalInit.Tag.Setup});
                return;
            }
            
            ProcessingSignals.Send(new SignalInitingChange {tag = SignalInitingChange.Tag.InitAdvance, Next = "Finish", progress = 1f});
        }
        protected override void OnDispose()
        {
        }
        public void HandleSignal(SignalInitingReady arg)
        {
            switch (arg.tag)
            {
                case Tag.StateSetup:
                    Start();
                    break;
                    case SignalInitingReady.Tag.StepReady:
                    // A state other than OK leaves the sequence waiting at the current step.
                    if(arg.state == SignalState.OK)
                    {
                        // Progress is the share of finished steps, e.g. 1 / 3 ≈ 0.33 after the
                        // first of three receivers reports ready.
                        var progress = (float) _count / _countTarget;
                        ProcessingSignals.Send(new SignalInitingChange {tag = SignalInitingChange.Tag.InitAdvance, progress = progress});
                        NextStep();
                    }
                    break;
            }
        }
    }
}
