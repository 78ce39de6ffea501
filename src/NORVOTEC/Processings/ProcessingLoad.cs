/*
 * Runs the loading screen. The constructor shows the loading panel, starts an endless DOTween yoyo
 * that pulses the label's alpha, and sets a first target progress of 0.15. SignalInitingChange
 * updates the target progress and stage text. Tick moves the shown progress toward the target by
 * at most 0.005 per call and writes the percent text and bar fill. Once the shown progress reaches
 * 1, it leaves the update loop and loads sceneLobby.
 */
using DG.Tweening;
using NORVOTEC.Data;
using NORVOTEC.Signals;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace NORVOTEC.Processings
{
    public class ProcessingLoad : ProcessingBase, IReceive<SignalInitingChange>, IRecieve, ITick
    {
        private TextMeshProUGUI _labelPercentsText;
        private String _currentState;
        private Image _progressBar;
        private TextMeshProUGUI _percentText;
        /// <summary>
        /// Target progress in the 0..1 range, set by signals; _animProgress is the value actually
        /// drawn and trails behind it.
        /// </summary>
        private float _progress;
        private float _animProgress;
        /// <summary>
        /// Stage names gathered from InitSequenceStart; _currentIDX steps through them and never
        /// passes the last entry.
        /// </summary>
        private List<String> _labelsList;
        private int _currentIDX;

       public ProcessingLoad()
            : base()
        {
            const String path = "[UI]/MasterCanvas/UIE - Loading/";

            ProcessingScene.Default.Get(path).gameObject.SetActive(true);

            _labelPercentsText = ProcessingScene.Default.Get(path + "Label_loading").GetComponent<TextMeshProUGUI>();
            // Color is a struct, so col is a copy. The tween animates this local and OnUpdate
            // writes it back to the label.
            Color col = _labelPercentsText.color;

            _currentState = ProcessingLocalization.Default.GetLocalStringByName("loading_stage_01");
            _progressBar = ProcessingScene.Default.Get(path + "loadingBarImage").GetComponent<Image>();
            _percentText = ProcessingScene.Default.Get(path + "Label_text").GetComponent<TextMeshProUGUI>();

            // Starting at 0.15 makes the bar begin to move before any init signal arrives.
            _progress = 0.15f;
            _animProgress = 0;

            _labelsList = new List<string>();
            _labelsList.Add(_currentState);
            _currentIDX = 0;

            _labelPercentsText.text = ProcessingLocalization.Default.GetLocalStringByName("loading");

             // Fades toward white at alpha 0.5 over 0.65 s, and loop count -1 repeats it forever
             // as a yoyo. AutoKill is off and the id is "labelPercentsText", so the tween survives
             // its loops and can be reached by that id.
             DOTween.To(() => col, x => col = x, new Color(1, 1, 1, 0.5f), 0.65f)
                 .SetLoops(-1, LoopType.Yoyo)
                 .OnStepComplete(()=> {

                     // Steps complete at each end of the yoyo. Only the end near alpha 0.5 (≤
                     // 0.55) advances the index, and only while entries remain.
                     if (col.a <= 0.55f && _currentIDX < _labelsList.Count-1)
                     {
                         _currentIDX++;
                     }
                 })
.OnUpdate(() =>
                 {
                     _labelPercentsText.color = col;
                 })
                 .SetAutoKill(false)
.SetId("labelPercentsText");
        }

        /// <summary>
        /// The shown progress never decreases: a lower target leaves it as it is. From 0 toward
        /// 0.15 it takes 30 ticks, and inside the last 0.005 it snaps to the target instead of
        /// overshooting.
        /// </summary>
        public void Tick()
        {
            if (_animProgress < _progress)
            {
                float add = 0.005f;
                if (_animProgress + add < _progress)
                {
                    _animProgress += add;
                }
                else
                {
                    _animProgress = _progress;
                }
            }

            if (_percentText)
            {
                // Math.Round rounds halves to even by default, so 12.5 shows as "12%".
                double p = Math.Round(_animProgress * 100, 0);
                _percentText.text = string.Format("{0}%", p);
            }
            if (_progressBar)
                _progressBar.fillAmount = _animProgress;

            if (_animProgress >= 1)
            {
                // Leaves the update loop before the scene change so Tick cannot request the load
                // twice.
                ProcessingUpdate.Default.Remove(this);

                ProcessingSceneLoad.To("sceneLobby");
            }
        }




        protected override void OnDispose()
        {
        }

        /// <summary>
        /// InitAdvance sets both text and target. The two complete tags set only the target.
        /// InitSequenceStart appends a stage name and leaves progress alone.
        /// </summary>
        public void HandleSignal(SignalInitingChange arg)
        {
            switch (arg.tag)
            {
                case SignalInitingChange.Tag.InitAdvance:
                    _currentState = arg.Next;
                    _progress = arg.progress;
                    break;

                case SignalInitingChange.Tag.InitComplete:              
                case SignalInitingChange.Tag.InitSequenceComplete:

                    _progress = arg.progress;
                    break;

                case SignalInitingChange.Tag.InitSequenceStart:
                    _currentState = arg.Next;
                    _labelsList.Add(_currentState);
                    break;
            }
        }
    }
}
