/*
 * Holds the how-to-play popup root found at construction. On PopupHowToPlayON it activates the
 * popup and calls Show on its page slider, which is fetched once and reused. PopupHowToPlayOFF
 * only deactivates the root.
 */
using UnityEngine;
using NORVOTEC.Signals;
using NORVOTEC.UIActors.Slider;

namespace NORVOTEC.Princess
{
    /// <summary>
    /// Shows and hides the how-to-play pages on StateChange signals.
    /// </summary>
    public class ProcessingHowToPlay : ProcessingBase, IReceive<SignalUIChange>
    {
        #region Fields

        private Transform _uiPopupHowToPlay; // UIE - HowToPlay
        /// <summary>
        /// The page slider on the popup root. It is looked up on the first show, not at
        /// construction.
        /// </summary>
        private UIActorsPageSlider _actor;

        #endregion
        
        #region Constructor

        public ProcessingHowToPlay()
        {
            Debug.Log($"ProcessingHowToPlay Constructor");
            
            _actor = null;
            
            SetupUI();
        }
        
        #endregion
        
        #region Setup

        private void SetupUI()
        {
            Debug.Log($"ProcessingHowToPlay :SetupUI");
            _uiPopupHowToPlay = ProcessingScene.Default.Get($"[UI]/MasterCanvas/ResizebleCanvas/UIE - HowToPlay/");
        }
        
        #endregion
        
        #region Handling Signals

        public void HandleSignal(SignalUIChange arg)
        {
            // Показ панели с инструкцией
            if (arg.tag == Tag.StateChange)
            {
                if (arg.Name == "PopupHowToPlayON")
                {
                    _uiPopupHowToPlay.gameObject.SetActive(true);
                    // The component lookup runs only on the first show. Later shows reuse the
                    // cached slider.
                    if (_actor == null)
                    {
                        _actor = _uiPopupHowToPlay.GetComponent<UIActorsPageSlider>();
                    }

                    _actor.Show();
                    return;
                }
                
                // Скрытие панели с инструкцией
                if (arg.Name == "PopupHowToPlayOFF")
                {
                    // Hiding calls nothing on the slider. Its page state is left as it was until
                    // the next Show.
                    _uiPopupHowToPlay.gameObject.SetActive(false);
                }
            }
        }
        
        #endregion
    }
}
