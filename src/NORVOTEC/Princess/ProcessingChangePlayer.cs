/*
 * Runs the player-profile popup. UpdateView rebuilds the panel from session.Saves: one button per
 * slot with the current one selected, plus a "NEW" button while fewer than six slots exist.
 * SetPlayer signals select, delete or create profiles; deletion waits for ProcessingPopupAsk with
 * the index held in _storedIDX, and creation goes through ProcessingPopupNewProfile into OnNew, or
 * OnFirstNew when no saves exist. Closing with OK sends save, hide and location signals, and opens
 * the story animation when a new profile was made.
 */
using NORVOTEC.Data;
using NORVOTEC.Data.Solitaire;
using NORVOTEC.Signals;
using Processings.UI;
using Processings.UI.Popup;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace NORVOTEC.Princess
{
    public class ProcessingChangePlayer : ProcessingBase, ILocalization,
         IReceive<SignalUIChange>
    {
        Transform _uiPopupsLayer;
        private Transform _panel;
        private Button _btnOK;
        private TextMeshProUGUI _labelBtnOK;
        private TextMeshProUGUI _labelTitle;
        /// <summary>
        /// Carries the slot index from a PlayerDelete request to the OnDelete callback; a second
        /// request before the answer replaces it.
        /// </summary>
        int _storedIDX;
        /// <summary>
        /// Set when PlayerNew opens the name popup, cleared if that popup is cancelled, and read
        /// and cleared by OnBtnClose.
        /// </summary>
        bool _isNewPlayer;

        public ProcessingChangePlayer()
        {
            Debug.Log("ProcessingChangePlayer :ProcessingSettings");
            SetupUI();
        }

        void SetupUI()
        {
            Debug.Log("ProcessingChangePlayer :SetupUI");

            _uiPopupsLayer = ProcessingScene.Default.Get("[UI]/MasterCanvas/ResizebleCanvas/UIE - ChangePlayer/");

            string path = "[UI]/MasterCanvas/ResizebleCanvas/UIE - ChangePlayer/Popup/PanelBG";

            _panel = ProcessingScene.Default.Get(path+"/Panel");
            _labelTitle = ProcessingScene.Default.Get(path + "/Title/label").GetComponent<TextMeshProUGUI>();

            _btnOK = ProcessingScene.Default.Get(path + "/ButtonOK").GetComponent<Button>();
            _labelBtnOK = ProcessingScene.Default.Get(path + "/ButtonOK/label").GetComponent<TextMeshProUGUI>();

            AddListeners();
            UpdateView();
            UpdateLocalization();
        }

        void AddListeners()
        {
            _btnOK.onClick.AddListener(OnBtnClose);
        }

        void OnBtnClose()
        {
            Debug.Log("ProcessingSettings OnBtnClose");

            ProcessingSignals.Send(new SignalSoundFX() { tag = SignalSoundFX.Tag.PlaySFX, Name = "ButtonTap" });
            // StateSaveData goes out before the popup hides, and the location signal carries the
            // stage of whichever profile is now loaded in the session.
            ProcessingSignals.Send(new SignalUIChange() { tag = Tag.StateSaveData });
            ProcessingSignals.Send(new SignalUIChange() { tag = Tag.StateChange, Name = "ChangePlayerOFF" });
            ProcessingSignals.Send(new SignalResourceInit() { tag = SignalResourceInit.Tag.Location, Name="Location",Value= Toolbox.Get<DataGameSession>().stage });

            // Only the PlayerNew path sets the flag, so profiles made through OnFirstNew do not
            // start the story animation here.
            if(_isNewPlayer)
            {
                _isNewPlayer = false;

                Toolbox.Get<DataGameSession>().Saves.isNew = true;

                ProcessingSignals.Send(new SignalUIChange() { tag = Tag.StateChange, Name = "SHOW_ANIMSTORY" });
            }

        }

        void UpdateView()
        {
            DataGameSettings settings = Toolbox.Get<DataGameSettings>();

            // Old buttons are destroyed at the end of the frame, so for that frame they sit in the
            // panel beside the new ones.
            ClearChilds(_panel);

            DataGameSession session = Toolbox.Get<DataGameSession>();
            List<DataSaveSlot> slots = session.Saves.Saves;
            int current = session.Saves.currentSlot;
            int count = slots.Count;
            for (int i = 0; i < count; i++)
            {
                // slotIDX is the index into Saves at the time of the rebuild, so each delete or
                // add is followed by UpdateView to keep button indices in step with the list.
                ButtonPlayerSelect player = Object.Instantiate(session.buttonPlayer, _panel).GetComponent<ButtonPlayerSelect>();
                player.slotIDX = i;
                player.labelName.text = slots[i].Name;
                if(i == current)
                {
                    player.isSelected = true;
                }
                else
                {
                    player.isSelected = false;
                }
                player.IsNew = false;
                player.UpdateView();
            }

            // The NEW button takes index count, one past the last slot. With 4 slots the buttons
            // get 0 to 3 and NEW gets 4; with 6 or more no NEW button appears.
            if(count<6)
            {
                ButtonPlayerSelect player = Object.Instantiate(session.buttonPlayer, _panel).GetComponent<ButtonPlayerSelect>();
                player.slotIDX = count;
                player.labelName.text = "NEW";
                player.isSelected = false;
                player.IsNew = true;
                player.UpdateView();
            }
        }

        public void UpdateLocalization()
        {
            _labelTitle.text = ProcessingLocalization.Default.GetLocalStringByName("change_player");
            _labelBtnOK.text = ProcessingLocalization.Default.GetLocalStringByName("ok");
        }

        public void HandleSignal(SignalUIChange arg)
        {
            DataGameSession session = Toolbox.Get<DataGameSession>();
            switch (arg.tag)
            {
                case Tag.StateChange:
                    {
                        if (arg.Name == "ChangePlayerON")
                        {
                            UpdateView();
                            _uiPopupsLayer.gameObject.SetActive(true);
                        }
                        else if (arg.Name == "ChangePlayerOFF")
                        {                         
                            _uiPopupsLayer.gameObject.SetActive(false);
                        }
                    }
                    break;
                case SignalUIChange.Tag.SetPlayer:
                    {
                        if (arg.Name == "PlayerSelect")
                        {
                            // arg.Value must be a valid index into Saves; the slot's name, stage,
                            // level and storyline are copied into the session, then the list is
                            // redrawn to move the selection.
                            session.Saves.currentSlot = arg.Value;
                            session.PlayerName = session.Saves.Saves[arg.Value].Name;
                            session.stage = session.Saves.Saves[arg.Value].Stage;
                            session.level = session.Saves.Saves[arg.Value].Level;
                            session.storyLine = session.Saves.Saves[arg.Value].StoryLine;

                            UpdateView();
                        }
                        else if (arg.Name == "PlayerDelete")
                        {
                            _storedIDX = arg.Value;
                            Toolbox.Get<ProcessingPopupAsk>().Show("delete", "really", OnDelete);
                        }
                        else if(arg.Name == "PlayerNew")
                        {
                            _isNewPlayer = true;

                            Toolbox.Get<ProcessingPopupNewProfile>().Show(OnNew);
                        }
                        else if(arg.Name == "PlayerFirst")
                        {
                            // With any save present, PlayerFirst does nothing.
                            if(session.Saves.Saves.Count==0)
                            {
                                UpdateView();
                                Toolbox.Get<ProcessingPopupNewProfile>().Show(OnFirstNew);
                            }
                        }
                    }
                    break;
            }
        }

        private void OnDelete(string result)
        {
            // Any answer other than "Yes" leaves the saves untouched.
            if (result != "Yes")
                return;

            Toolbox.Get<DataGameSession>().Saves.Delete(_storedIDX);
            UpdateView();
        }

        private void OnFirstNew(string result)
        {
            // An empty name or "No" becomes the localized "guest" name, so this path always goes
            // on to create a profile, then hides this popup and shows the lobby without going
            // through OnBtnClose and its save and location signals.
            if(result == "" || result == "No")
            {
                result = ProcessingLocalization.Default.GetLocalStringByName("guest");
            }
            OnNew(result);
            ProcessingSignals.Send(new SignalUIChange() { tag = Tag.StateChange, Name = "ChangePlayerOFF" });
            ProcessingSignals.Send(new SignalUIChange() { tag = Tag.StateChange, Name = "LobbyInterfaceON" });
        }

        private void OnNew(string result)
        {
            // An empty name or "No" counts as cancel and clears _isNewPlayer, so closing will not
            // start the story animation.
            if (result == "" || result == "No")
            {
                _isNewPlayer = false;
                return;
            }

            DataGameSession session = Toolbox.Get<DataGameSession>();
            DataSaveSlot slot = new DataSaveSlot();
            slot.Name = result;
            slot.Stage = 0;
            slot.Level = 0;
            slot.StoryLine = 0;


            // The session switches to the new profile's name and zeroed progress in the same step
            // that builds the slot.
            session.PlayerName = result;
            session.stage = 0;
            session.level = 0;
            session.storyLine = 0;

            // Wildcard limit and current wildcards are read from GameMaster.my_GameMaster, and
            // boosters from the session's listGameBoosters.
            slot.WildCard_MaxCount = GameMaster.my_GameMaster.max_number_of_wildcards;
            slot.WildCards = GameMaster.my_GameMaster.wild_cards;

           
            slot.GameBoosters=  Toolbox.Get<DataGameSession>().listGameBoosters;
            session.Saves.Add(slot);
            UpdateView();

            ProcessingSignals.Send(new SignalUIChange() { tag = Tag.StateChange, Name = "UpdateLobby" });
        }

        protected override void OnDispose()
        {
           
        }

        void ClearChilds(Transform target)
        {
            foreach (Transform child in target)
            {
                Object.Destroy(child.gameObject);
            }
        }
    }
}
