/*
 * Builds and tears down the playing field for one level. On StateStart it ensures the game-field
 * processing exists and writes stage and level into the session. It then creates the session's
 * deck prefab under the game-field layer and swaps the deck's placeholder board for the level's
 * own board prefab. Finally it initializes the deck and sends BlurON and GameFieldON. StateEnd
 * destroys the created field. Only the most recent field instance is kept in _uiPanelField.
 */
using NORVOTEC.Data;
using NORVOTEC.Signals;
using NORVOTEC.Solitaire.Data;
using QuickEngine.Extensions;
using UnityEngine;
using DataGameSession = NORVOTEC.Data.DataGameSession;

namespace NORVOTEC.Princess
{
    /// <summary>
    /// Builds a level's board inside the game field on StateStart, and destroys it on StateEnd.
    /// </summary>
    public class ProcessingLevelsManager : ProcessingBase, IReceive<SignalLevelManager>
    {
        #region Fields
        
        private Transform _uiPopupsLayer;          // UIE - PopupSelectLocation
        private Transform _uiPopupPanel;           // Panel_Levels_Select
        private Transform _uiGameField;            // UIE - GameField
        
        private Deck _uiDeck;
        /// <summary>
        /// The most recently created field. StateEnd destroys whatever instance this holds at that
        /// time.
        /// </summary>
        private GameObject _uiPanelField;          // Игровое поле
        
        private DataGameLocations _dataGameLocations;
        private DataGameSession _dataSession;
        
        #endregion
        
        #region Constructor
        public ProcessingLevelsManager()
        {
            Debug.Log($"ProcessingLevelsManager :ProcessingLevelsManager");
            
            // Both data objects are fetched once at construction and reused for every level start.
            _dataGameLocations = Toolbox.Get<DataGameLocations>();
            _dataSession = Toolbox.Get<DataGameSession>();
            
            SetupUI();
        }

        #endregion
        
        #region Setup

        private void SetupUI()
        {
            Debug.Log($"ProcessingLevelsManager :SetupUI");
            
            
            _uiPopupsLayer = ProcessingScene.Default.Get($"[UI]/MasterCanvas/ResizebleCanvas/UIE - PopupSelectLocation/");
            _uiPopupPanel = ProcessingScene.Default.Get($"[UI]/MasterCanvas/ResizebleCanvas/UIE - PopupSelectLocation/Panel_Levels_Select");
            _uiGameField = ProcessingScene.Default.Get($"[UI]/MasterCanvas/ResizebleCanvas/UIE - GameField/");
        }
        
        #endregion

        #region Handling Signals
        
        public void HandleSignal(SignalLevelManager arg)
        {
            Debug.Log($"ProcessingLevelsManager :HandleSignal SignalLevelManager");
            
            switch (arg.tag)
            {
                // Старт уровня на поле
                case Tag.StateStart:
                {
                    // Adds the game-field processing to the Toolbox, if missing, before
                    // GameFieldON is sent at the end of this case.
                    if (!Toolbox.Contains<ProcessingGameField>())
                    {
                        Toolbox.Add<ProcessingGameField>();
                    }

                    var _session = Toolbox.Get<DataGameSession>();

                    Debug.Log($"SignalLevelManager <color=green>Start:</color> Stage: {arg.Stage} Level: {arg.Level}");
                    Debug.Log($"<color=yellow>DataGameSession</color> level: {_session.level}, stage: {_session.stage}, storyline: {_session.storyLine}");

                    _session.stage = arg.Stage;
                    _session.level = arg.Level;

                    // The deck prefab is created as a child of the game-field layer. The Deck
                    // component is then found on its child named "Deck".
                    _uiPanelField = Object.Instantiate(_dataSession.deckPrefab, _uiGameField);
                    
                    _uiDeck = _uiPanelField.transform.Find("Deck").GetComponent<Deck>();
                    var board_empty = _uiDeck.board; 
                    // Board settings are indexed first by stage, then by level. A stage or level
                    // outside those collections fails here, before any board is built.
                    var boardTable = _dataGameLocations.dataLocations[arg.Stage].location.boards_preferences[arg.Level];

                    _uiDeck.deck_card_left = boardTable.deck_card_left;
                    // The level board is placed at the placeholder's position and parented under
                    // the field. The placeholder is then destroyed, and the deck's board reference
                    // is swapped before Init, so Init works on the level board.
                    var board_Level = Object.Instantiate(boardTable.board_prefab, board_empty.position, Quaternion.identity);
                    board_Level.transform.SetParent(_uiPanelField.transform);
                    Object.Destroy(board_empty.gameObject);
                    
                    _uiDeck.board = board_Level.transform;
                    
                    board_Level.transform.SetScale(200);
                    _uiDeck.Init();
                    
                    // Обнуление выбранного бустера на игровом поле
                    Toolbox.Get<DataGameSession>().currentPickableItem = ItemType.none;

                    // BlurON is sent first. GameFieldON then shows the field layer and sets the
                    // player state in the game-field processing.
                    ProcessingSignals.Send(new SignalUIChange { tag = Tag.StateChange, Name = "BlurON" });
                    ProcessingSignals.Send(new SignalUIChange { tag = Tag.StateSetup, Name = "GameFieldON" });
                    break;
                }
                
                case Tag.StateEnd:
                    Debug.Log($"ProcessingLevelsManager :SignalLevelManager StateEnd");
                    // Destroys the field instance. The level board, parented under it, goes with
                    // it.
                    Object.Destroy(_uiPanelField);
                    break;
            }
        }
        
        #endregion
    }
}
