/*
 * Controls an options popup that opens and closes in response to UI signals rather than direct
 * calls. HandleSignal routes a button-tap signal named "PopupOptionsShow" to Show and one named
 * "PopupOptionsClose" to Hide. The close and recreate buttons only send signals, so every close
 * goes through that same signal path. While the popup is open, the game-input processor registered
 * in the Toolbox is switched off, and Hide switches it back on. Scene objects and the game
 * settings data are fetched once, in the constructor.
 */
using NORVOTEC;
using NORVOTEC.Data;
using NORVOTEC.Game;
using NORVOTEC.Signals;
using NORVOTEC.UIActors;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Processings.UI.Popup
{
    public class ProcessingPopupOptions : ProcessingBase, IReceive<SignalUIChange>
    {
        private bool _isActive = false;
        private Transform _layer;
        private Transform _view;
        private Button _btnClose;

        private Button _btnRecreate;

        private Toggle _toggleGravity;

        private Dropdown _dropdownFigurePlace;

        private Slider _sliderWidth;
        private Slider _sliderHeight;
        private Slider _sliderFusion;

        private Text _labelWidth;
        private Text _labelHeight;
        private Text _labelFusion;

        /// <summary>
        /// Settings object taken from the Toolbox in the constructor; readonly, so this popup keeps
        /// the same instance for its whole life.
        /// </summary>
        private readonly DataGameSettings _dataGS;

        public ProcessingPopupOptions()
        {
            Debug.Log("ProcessingPopupOptions : Constructor");

            _isActive = false;

            _dataGS = Toolbox.Get<DataGameSettings>();

            SetupUI();
            UpdateData();
        }

        private void SetupUI()
        {
            Debug.Log("ProcessingPopupOptions : SetupUI");

            // Show and Hide activate and deactivate the layer and the popup together.
            _layer = ProcessingScene.Default.Get("[UI]/MasterCanvas/UIE - PopupGame");
            _view = ProcessingScene.Default.Get("[UI]/MasterCanvas/UIE - PopupGame/PopupOptions");
            _btnClose = ProcessingScene.Default.Get("[UI]/MasterCanvas/UIE - PopupGame/PopupOptions/Panel/ButtonClose").GetComponent<Button>();

            _btnRecreate = ProcessingScene.Default.Get("[UI]/MasterCanvas/UIE - PopupGame/PopupOptions/Panel/ButtonRecreate").GetComponent<Button>();
            // The recreate listener is added once here and kept for good, while the close listener
            // is added by Show and removed by Hide on each opening.
            _btnRecreate.onClick.AddListener(OnRecreate);


            _labelWidth = ProcessingScene.Default.Get("[UI]/MasterCanvas/UIE - PopupGame/PopupOptions/Panel/LabelWidth").GetComponent<Text>();
            _labelHeight = ProcessingScene.Default.Get("[UI]/MasterCanvas/UIE - PopupGame/PopupOptions/Panel/LabelHeight").GetComponent<Text>();
            _labelFusion = ProcessingScene.Default.Get("[UI]/MasterCanvas/UIE - PopupGame/PopupOptions/Panel/LabelFusion").GetComponent<Text>();
        }

        private void UpdateData()
        {
           
        }

        private void Show()
        {
            Debug.Log("ProcessingPopupOptions : Show");

            // Makes sure the input processor is registered before it is switched off below; Hide
            // calls Get on it without this check.
            if (!Toolbox.Contains<ProcessingGameInput>())
            {
                Toolbox.Add<ProcessingGameInput>();
            }

            // Paired with RemoveAllListeners in Hide, so each opening has its own close handler.
            _btnClose.onClick.AddListener(OnBtnClose);

            // Switches game input off so taps on the popup do not also reach the game.
            Toolbox.Get<ProcessingGameInput>().IsActive = false;
            _layer.gameObject.SetActive(true);
            _view.gameObject.SetActive(true);

            _isActive = true;
        }

        private void OnBtnClose()
        {
            Debug.Log("ProcessingPopupOptions : OnBtnClose");

            // Sends the close request as a signal instead of calling Hide; HandleSignal in this
            // class receives it and hides the popup.
            ProcessingSignals.Send(new SignalUIChange { tag = Tag.StateButtonTap, Name = "PopupOptionsClose" });
        }

        private void OnRecreate()
        {
            Debug.Log("ProcessingPopupOptions : OnRecreate");

            // The close signal is sent first, so the popup goes through the same Hide path as the
            // close button before the new-game request goes out.
            ProcessingSignals.Send(new SignalUIChange { tag = Tag.StateButtonTap, Name = "PopupOptionsClose" });
            ProcessingSignals.Send(new SignalUIChange { tag = Tag.StateButtonTap, Name = "NewGame" });
        }

        private void Hide()
        {
            Debug.Log("ProcessingPopupOptions : Hide");

            // Restores the game input that Show switched off.
            Toolbox.Get<ProcessingGameInput>().IsActive = true;

            _layer.gameObject.SetActive(false);
            _view.gameObject.SetActive(false);

            _btnClose.onClick.RemoveAllListeners();

            _isActive = false;
        }

        public void HandleSignal(SignalUIChange arg)
        {
            // Signals are matched by tag first and then by Name; a match returns at once, and
            // unknown names fall through to break.
            switch (arg.tag)
            {
                case Tag.StateSetup:
                    {
                        if (arg.Name == "PopupOptionsSetup")
                        {
                            
                        }
                    }
                    break;

                case Tag.StateButtonTap:
                    {
                        if (arg.Name == "PopupOptionsShow")
                        {
                            Show();

                            return;
                        }

                        // Reached by both the close button and the recreate button, since each
                        // sends this name.
                        if (arg.Name == "PopupOptionsClose")
                        {
                            Hide();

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
