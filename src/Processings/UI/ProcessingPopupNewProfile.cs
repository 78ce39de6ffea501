/*
 * Shows a localized naming popup with a text input and reports the outcome through a string
 * callback. Show sets the title and the ok/cancel labels from localization keys, activates the
 * view, stores the callback and hooks up the buttons; if a popup is already open, it answers
 * "Busy" instead. Confirming passes the typed text, while cancelling or confirming with an empty
 * field passes "No", so a typed name of exactly "No" reaches the callback the same way as a
 * cancel. Both buttons play a tap sound and close through Hide.
 */
using System;
using NORVOTEC;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Processings.UI
{
    public class ProcessingPopupNewProfile : ProcessingBase
    {
        System.Action<string> _callback;
        private bool _isShow;
        private Transform _view;
        private Button _btnYes;
        private TextMeshProUGUI _labelBtnYes;
        private Button _btnNo;
        private TextMeshProUGUI _labelBtnNo;
        private TextMeshProUGUI _labelTitle;
        /// <summary>
        /// Read when the user confirms; Show does not clear it, so text from an earlier opening is
        /// still there.
        /// </summary>
        private TMP_InputField _inputField;

        public ProcessingPopupNewProfile()
        {
            Debug.Log("ProcessingPopupNewProfile Constructor");

            SetupUI();

            _isShow = false;
        }

        private void SetupUI()
        {
            Debug.Log("ProcessingPopupNewProfile : SetupUI");

            string baseName = "[UI]/MasterCanvas/ResizebleCanvas/UIE - Rename/Popup/PanelBG";
          
            _view = ProcessingScene.Default.Get("[UI]/MasterCanvas/ResizebleCanvas/UIE - Rename");
            
            // Every child below is found under the same PanelBG prefix.
            _labelTitle = ProcessingScene.Default.Get(baseName +"/Title/label").GetComponent<TextMeshProUGUI>();

            _inputField = ProcessingScene.Default.Get(baseName + "/InputField").GetComponent<TMP_InputField>();

            _btnYes = ProcessingScene.Default.Get(baseName + "/Buttons/ButtonYes").GetComponent<Button>();
            _labelBtnYes = ProcessingScene.Default.Get(baseName + "/Buttons/ButtonYes/label").GetComponent<TextMeshProUGUI>();

            _btnNo = ProcessingScene.Default.Get(baseName + "/Buttons/ButtonNo").GetComponent<Button>();
            _labelBtnNo = ProcessingScene.Default.Get(baseName + "/Buttons/ButtonNo/label").GetComponent<TextMeshProUGUI>();
        }

        private void AddListeners()
        {
            _btnYes.onClick.AddListener(OnYes);
            _btnNo.onClick.AddListener(OnNo);
        }

        public void Show(System.Action<string> callback)
        {
            Debug.Log("ProcessingPopupNewProfile Show");

            // Only one naming request runs at a time; a second caller gets "Busy" and the open
            // popup is left untouched.
            if (_isShow)
            {
                Debug.Log("ProcessingPopupNewProfile Show Busy");

                if (callback != null)
                {
                    callback("Busy");
                }

                return;
            }

            // Fixed localization keys; unlike the ask popup, this one takes no title from the
            // caller.
            _labelTitle.text = ProcessingLocalization.Default.GetLocalStringByName("choose_name");
        
            _labelBtnYes.text = ProcessingLocalization.Default.GetLocalStringByName("ok");
            _labelBtnNo.text = ProcessingLocalization.Default.GetLocalStringByName("cancel");

            _view.gameObject.SetActive(true);

            _isShow = true;

            _callback = callback;

            // Listeners are re-added on each Show because Hide removes them all.
            AddListeners();
        }

        public void OnYes()
        {
            // The tap sound is sent before the callback, even when no callback was given.
            ProcessingSignals.Send(new NORVOTEC.Signals.SignalSoundFX { tag = NORVOTEC.Signals.SignalSoundFX.Tag.PlaySFX, Name = "ButtonTap" });

            if (_callback!=null)
            {
                // Only an exactly empty string counts as no input: "Alex" passes "Alex", "" passes
                // "No", and a single space passes " " as a name.
                if (_inputField.text!="")
                {
                    _callback(_inputField.text);
                }
                else
                {
                    _callback("No");
                }
            }
            
            // Called after the callback, so a Show made inside the callback still finds the popup
            // busy.
            Hide();
        }

        public void OnNo()
        {
            ProcessingSignals.Send(new NORVOTEC.Signals.SignalSoundFX { tag = NORVOTEC.Signals.SignalSoundFX.Tag.PlaySFX, Name = "ButtonTap" });

            if (_callback!=null)
            {
                _callback("No");
            }

            Hide();
        }
      

        private void Hide()
        {
            // Hiding, removing listeners and clearing the callback together return the popup to
            // the state the constructor left it in.
            _view.gameObject.SetActive(false);

            _btnYes.onClick.RemoveAllListeners();
            _btnNo.onClick.RemoveAllListeners();

            _isShow = false;

            _callback = null;
        }
    }
}
