/*
 * Drives a localized yes/no confirmation popup whose scene objects are looked up once, at
 * construction. Show fills the title, body and button labels through the localization lookup,
 * activates the view, stores the caller's callback and attaches the button listeners. OnYes or
 * OnNo then report "Yes" or "No" to that callback, and Hide tears the popup down. Only one request
 * is open at a time: a Show during another request answers "Busy" at once and leaves the open
 * popup as it is.
 */
using System;
using NORVOTEC;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Processings.UI.Popup
{
    public class ProcessingPopupAsk : ProcessingBase
    {
        /// <summary>
        /// Callback of the request on screen; Show sets it and Hide clears it, so a finished
        /// request is never called again.
        /// </summary>
        System.Action<string> _callback;
        /// <summary>
        /// True from Show until Hide, and it keeps a second Show from overwriting the stored
        /// callback.
        /// </summary>
        private bool _isShow;
        private Transform _view;
        private Button _btnYes;
        private TextMeshProUGUI _labelBtnYes;
        private Button _btnNo;
        private TextMeshProUGUI _labelBtnNo;
        private TextMeshProUGUI _labelTitle;
        private TextMeshProUGUI _labelContent;

        public ProcessingPopupAsk()
        {
            Debug.Log("ProcessingPopupAsk Constructor");

            SetupUI();

            _isShow = false;
        }

        private void SetupUI()
        {
            Debug.Log("ProcessingPopupAsk : SetupUI");

            // Common prefix under the view root that every label and button below is found
            // through.
            string baseName = "[UI]/MasterCanvas/ResizebleCanvas/UIE - Ask/Popup/PanelBG";

            _view = ProcessingScene.Default.Get("[UI]/MasterCanvas/ResizebleCanvas/UIE - Ask");

            _labelTitle = ProcessingScene.Default.Get(baseName + "/Title/label").GetComponent<TextMeshProUGUI>();

            _labelContent = ProcessingScene.Default.Get(baseName + "/Content").GetComponent<TextMeshProUGUI>();

            _btnYes = ProcessingScene.Default.Get(baseName + "/Buttons/ButtonYes").GetComponent<Button>();
            _labelBtnYes = ProcessingScene.Default.Get(baseName + "/Buttons/ButtonYes/label").GetComponent<TextMeshProUGUI>();

            _btnNo = ProcessingScene.Default.Get(baseName + "/Buttons/ButtonNo").GetComponent<Button>();
            _labelBtnNo = ProcessingScene.Default.Get(baseName + "/Buttons/ButtonNo/label").GetComponent<TextMeshProUGUI>();
        }

        /// <summary>
        /// Runs on every Show because Hide removes all listeners; if listeners were added only
        /// once, the buttons would be dead after the first close.
        /// </summary>
        private void AddListeners()
        {
            _btnYes.onClick.AddListener(OnYes);
            _btnNo.onClick.AddListener(OnNo);
        }

        public void Show(string title, string content, System.Action<string> callback)
        {
            Debug.Log("ProcessingPopupAsk ShowAd");

            if (_isShow)
            {
                Debug.Log("ProcessingPopupAsk Show Busy");

                // The rejected caller hears "Busy" right away; with a null callback the call is
                // dropped silently.
                if (callback != null)
                {
                    callback("Busy");
                }

                return;
            }

            // Title and content are localization keys, not display text.
            _labelTitle.text = ProcessingLocalization.Default.GetLocalStringByName(title);
            _labelContent.text = ProcessingLocalization.Default.GetLocalStringByName(content);

            _labelBtnYes.text = ProcessingLocalization.Default.GetLocalStringByName("yes"); ;
            _labelBtnNo.text = ProcessingLocalization.Default.GetLocalStringByName("no");

            _view.gameObject.SetActive(true);

            _isShow = true;

            _callback = callback;

            AddListeners();
        }

        public void OnYes()
        {
            if (_callback!=null)
            {
                _callback("Yes");
            }

            // Hide runs after the callback, so while the callback runs the popup still counts as
            // shown, and a Show made from inside it gets "Busy".
            Hide();
        }

        public void OnNo()
        {
            if (_callback!=null)
            {
                _callback("No");
            }

            Hide();
        }

        private void Hide()
        {
            _view.gameObject.SetActive(false);

            // RemoveAllListeners drops every listener on these buttons, not only the two added by
            // AddListeners.
            _btnYes.onClick.RemoveAllListeners();
            _btnNo.onClick.RemoveAllListeners();

            _isShow = false;

            _callback = null;
        }
    }
}
