/*
 * Skeleton of a popup processor. It finds a layer, the popup view and a close button by scene path
 * at construction, and Show and Hide toggle the view and attach or clear the close listener.
 * Clicking close calls Hide directly instead of sending a signal. HandleSignal sorts incoming UI
 * signals by tag and name and returns as soon as a known button-tap name matches.
 */
using NORVOTEC;
using NORVOTEC.Data;
using NORVOTEC.UIActors;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Processings.UI.Popup
{
    public class ProcessingPopupTemplate : ProcessingBase, System.IDisposable
    {
        private bool _isActive = false;
        private Transform _layer;
        private Transform _view;
        private Button _btnClose;
       
        public ProcessingPopupTemplate()
        {
            Debug.Log("ProcessingPopupTemplate : Constructor");

            _isActive = false;

            SetupUI();
        }

        private void SetupUI()
        {
            Debug.Log("ProcessingPopupTemplate : SetupUI");

            _layer = ProcessingScene.Default.Get("[UI]/MasterCanvas/UIE - Template");
            _view = ProcessingScene.Default.Get("[UI]/MasterCanvas/UIE - Template/Popup");
            _btnClose = ProcessingScene.Default.Get("[UI]/MasterCanvas/UIE - Template/Popup/UI_Button_Close").GetComponent<Button>();
        }

        private void Show()
        {
            // Registers the input processor if it is missing, so the Get call below finds it.
            if (!Toolbox.Contains<NORVOTEC.Game.ProcessingGameInput>())
            {
                Toolbox.Add<NORVOTEC.Game.ProcessingGameInput>();
            }

            // Added on each Show and cleared in Hide, so repeated openings do not stack handlers.
            _btnClose.onClick.AddListener(OnBtnClose);

            // Leaves game input switched on while this popup is open.
            Toolbox.Get<NORVOTEC.Game.ProcessingGameInput>().IsActive = true;
            _view.gameObject.SetActive(true);

            _isActive = true;
        }

        private void OnBtnClose()
        {
            // Closes directly on this object, with no signal sent.
            Hide();
        }

        private void Hide()
        {
            _view.gameObject.SetActive(false);

            // Removes every listener on the close button, including any that other code added.
            _btnClose.onClick.RemoveAllListeners();

            _isActive = false;
        }

        public void HandleSignal(NORVOTEC.Signals.SignalUIChange arg)
        {
            // Matches on tag, then on Name; a recognized button-tap name returns, anything else
            // ends at break.
            switch (arg.tag)
            {
                case Tag.StateSetup:
                    {
                        if (arg.Name == "PopupSetup")
                        {

                        }
                    }
                    break;

                case Tag.StateButtonTap:
                    {
                        if (arg.Name == "PopupShow")
                        {
                           
                            return;
                        }

                        if (arg.Name == "PopupClose")
                        {
                           
                            return;
                        }
                    }
                    break;

                default:
                    break;
            }
        }

        public void Tick()
        {
            if (_isActive)
            {

            }
        }

        public void UpdateLocalization()
        {

        }

        void UpdateView()
        {

        }
    }
}
