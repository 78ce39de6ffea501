/*
 * Runs the in-game field UI. On construction it finds the field panels, the three on-screen
 * booster widgets, the particle effect and the menu button by scene path, then reacts to UI-change
 * and booster-activate signals. A small state value (none, player, item selected, booster
 * selected) changes as the field is shown or hidden and as tool or booster cursors are set up or
 * ended. The sword booster uses that state to decide between arming and cancelling. Booster meters
 * live in the session's listGameBoosters: this class changes them on combos and on use, and copies
 * entries 0, 1 and 2 into the three widgets. While a cursor is shown, Tick moves it to follow the
 * mouse.
 */
using NORVOTEC.Data.Solitaire;
using NORVOTEC.Global.States;
using NORVOTEC.Signals;
using NORVOTEC.Solitaire.Data;
using NORVOTEC.UIActors.Solitaire;
using QuickEngine.Extensions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DataGameSession = NORVOTEC.Data.DataGameSession;

namespace NORVOTEC.Princess
{
    /// <summary>
    /// Receives UI-change and booster signals, and is ticked so a shown cursor can follow the
    /// mouse.
    /// </summary>
    public class ProcessingGameField : ProcessingBase, IReceive<SignalUIChange>, IReceive<SignalBonusActivate>, ITick
    {
        #region Fields

        /// <summary>
        /// Root of the game-field UI. GameFieldON activates it and GameFieldOFF deactivates it.
        /// </summary>
        private Transform _uiPopupsLayer;          // UIE - GameField
        private Transform _uiPanelField;           // Field
        private Transform _uiPanelGameScreen;      // GameScreen
        private Transform _uiPanelCursorArea;      // CursorArea
        
        private PartclesPlay _particlesPlay;       // GameScreen::Particles
        
        /// <summary>
        /// The cursor object created under the cursor area. It is null while no cursor is shown.
        /// </summary>
        private GameObject _cursor;

        private UIActorBoosterOnScreen _uiBooster01;        // Booster_01
        private UIActorBoosterOnScreen _uiBooster02;        // Booster_02
        private UIActorBoosterOnScreen _uiBooster03;        // Booster_03
        
        /// <summary>
        /// Gates Tick. ShowCursor sets it to true and HideCursor sets it to false.
        /// </summary>
        private bool _isCursor;
        private Camera _worldCamera;
        
        private Button _btnMenu;
        private TextMeshProUGUI _labelBtnMenu;
        
        #endregion
        
        #region for Booster solutions

        /// <summary>
        /// Decides how a sword press is handled: PLAYER arms it and BOOSTER_SELECTED cancels it.
        /// Other states ignore the press.
        /// </summary>
        private StateGame _state;
        /// <summary>
        /// The widget that armed the sword, kept so the destroy_one DestroyCard signal can refresh
        /// that widget. It is cleared after that refresh or when the sword is cancelled.
        /// </summary>
        private UIActorBoosterOnScreen _booster;

        #endregion
        /// <summary>
        /// UI lookup runs here, so every scene path used in SetupUI must already exist when the
        /// class is created.
        /// </summary>
        public ProcessingGameField()
        {
            Debug.Log($"ProcessingGameField :ProcessingGameField");

            _isCursor = false;
            
            _state = StateGame.NONE;
            _booster = null;
            
            SetupUI();
        }
        
        #region Setup

        private void SetupUI()
        {
            Debug.Log($"ProcessingGameField :SetupUI");
            // Kept for Tick, which converts the mouse position through this camera.
            _worldCamera = Camera.main;

            _uiPopupsLayer = ProcessingScene.Default.Get($"[UI]/MasterCanvas/ResizebleCanvas/UIE - GameField/");
            _uiPanelField = ProcessingScene.Default.Get($"[UI]/MasterCanvas/ResizebleCanvas/UIE - GameField/Field");
            _uiPanelCursorArea = ProcessingScene.Default.Get($"[UI]/MasterCanvas/ResizebleCanvas/UIE - GameField/CursorArea");
            
            const string key = "[UI]/MasterCanvas/ResizebleCanvas/UIE - GameField/GameScreen";
            _uiPanelGameScreen = ProcessingScene.Default.Get(key);
            
            _uiBooster01 = ProcessingScene.Default.Get(key + "/Booster_01").GetComponent<UIActorBoosterOnScreen>();
            _uiBooster02 = ProcessingScene.Default.Get(key + "/Booster_02").GetComponent<UIActorBoosterOnScreen>();
            _uiBooster03 = ProcessingScene.Default.Get(key + "/Booster_03").GetComponent<UIActorBoosterOnScreen>();
            
            _particlesPlay = ProcessingScene.Default.Get(key + "/Particles").GetComponent<PartclesPlay>();
            // Stays hidden until the first finished combo activates it.
            _particlesPlay.gameObject.SetActive(false);

            _btnMenu = ProcessingScene.Default.Get(key + "/Menu").GetComponent<Button>();
            _labelBtnMenu = ProcessingScene.Default.Get(key + "/Menu/label").GetComponent<TextMeshProUGUI>();
            _btnMenu.onClick.AddListener(OnMenu);
        }
        
        /// <summary>
        /// Plays the tap sound and sends GameFieldOFF, which hides this field and sets the state to
        /// NONE. It adds the pause processing to the Toolbox if it is missing, then sends
        /// PopupPauseON.
        /// </summary>
        private void OnMenu()
        {
            ProcessingSignals.Send(new SignalSoundFX { tag = SignalSoundFX.Tag.PlaySFX, Name = "ButtonTap" });
            ProcessingSignals.Send(new SignalUIChange { tag = Tag.StateEnd, Name = "GameFieldOFF" });
            
            if (!Toolbox.Contains<ProcessingPopupPause>())
            {
                Toolbox.Add<ProcessingPopupPause>();
            }
            
            ProcessingSignals.Send(new SignalUIChange { tag = Tag.StateChange, Name = "PopupPauseON" });
        }

        #endregion
        
        #region Handling Signals

        /// <summary>
        /// Dispatches on tag and then on name. Any name not listed falls through with no effect.
        /// </summary>
        public void HandleSignal(SignalUIChange arg)
        {
            switch (arg.tag)
            {
                case Tag.DestroyCard:
                    /* Удаление выбранной карты
                     *  действие перд удаление карты
                     */
                    if (arg.Name == "destroy_one")
                    {
                        // Reads the meter at the index of the widget that armed the sword and
                        // refreshes only that widget. _booster must have been set by the sword arm
                        // step.
                        int i = _booster.dataBooster.index;
                        var list = Toolbox.Get<DataGameSession>().listGameBoosters;
                        _booster.UpdateData(list[i].currentScore, list[i].targetScore);
                        
                        _booster = null;
                    }
                    break;

                case Tag.Pickable:
                    UpdatePickable(arg.Name);
                    break;
                
                case Tag.StateUpdate:
                    // Обновление данных о бустерах
                    if (arg.Name == "GameFieldBOOSTERS")
                    {
                        Debug.Log($"ProcessingGameField HandleSignal:SignalUIChange:Tag.StateSetup GameFieldBOOSTERS");
                        
                        UpdateUIBoosters();
                        
                        Debug.Log($"---ProcessingGameField HandleSignal:SignalUIChange:Tag.StateSetup GameFieldBOOSTERS");
                    }
                    break;
                
                case Tag.StateSetup:
                    
                    switch (arg.Name)
                    {
                        // Состояние игрового поля : Вкл
                        case "GameFieldON":
                            // The label is localized again each time the field is shown.
                            _labelBtnMenu.text = ProcessingLocalization.Default.GetLocalStringByName("menu");
                            
                            _uiPopupsLayer.gameObject.SetActive(true);
                            // PLAYER is the state from which a sword press arms the sword.
                            _state = StateGame.PLAYER;
                            break;

                        // Курсор при использовании Топора
                        case "CursorAxe":
                            // The cursor prefabs come from DataGameLocations. Axe and Key set
                            // ITEM_SELECTED. The sword sets BOOSTER_SELECTED, so the next sword
                            // press cancels it.
                            ShowCursor(Toolbox.Get<DataGameLocations>().prefabAxe);
                            _state = StateGame.ITEM_SELECTED;
                            break;
                        
                        // Курсор при использовании Отмычек
                        case "CursorKey":
                            ShowCursor(Toolbox.Get<DataGameLocations>().prefabKey);
                            _state = StateGame.ITEM_SELECTED;
                            break;

                        // Курсор при использовании бустера Меч
                        case "CursorSword":
                            ShowCursor(Toolbox.Get<DataGameLocations>().prefabSword);
                            _state = StateGame.BOOSTER_SELECTED;
                            break;
                        
                        default:
                            break;
                    }
                    break;
                
                case Tag.StateEnd:
                    
                    switch (arg.Name)
                    {
                        case "GameFieldOFF":
                            _uiPopupsLayer.gameObject.SetActive(false);
                            _state = StateGame.NONE;
                            break;
                        
                        case "CursorAxe":
                        case "CursorKey":
                        case "CursorSword":
                            // Ending any of the three cursors hides it and returns to PLAYER.
                            HideCursor();
                            _state = StateGame.PLAYER;
                            break;
                        
                        default:
                            break;
                    }
                    break;
                
                case Tag.StateChange:
                    if (arg.Name == "CardRemoved")
                    {
                        Debug.Log($"CardRemoved");
                        
                        // Returns early, so none of the name checks below run for CardRemoved.
                        UpdateUIBoosters();
                        _state = StateGame.PLAYER;
                        return;
                    }
                    
                    if (arg.Name == "ComboStart")
                    {
                        Debug.Log($"ComboStart");
                    }

                    if (arg.Name == "ComboFinish")
                    {
                        Debug.Log($"ComboFinis: {arg.Value}");
                        // Adds the combo value to each meter that is not yet full and clamps it at
                        // its target. Example: current 8, target 10, value 5 gives 13, clamped to
                        // 10. A meter already at 10 is skipped.
                        var list = Toolbox.Get<DataGameSession>().listGameBoosters;
                        for (int i = 0; i < list.Count; i++)
                        {
                            if(list[i].currentScore >= list[i].targetScore) continue;
                            
                            list[i].currentScore += arg.Value;
                            
                            if(list[i].currentScore > list[i].targetScore) list[i].currentScore = list[i].targetScore;
                        }

                        UpdateUIBoosters();
                        OnParticleStart();
                    }

                    if (arg.Name == "EndScreenQuit")
                    {
                        // Hides the field, then opens the lobby. The return skips the
                        // EndScreenContinue check.
                        ProcessingSignals.Send(new SignalUIChange { tag = Tag.StateEnd, Name = "GameFieldOFF" });
                        ProcessingSignals.Send(new SignalUIChange { tag = Tag.StateChange, Name = "LobbyInterfaceON" });
                        return;
                    }
                    
                    if (arg.Name == "EndScreenContinue")
                    {
                        ProcessingSignals.Send(new SignalUIChange { tag = Tag.StateEnd, Name = "GameFieldOFF" });
                        ProcessingSignals.Send(new SignalUIChange { tag = Tag.StateChange, Name = "StoryShowON" });
                    }
                    
                    break;
                
                default:
                    break;
            }
        }
        
        /// <summary>
        /// Resets the pickable item to none, then casts 0 to n-1 to ItemType and keeps the first
        /// value whose name equals Name exactly (case-sensitive). A Name that matches nothing
        /// leaves none. This depends on the enum's values running from 0 with no gaps.
        /// </summary>
        private void UpdatePickable(string Name)
        {
            var n = typeof(ItemType).GetEnumValues().Length;
            Toolbox.Get<DataGameSession>().currentPickableItem = ItemType.none;
            for (int i = 0; i < n; i++)
            {
                var pickable = (ItemType)i;
                if(pickable.ToString() != Name) continue;
                
                Toolbox.Get<DataGameSession>().currentPickableItem = pickable;
                return;
            }
        }

        /// <summary>
        /// Destroys every child of the cursor area, not only _cursor.
        /// </summary>
        private void HideCursor()
        {
            _isCursor = false;
            
            ClearChilds(_uiPanelCursorArea);
            _cursor = null;
        }
        
        /// <summary>
        /// Replaces any existing cursor. Unity's Object.Destroy takes effect at the end of the
        /// frame, so the old child lingers until then beside the new one.
        /// </summary>
        private void ShowCursor(GameObject prefab)
        {
            if (_cursor != null)
            {
                ClearChilds(_uiPanelCursorArea);
                _cursor = null;
            }

            _cursor = Object.Instantiate(prefab, _uiPanelCursorArea);
            
            _isCursor = true;
        }

        #endregion

        #region Handling Bousts Signals

        /// <summary>
        /// Handles booster widget refresh requests and booster presses.
        /// </summary>
        public void HandleSignal(SignalBonusActivate arg)
        {
            switch (arg.tag)
            {
                case Tag.StateSetup:
                    // Refreshes only the widget that sent the signal, using the meter at that
                    // widget's index.
                    if (arg.Name != "BoosterUpdate") return;
                    
                    Debug.Log($"ProcessingGameField :HandleSignal SignalBonusActivate StateSetup BoosterUpdate");
                    
                    int i = arg.actor.dataBooster.index;
                    var list = Toolbox.Get<DataGameSession>().listGameBoosters;
                    
                    arg.actor.UpdateData(list[i].currentScore, list[i].targetScore);
                    
                    break;
                case Tag.StateBoosterSelect:
                    if (arg.Name != "Bonus") return;
                    // Presses are ignored once the game has ended or while the player cannot move.
                    if (Deck.this_deck.game_end || !Deck.this_deck.player_can_move) return;

                    var listGameBoosters = Toolbox.Get<DataGameSession>().listGameBoosters;
                    
                    // Each bonus type resets a fixed meter: sword 0, destroy_some_card 1, shuffle
                    // 2. This matches the order of the three widgets.
                    switch (arg.actor.dataBooster.bonusType)
                    {
                        case DataBoosterOnScreen.TypeBonus.destroy_one: // Меч
                            
                            if (_state == StateGame.PLAYER)
                            {
                                // Resets the sword meter as soon as it is armed, so cancelling it
                                // afterwards does not give the charge back; the cancel shows it.
                                listGameBoosters[0].currentScore = 0;
                                Deck.this_deck.current_bonus_selected = Deck.bonus_type.destroy_one;
                                _booster = arg.actor;
                                ProcessingSignals.Send(new SignalUIChange { tag = Tag.StateSetup, Name = "CursorSword" });
                            }
                            else if (_state == StateGame.BOOSTER_SELECTED)
                            {
                                // Cancelling clears the bonus selection and refreshes the widgets,
                                // which show the meter already reset on arming. It then sends
                                // CursorSword StateEnd, which hides the cursor and returns to
                                // PLAYER.
                                Deck.this_deck.current_bonus_selected = Deck.bonus_type.none;
                                _booster = null;
                                UpdateUIBoosters();
                                
                                ProcessingSignals.Send(new SignalUIChange { tag = Tag.StateEnd, Name = "CursorSword" });
                            }
                            
                            break;
                        
                        case DataBoosterOnScreen.TypeBonus.destroy_some_card: // Отмычка на закрытые карты
                            
                            listGameBoosters[1].currentScore = 0;
                            // The undo score, last move and undo button are cleared before the
                            // cards are destroyed. As a result, no previous move is recorded for
                            // undo after the bonus.
                            Deck.this_deck.undo_previous_score = 0;
                            Deck.this_deck.current_last_move = Deck.last_move.none;
                            Deck.this_deck.Update_undo_button(false);
                            // The number of cards comes from the deck's
                            // destroy_some_card_quantity.
                            Deck.this_deck.Destroy_n_casual_cards(Deck.this_deck.destroy_some_card_quantity);
                            UpdateUIBoosters();
                            
                            break;
                        
                        case DataBoosterOnScreen.TypeBonus.shuffle:
                            listGameBoosters[2].currentScore = 0;
                            // The shuffle clears undo in the same way before shuffling.
                            Deck.this_deck.undo_previous_score = 0;
                            Deck.this_deck.current_last_move = Deck.last_move.none;
                            Deck.this_deck.Update_undo_button(false);
                            Deck.this_deck.Bonus_Shuffle();
                            UpdateUIBoosters();
                            
                            break;
                        
                        default:
                            break;
                    }
                    break;
            }
        }
        
        /// <summary>
        /// Needs at least three session boosters. Widget n shows entry n-1.
        /// </summary>
        private void UpdateUIBoosters()
        {
            var list = Toolbox.Get<DataGameSession>().listGameBoosters;
            
            _uiBooster01.UpdateData(list[0].currentScore, list[0].targetScore);
            _uiBooster02.UpdateData(list[1].currentScore, list[1].targetScore);
            _uiBooster03.UpdateData(list[2].currentScore, list[2].targetScore);
        }
        
        #endregion

        #region Particles

        /// <summary>
        /// Activates and plays the particles, then schedules the stop with Timer.Add(3, ...). The
        /// object stays active after the stop.
        /// </summary>
        private void OnParticleStart()
        {
            _particlesPlay.gameObject.SetActive(true);
            _particlesPlay.PlayAll();
            
            Timer.Add(3, OnPartticleEnd);
        }

        private void OnPartticleEnd()
        {
            _particlesPlay.StopAll();
        }

        #endregion

        #region Cursor Behavior
        
        /// <summary>
        /// Turns the mouse screen position into a local point in the cursor area's rectangle
        /// through the world camera. It converts that point back to world space and places the
        /// cursor there. The cursor area must be a RectTransform.
        /// </summary>
        public void Tick()
        {
            if (!_isCursor) return;
            if (_cursor == null) return;
            
            RectTransformUtility.ScreenPointToLocalPointInRectangle((_uiPanelCursorArea.transform as RectTransform),
                Input.mousePosition, _worldCamera, out var local);

            Vector3 point = _uiPanelCursorArea.transform.TransformPoint(local);
            
            _cursor.transform.position = point;
        }
        
        #endregion
        
        #region Help Methods

        /// <summary>
        /// Destroys each child's GameObject. The actual removal happens at the end of the frame, so
        /// iterating the children while destroying them works.
        /// </summary>
        private void ClearChilds(Transform target)
        {
            foreach(Transform child in target)
            {
                Object.Destroy(child.gameObject);
            }
        }
        
        #endregion
    }
}
