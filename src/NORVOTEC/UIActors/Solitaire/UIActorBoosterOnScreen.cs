/*
 * Drives an on-screen booster meter that fills toward a target score and lets the player trigger a
 * bonus once it is full. Setup registers the data, wires the button and sends a StateSetup
 * "BoosterUpdate" signal carrying this actor. UpdateData records new scores and flags the meter to
 * animate, and Update then calls Fill each frame until the shown value catches up. A tap sends a
 * StateBoosterSelect "Bonus" signal only when the fill image is full.
 */
using NORVOTEC.Data.Solitaire;
using NORVOTEC.Solitaire.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using NORVOTEC.Signals;

namespace NORVOTEC.UIActors.Solitaire
{
    public class UIActorBoosterOnScreen : Actor
    {
        public DataBoosterOnScreen dataBooster;
        
        
        /// <summary>
        /// Makes UpdateData ignore any scores that arrive before Setup has run.
        /// </summary>
        private bool _isSetup;
        private bool _needFill;
        /// <summary>
        /// The score currently drawn on the meter; Fill moves it toward currentScore.
        /// </summary>
        private float _filledScore;
        
        
        protected override void Setup()
        {
            Debug.Log("UIActorBoosterOnScreen Setup");
            
            this.Add(dataBooster, StorageType.Global);
            dataBooster.btn.onClick.AddListener(OnTap);
            
            _filledScore = 0;
            _isSetup = true;

            
            ProcessingSignals.Send(new SignalBonusActivate()
            {
                tag = Tag.StateSetup,
                Name = "BoosterUpdate",
                actor = this
            });
        }

        public void UpdateData(int current)
        {
            if (!_isSetup) return;
            
            // The animation restarts from the previous currentScore rather than from the value
            // last drawn.
            _filledScore = dataBooster.currentScore;
            dataBooster.currentScore = current;
            
            _needFill = true;
        }

        public void UpdateData(int current, int target)
        {
            if (!_isSetup) return;
            _filledScore = dataBooster.currentScore;
            dataBooster.currentScore = current;
            dataBooster.targetScore = target;
            _needFill = true;
        }

        
        
        private void Fill()
        {
            if (dataBooster.currentScore == 0)
            {
                _filledScore = 0;
            }
            else
            {
                // Rises by 30 points per second: at 60 fps each frame adds 0.5, so going from 10
                // to 40 takes about one second. It only climbs, so a lower currentScore is reached
                // at once through the clamp below.
                _filledScore += 30f*Time.deltaTime;
                if (_filledScore > dataBooster.currentScore)
                {
                    _filledScore = dataBooster.currentScore;
                }
            }
            
            // With targetScore 100 and 50 shown, the fill is 0.5.
            float fillValue = _filledScore / dataBooster.targetScore;
            
            dataBooster.fillBg.fillAmount = fillValue;
            
           
            // The crystal is shown only while the bar is full.
            if (fillValue >= 1f)
            {
                dataBooster.cristal_on.gameObject.SetActive(true);
            }
            else
            {
                dataBooster.cristal_on.gameObject.SetActive(false);
            }
            
            // Stops the per-frame updates once the shown value has caught up; when currentScore is
            // 0 this happens on the first call.
            if (_filledScore >= dataBooster.currentScore)
            {
                _needFill = false;
            }
        }

        private void Update()
        {
            if(!_needFill) return;
            Fill();
        }
        
        private void OnTap()
        {
            // Taps are ignored until the meter is full.
            if (dataBooster.fillBg.fillAmount < 1f) return;
            
            
            ProcessingSignals.Send(new SignalBonusActivate()
            {
                tag = Tag.StateBoosterSelect,
                Name = "Bonus",
                actor = this
            });
        }
       

    }
}
