/*
 * Runs a pause popup with Resume, Options, How to Play and Quit Hand buttons. SetupUI, run from
 * the constructor, looks up the popup, its title and the four buttons with their labels, and wires
 * each button to a handler. Every handler first asks for the tap sound, then sends SignalUIChange
 * messages for other receivers to act on. This class itself answers only PopupPauseON and
 * PopupPauseOFF, which show or hide the popup and set DataGameSession.State to PAUSE or NONE.
 */
using NORVOTEC.Data;
using NORVOTEC.MainUI;
using NORVOTEC.Signals;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace NORVOTEC.Princess
{
    public class ProcessingPopupPause : ProcessingBase, ILocalization, IReceive<SignalUIChange>
    {
        private Transform _uiPopupsLayer;

        private Button _btnResume;

        private Button _btnOptions;

        private Button _btnHowToPlay;

        private Button _btnQuitHand;

        private TextMeshProUGUI _labelTitle;

        private TextMeshProUGUI _labelResume;

        private TextMeshProUGUI _labelOptions;

        private TextMeshProUGUI _labelHowToPlay;

        private TextMeshProUGUI _labelQuitHand;

        public ProcessingPopupPause()
        {
            Debug.Log("ProcessingPopupPause Constructor");
            SetupUI();
        }

        private void SetupUI()
        {
            Debug.Log("ProcessingPopupResult :SetupUI");
            // Shared prefix for the title and button lookups. Each button's text sits in a child
            // named "label".
            string path = "[UI]/MasterCanvas/ResizebleCanvas/UIE - PausePopup/Popup/PanelBG/";
            _uiPopupsLayer = ProcessingScene.Default.Get("[UI]/MasterCanvas/ResizebleCanvas/UIE - PausePopup/");
            _labelTitle = ProcessingScene.Default.Get(path + "Title/label").GetComponent<TextMeshProUGUI>();
            _btnResume = ProcessingScene.Default.Get(path + "Buttons/ButtonResume").GetComponent<Button>();
            _labelResume = ProcessingScene.Default.Get(path + "Buttons/ButtonResume/label").GetComponent<TextMeshProUGUI>();
            _btnResume.onClick.AddListener(OnResume);
            _btnOptions = ProcessingScene.Default.Get(path + "Buttons/ButtonOptions").GetComponent<Button>();
            _labelOptions = ProcessingScene.Default.Get(path + "Buttons/ButtonOptions/label").GetComponent<TextMeshProUGUI>();
            _btnOptions.onClick.AddListener(OnOptions);
            _btnHowToPlay = ProcessingScene.Default.Get(path + "Buttons/ButtonHowToPlay").GetComponent<Button>();
            _labelHowToPlay = ProcessingScene.Default.Get(path + "Buttons/ButtonHowToPlay/label").GetComponent<TextMeshProUGUI>();
            _btnHowToPlay.onClick.AddListener(OnHowToPlay);
            _btnQuitHand = ProcessingScene.Default.Get(path + "Buttons/ButtonQuitHand").GetComponent<Button>();
            _labelQuitHand = ProcessingScene.Default.Get(path + "Buttons/ButtonQuitHand/label").GetComponent<TextMeshProUGUI>();
            _btnQuitHand.onClick.AddListener(OnQuitHand);
        }

        /// <summary>
        /// The game field's setup signal is sent before the popup closes. The PopupPauseOFF that
        /// follows, handled in this class, hides the popup and sets the session state back to NONE.
        /// </summary>
        private void OnResume()
        {
            Debug.Log("ProcessingPopupPause :OnResume");
            ProcessingSignals.Send(new SignalSoundFX
            {
                tag = SignalSoundFX.Tag.PlaySFX,
                Name = "ButtonTap"
            });
            ProcessingSignals.Send(new SignalUIChange
            {
                tag = Tag.StateSetup,
                Name = "GameFieldON"
            });
            ProcessingSignals.Send(new SignalUIChange
            {
                tag = Tag.StateChange,
                Name = "PopupPauseOFF"
            });
        }

        /// <summary>
        /// ProcessingSettings is added to the Toolbox only if it is not already there, so it exists
        /// before OptionsON is sent and is never added twice. The pause popup itself stays open.
        /// </summary>
        private void OnOptions()
        {
            Debug.Log("ProcessingPopupPause :OnOptions");
            ProcessingSignals.Send(new SignalSoundFX
            {
                tag = SignalSoundFX.Tag.PlaySFX,
                Name = "ButtonTap"
            });
            if (!Toolbox.Contains<ProcessingSettings>())
            {
                Toolbox.Add<ProcessingSettings>();
            }
            ProcessingSignals.Send(new SignalUIChange
            {
                tag = Tag.StateChange,
                Name = "OptionsON"
            });
        }

        /// <summary>
        /// Follows the same pattern as OnOptions: ProcessingHowToPlay is added only when absent,
        /// before PopupHowToPlayON is sent.
        /// </summary>
        private void OnHowToPlay()
        {
            Debug.Log("ProcessingPopupPause :OnHowToPlay");
            ProcessingSignals.Send(new SignalSoundFX
            {
                tag = SignalSoundFX.Tag.PlaySFX,
                Name = "ButtonTap"
            });
            if (!Toolbox.Contains<ProcessingHowToPlay>())
            {
                Toolbox.Add<ProcessingHowToPlay>();
            }
            ProcessingSignals.Send(new SignalUIChange
            {
                tag = Tag.StateChange,
                Name = "PopupHowToPlayON"
            });
        }

        /// <summary>
        /// Runs in order: closes the popup, which resets the session state to NONE; ends the game
        /// field; sends SignalLevelManager with StateEnd; then opens the lobby.
        /// </summary>
        private void OnQuitHand()
        {
            Debug.Log("ProcessingPopupPause :OnQuitHand");
            ProcessingSignals.Send(new SignalSoundFX
            {
                tag = SignalSoundFX.Tag.PlaySFX,
                Name = "ButtonTap"
            });
            ProcessingSignals.Send(new SignalUIChange
            {
                tag = Tag.StateChange,
                Name = "PopupPauseOFF"
            });
            ProcessingSignals.Send(new SignalUIChange
            {
                tag = Tag.StateEnd,
                Name = "GameFieldOFF"
            });
            ProcessingSignals.Send(new SignalLevelManager
            {
                tag = Tag.StateEnd
            });
            ProcessingSignals.Send(new SignalUIChange
            {
                tag = Tag.StateChange,
                Name = "LobbyInterfaceON"
            });
        }

        /// <summary>
        /// Acts only on StateChange signals named PopupPauseON or PopupPauseOFF; everything else is
        /// ignored.
        /// </summary>
        public void HandleSignal(SignalUIChange arg)
        {
            if (arg.tag != Tag.StateChange)
            {
                return;
            }
            if (arg.Name == "PopupPauseON")
            {
                // The labels are refreshed before the popup is shown, so it opens in the current
                // language.
                UpdateView();
                _uiPopupsLayer.gameObject.SetActive(true);
                Toolbox.Get<DataGameSession>().State = StateGlobal.PAUSE;
            }
            else if (arg.Name == "PopupPauseOFF")
            {
                _uiPopupsLayer.gameObject.SetActive(false);
                Toolbox.Get<DataGameSession>().State = StateGlobal.NONE;
            }
        }

        public void UpdateView()
        {
            _labelTitle.text = ProcessingLocalization.Default.GetLocalStringByName("title_pause");
            _labelResume.text = ProcessingLocalization.Default.GetLocalStringByName("resume");
            _labelOptions.text = ProcessingLocalization.Default.GetLocalStringByName("title_options");
            _labelHowToPlay.text = ProcessingLocalization.Default.GetLocalStringByName("how_to_play");
            _labelQuitHand.text = ProcessingLocalization.Default.GetLocalStringByName("quit_hand");
        }

        /// <summary>
        /// Localization entry point. It runs the same text refresh that happens on every opening.
        /// </summary>
        public void UpdateLocalization()
        {
            UpdateView();
        }
    }
}
