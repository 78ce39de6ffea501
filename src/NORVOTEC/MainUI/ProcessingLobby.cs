/*
 * Builds and runs the lobby screen. The constructor finds the UI nodes by scene path, wires the
 * button listeners and fills the localized labels. It then swaps the location background for the
 * lobby prefab and sends signals that recompute the layout, start the story animation on a new
 * save, switch the lobby on and request the current stage's location resources. Each button
 * registers its processing in Toolbox if missing, then sends a state-change signal. The
 * SignalUIChange handler shows or hides the view, blur and story and refreshes the welcome line.
 * OnDispose detaches the button listeners.
 */
using DG.Tweening;
using NORVOTEC.Data;
using NORVOTEC.MainUI;
using NORVOTEC.Princess;
using NORVOTEC.Processings;
using NORVOTEC.Signals;
using NORVOTEC.Solitaire.Data;
using Processings.UI.Popup;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace NORVOTEC.MainUI
{
    public class ProcessingLobby : ProcessingBase, ILocalization, IReceive<SignalUpdateGameSession>, IRecieve, IReceive<SignalUIChange>
    {
        private bool _isInit;
        /// <summary>
        /// Root of the story animation: the handler activates it on SHOW_ANIMSTORY and deactivates
        /// it on HIDE_ANIMSTORY.
        /// </summary>
        private Transform _story;
        /// <summary>
        /// The lobby view; the handler switches it on and off together with _mainCanvas on
        /// LobbyInterfaceON and LobbyInterfaceOFF.
        /// </summary>
        private Transform _view;
        /// <summary>
        /// Blur overlay, switched by BlurON and BlurOFF and also forced on by every
        /// LobbyInterfaceON.
        /// </summary>
        private Transform _blur;

        private Button _btnSettings;
        private TMPro.TextMeshProUGUI _labelSettings;
        private TMPro.TextMeshProUGUI _labelWelcome;
        
        private Button _btnPlay;
        private TMPro.TextMeshProUGUI _labelPlay;
        
        private Button _btnMoreGames;
        private TMPro.TextMeshProUGUI _labelMoreGames;
        
        private Button _btnExit;
        private TMPro.TextMeshProUGUI _labelExit;

        private RectTransform _mainCanvas;
        /// <summary>
        /// Container under LocationBG; the constructor deletes its children and puts a fresh lobby
        /// prefab instance in it.
        /// </summary>
        private Transform _uiScreenPanel;

        private Button _btnChangePlayer;
        private TMPro.TextMeshProUGUI _labelChangePlayer;


        public ProcessingLobby() : base()
        {
            Debug.Log("ProcessingLobby :ProcessingLobby");
            // Session data is read here only to decide whether the More Games button is shown.
            DataGameSession _sessionData = Toolbox.Get<DataGameSession>();

            _story = ProcessingScene.Default.Get("[UI]/MasterCanvas/ResizebleCanvas/UIE - Story");
            _view = ProcessingScene.Default.Get("[UI]/MasterCanvas/ResizebleCanvas/UIE - Lobby");
            _mainCanvas = ProcessingScene.Default.Get("[UI]/MasterCanvas/ResizebleCanvas/UIE - Lobby/Location_Canvas").GetComponent<RectTransform>();
            _blur = ProcessingScene.Default.Get("[UI]/MasterCanvas/ResizebleCanvas/shadow_blur");
            _uiScreenPanel = ProcessingScene.Default.Get("[UI]/MasterCanvas/ResizebleCanvas/LocationBG/");

            // Shared prefix: every button and label below, the welcome panel included, sits under
            // PanelBottom.
            string boardPath = "[UI]/MasterCanvas/ResizebleCanvas/UIE - Lobby/Location_Canvas/PanelBottom/";

            _btnSettings = ProcessingScene.Default.Get(boardPath + "ButtonSettings").GetComponent<Button>();
            _btnSettings.onClick.AddListener(OnBtnOptions);
            _labelSettings = ProcessingScene.Default.Get(boardPath + "ButtonSettings/label").GetComponent<TMPro.TextMeshProUGUI>();

            _btnPlay = ProcessingScene.Default.Get(boardPath + "ButtonPlay").GetComponent<Button>();
            _btnPlay.onClick.AddListener(OnButtonPlay);
            _labelPlay = ProcessingScene.Default.Get(boardPath + "ButtonPlay/label").GetComponent<TMPro.TextMeshProUGUI>();

            _btnMoreGames = ProcessingScene.Default.Get(boardPath + "ButtonMoreGames").GetComponent<Button>();
            _labelMoreGames = ProcessingScene.Default.Get(boardPath + "ButtonMoreGames/label").GetComponent<TMPro.TextMeshProUGUI>();
            // When bShowMoreGames is false the button is hidden and gets no listener, so
            // OnButtonMoreGames is reachable only when the flag was true at construction.
            if (!_sessionData.bShowMoreGames)
            {
                _btnMoreGames.gameObject.SetActive(false);
            }
            else
            {
                _btnMoreGames.onClick.AddListener(OnButtonMoreGames);
                 _btnMoreGames.gameObject.SetActive(true);
            }

            _btnExit = ProcessingScene.Default.Get(boardPath + "ButtonExit").GetComponent<Button>();
            _btnExit.onClick.AddListener(OnExit);
            _labelExit = ProcessingScene.Default.Get(boardPath + "ButtonExit/label").GetComponent<TMPro.TextMeshProUGUI>();

            _btnChangePlayer = ProcessingScene.Default.Get(boardPath + "Panel_Welcome/ButtonChangePlayer").GetComponent<Button>();
            _btnChangePlayer.onClick.AddListener(OnChangePlayer);
            _labelChangePlayer = ProcessingScene.Default.Get(boardPath + "Panel_Welcome/ButtonChangePlayer/label").GetComponent<TMPro.TextMeshProUGUI>();

            _labelWelcome = ProcessingScene.Default.Get(boardPath + "Panel_Welcome/label").GetComponent<TMPro.TextMeshProUGUI>();

            // Runs only after every label field is resolved, because it writes into all of them.
            UpdateLocalization();

            GameObject _uiScreenPanelPref = Toolbox.Get<DataGameLocations>().prefabLobby;
            // Old children go first so that only one background prefab sits under the panel.
            // Unity's Destroy takes effect at the end of the frame, so for the rest of this frame
            // the old and new instances exist side by side.
            ClearChilds(_uiScreenPanel);
            GameObject.Instantiate(_uiScreenPanelPref, _uiScreenPanel);
                // The new background prefab is in place, so listeners are asked to recompute
                // sizes.
                ProcessingSignals.Send(new SignalUIChange() { tag = SignalUIChange.Tag.RectTransformDimensionsChange });

                // SHOW_ANIMSTORY is handled by this class's SignalUIChange handler, which
                // activates _story and resets its animation.
                if (Toolbox.Get<DataGameSession>().Saves.isNew)
                {
                    ProcessingSignals.Send(new SignalUIChange() { tag = SignalUIChange.Tag.StateChange, Name = "SHOW_ANIMSTORY" });
                }

                // Sent after the story signal; the handler then activates the view, canvas and
                // blur and writes the welcome line.
                ProcessingSignals.Send(new SignalUIChange() { tag = SignalUIChange.Tag.StateChange, Name = "LobbyInterfaceON" });

                // ProcessingResourcesLoad is added only if absent, so building the lobby again
                // does not add a second one. It is in Toolbox before the SignalResourceInit below
                // goes out.
                if (!Toolbox.Contains<ProcessingResourcesLoad>())
                {
                    Toolbox.Add<ProcessingResourcesLoad>();
                }

            // Value carries the stage; ProcessingResourcesLoad uses it to pick the resource name
            // from stringLocations.
            ProcessingSignals.Send(new SignalResourceInit() { tag = SignalResourceInit.Tag.Location, Name = "Location", Value = Toolbox.Get<DataGameSession>().stage });
         
        }

        /// <summary>
        /// Rewrites every label from the current language. The welcome line joins the localized
        /// "welcome" string and the session's PlayerName with one space, so W and N give "W N".
        /// </summary>
        public void UpdateLocalization()
        {
            _labelPlay.text = ProcessingLocalization.Default.GetLocalStringByName("play");
            _labelSettings.text = ProcessingLocalization.Default.GetLocalStringByName("title_options");
            _labelMoreGames.text = ProcessingLocalization.Default.GetLocalStringByName("more_games");
            _labelExit.text = ProcessingLocalization.Default.GetLocalStringByName("exit");
            _labelChangePlayer.text = ProcessingLocalization.Default.GetLocalStringByName("change_player");
            String _charName = Toolbox.Get<DataGameSession>().PlayerName;
            _labelWelcome.text = ProcessingLocalization.Default.GetLocalStringByName("welcome") + " " + _charName;
        }


        /// <summary>
        /// Plays the tap sound and asks for confirmation in a popup, which is added to Toolbox on
        /// first use. The application quits only when the callback result is exactly "Yes"; any
        /// other result leaves it running.
        /// </summary>
        private void OnExit()
        {
            ProcessingSignals.Send(new SignalSoundFX() { tag = SignalSoundFX.Tag.PlaySFX, Name = "ButtonTap" });

            if (!Toolbox.Contains<ProcessingPopupAsk>())
            {
                Toolbox.Add<ProcessingPopupAsk>();
            }
            Toolbox.Get<ProcessingPopupAsk>().Show("exit", "really_quit", result => {
 
                if (result == "Yes") {

                    Toolbox.QuitApplication();

                }
                
            });
        }


        /// <summary>
        /// Unlike the other buttons, this does not add a processing to Toolbox. It sends
        /// ChangePlayerON and then asks for a layout recompute.
        /// </summary>
        private void OnChangePlayer()
        {
            Debug.Log("ProcessingLobby :OnChangePlayer");

            ProcessingSignals.Send(new SignalSoundFX() { tag = SignalSoundFX.Tag.PlaySFX, Name = "ButtonTap" });

            ProcessingSignals.Send(new SignalUIChange() { tag = SignalUIChange.Tag.StateChange, Name = "ChangePlayerON" });
            ProcessingSignals.Send(new SignalUIChange() { tag = SignalUIChange.Tag.RectTransformDimensionsChange });
        }

        /// <summary>
        /// ProcessingSettings is registered before OptionsON is sent; the tap sound plays after it
        /// is added.
        /// </summary>
        private void OnBtnOptions()
        {
            Debug.Log("ProcessingLobby :OnBtnOptions");
            if (!Toolbox.Contains<ProcessingSettings>())
            {
                Toolbox.Add<ProcessingSettings>();
            }

            ProcessingSignals.Send(new SignalSoundFX() { tag = SignalSoundFX.Tag.PlaySFX, Name = "ButtonTap" });
            ProcessingSignals.Send(new SignalUIChange() { tag = SignalUIChange.Tag.StateChange, Name = "OptionsON" });
        }


        /// <summary>
        /// No tap sound is sent here. SignalTapButton records the move from Lobby to Play.
        /// </summary>
        private void OnButtonPlay()
        {
            Debug.Log("ProcessingLobby :OnButtonPlay");
            if (!Toolbox.Contains<ProcessingStoryTale>())
            {
                Toolbox.Add<ProcessingStoryTale>();
            }

            ProcessingSignals.Send(new SignalTapButton() {tag = SignalTapButton.Tag.ButtonPlay, Name ="ButtonPlay" , From ="Lobby" , To="Play" });
            // StoryShowON goes out before LobbyInterfaceOFF. The handler then hides _view and
            // _mainCanvas and leaves the blur as it is.
            ProcessingSignals.Send(new SignalUIChange() { tag = SignalUIChange.Tag.StateChange, Name = "StoryShowON" });
   
     
           ProcessingSignals.Send(new SignalUIChange() { tag = SignalUIChange.Tag.StateChange, Name = "LobbyInterfaceOFF" });
        }


        /// <summary>
        /// Only reached when the constructor attached this listener, that is, when bShowMoreGames
        /// was true.
        /// </summary>
        private void OnButtonMoreGames()
        {
            Debug.Log("ProcessingLobby :OnButtonMoreGames");

            if (!Toolbox.Contains<ProcessingMoreGames>())
            {
                Toolbox.Add<ProcessingMoreGames>();
            }

            ProcessingSignals.Send(new SignalSoundFX() { tag = SignalSoundFX.Tag.PlaySFX, Name = "ButtonTap" });
            ProcessingSignals.Send(new SignalUIChange() { tag = SignalUIChange.Tag.StateChange, Name = "MoreGamesON" });

            
        }


        public void HandleSignal(SignalUpdateGameSession arg)
        {
            DataGameSession session = Toolbox.Get<DataGameSession>();

            switch (arg.tag)
            {
                case SignalUpdateGameSession.Tag.UpdateName:

                    if (arg.Name == "ServerWaitOFF")
                {
                }
                else if (arg.Name == "ServerWaitON")
                {
                }
                    break;
              }

        }


        /// <summary>
        /// Only the StateChange tag is handled, and names are compared exactly. Any other tag or
        /// name leaves the UI unchanged.
        /// </summary>
        public void HandleSignal(SignalUIChange arg)
        {
            String name = arg.Name;

            switch (arg.tag)
            {

                case SignalUIChange.Tag.StateChange:

                    if (name == "LobbyInterfaceOFF")
                    {
                        // Turning the lobby off leaves the blur untouched, while turning it on
                        // below forces the blur on.
                        _view.gameObject.SetActive(false);
                        _mainCanvas.gameObject.SetActive(false);
                    }
                    else if (name == "LobbyInterfaceON")
                    {

                        _view.gameObject.SetActive(true);
                        _mainCanvas.gameObject.SetActive(true);
                        _blur.gameObject.SetActive(true);
                        // The welcome line is rebuilt on every show so that a changed PlayerName
                        // appears. UpdateLobby does the same without toggling anything.
                        String _charName = Toolbox.Get<DataGameSession>().PlayerName;
                        _labelWelcome.text = ProcessingLocalization.Default.GetLocalStringByName("welcome") + " " + _charName;
                    }
                    else if (name == "UpdateLobby")
                    {
                        String _charName = Toolbox.Get<DataGameSession>().PlayerName;
                        _labelWelcome.text = ProcessingLocalization.Default.GetLocalStringByName("welcome") + " " + _charName; ;

                    }
                    else if (name == "SHOW_ANIMSTORY")
                    {
                        Debug.Log("ProcessingLobby : HandleSignal : Tag.StateChange  name: SHOW_ANIMSTORY!!!!!!");
                        _story.gameObject.SetActive(true);
                        // _story must carry an AnimStoryReset component; the animation replays
                        // from its start each time it is shown.
                        _story.GetComponent<AnimStoryReset>().ResetAnimation();
                    }
                    else if (name == "HIDE_ANIMSTORY")
                    {

                        Debug.Log("ProcessingLobby : HandleSignal : Tag.StateChange  name: HIDE_ANIMSTORY!!!!!!");
                        _story.gameObject.SetActive(false);
                        // After the story is hidden, a SetPlayer signal with PlayerFirst is sent.
                        ProcessingSignals.Send(new SignalUIChange() { tag = SignalUIChange.Tag.SetPlayer, Name = "PlayerFirst" });
                    }


                    else if (name == "BlurON")
                    {
                        _blur.gameObject.SetActive(true);
                    }
                    else if (name == "BlurOFF")
                    {

                        _blur.gameObject.SetActive(false);

                    }
                    break;

            }
        }

        /// <summary>
        /// Clears the listeners on all five buttons; their GameObjects stay in the scene.
        /// </summary>
        protected override void OnDispose()
        {
            _btnSettings.onClick.RemoveAllListeners();
            _btnPlay.onClick.RemoveAllListeners();
            _btnMoreGames.onClick.RemoveAllListeners();
            _btnExit.onClick.RemoveAllListeners();
            _btnChangePlayer.onClick.RemoveAllListeners();
        }


        /// <summary>
        /// Destroys every direct child of target. Since Destroy is deferred to the end of the
        /// frame, enumerating the children while destroying them does not disturb the loop.
        /// </summary>
        private void ClearChilds(Transform target)
        {
            foreach (Transform child in target)
            {
                GameObject.Destroy(child.gameObject);
            }
        }
    }




}
