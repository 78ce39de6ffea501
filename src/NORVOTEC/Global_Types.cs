/*
 * Shared engine-wide declarations: lifecycle and tick callback interfaces, signal receiver
 * interfaces, small enums for pools, storage, console results, parenting and scenes, and the Tag
 * class of integer constants labelling colliders, groups, states, signals and sounds. Tag numbers
 * are grouped by range per category, and several coincide with the nested Tag constants of the
 * signal structs in NORVOTEC.Signals, so one integer can be reached under two names.
 */
using UnityEngine;

namespace NORVOTEC
{
    public delegate void CompositionDelegate(bool added);

    public interface IEnable
    {
        void OnEnable(bool arg);
    }

    public interface IAwake
    {
        void OnAwake();
    }

    /// <summary>
    /// DataTooltip and DataGameTile declare a Setup with this same signature and read the actor's
    /// transform in it.
    /// </summary>
    public interface ISetup
    {
        void Setup(Actor actor);
    }

    public interface IRandom
    {
        float returnChance { get; }
    }

    /// <summary>
    /// ITick, ITickFixed and ITickLate are separate interfaces, so a type implements only the tick
    /// phases it wants.
    /// </summary>
    public interface ITick
    {
        void Tick();
    }

    public interface ITickFixed
    {
        void TickFixed();
    }

    public interface ITickLate
    {
        void TickLate();
    }

    public interface IRecieveTags
    {
        void OnTagsChanged();
    }

    public interface ILocalization
    {
        void UpdateLocalization();
    }

    /// <summary>
    /// Empty marker, so receivers of either generic interface can be held under one non-generic
    /// type.
    /// </summary>
    public interface IRecieve
    {
    }

    /// <summary>
    /// A class implementing both IReceive&lt;T&gt; and IReceiveLocal&lt;T&gt; for the same T
    /// satisfies both with one public HandleSignal unless it uses explicit interface
    /// implementation.
    /// </summary>
    public interface IReceive<T> : IRecieve
    {
        void HandleSignal(T arg);
    }

    public interface IReceiveLocal<T> : IRecieve
    {
        void HandleSignal(T arg);
    }

    public struct SignalLocalizationsChange
    {
        public int tag;
        public string Name;
    }

    public enum ComponentType
    {
        LOCAL = 0,
        STORAGE = 1
    }

    /// <summary>
    /// None is the default value 0, so a field never set names no pool.
    /// </summary>
    public enum Pool
    {
        None,
        Entities,
        Projectiles,
        UI,
        Audio
    }

    public enum StorageType
    {
        Local = 0,
        Global = 1
    }

    /// <summary>
    /// ERROR is 0, so a default ConsoleMessage reads as ERROR, not SUCCESS.
    /// </summary>
    public enum ConsoleMessage
    {
        ERROR,
        INVALID,
        SUCCESS,
        ADDCOMMANDS,
    }

    public enum WorldParenters
    {
        None,
        Level,
        UI
    }


    /// <summary>
    /// Members take values 0 (sceneStart) to 12 (sceneUI_Lobby_Landscape) in declaration order.
    /// </summary>
    [System.Flags]
    public enum Scenes
    {
        sceneStart,
        sceneKernel,
        sceneLobby,
        sceneGame,
        sceneLevelsMap,
        sceneUI,
        sceneUI_loading,
        sceneUI_Lobby,
        sceneUI_LevelsMap,
        sceneUI_MatchPlane,
        sceneUI_Popup,
        sceneLobby_Landscape,
        sceneUI_Lobby_Landscape
    }

    /// <summary>
    /// Collider tags use 0 to 2, groups 100 to 102, signals 320 and 400 to 452, sounds 500 to 505;
    /// each constant carries a TagField attribute with its category name.
    /// </summary>
    public static class Tag
    {
        [TagField(categoryName = "Colliders")]
        public const int ColliderWall = 0;

        [TagField(categoryName = "Colliders")]
        public const int ColliderHit = 1;
        [TagField(categoryName = "Colliders")]
        public const int ColliderInteract = 2;

        [TagField(categoryName = "Groups")]
        public const int GroupEnemies = 100;

        [TagField(categoryName = "Groups")]
        public const int GroupPlayers = 101;
        [TagField(categoryName = "Groups")]
        public const int GroupTeleports = 102;

        /// <summary>
        /// States run from 204 to 224, plus 250 and 300. 205, 213 and 224 are named only at the end
        /// of this class (DestroyCard, StateUpdate, Pickable).
        /// </summary>
        [TagField(categoryName = "States")]
        public const int StateReloading = 204;
        [TagField(categoryName = "States")]
        public const int StateInTheAir = 206;
        /// <summary>
        /// StateReloading 204 and StateUpdateLabel 207 equal SignalInitingChange.Tag.InitAdvance
        /// and InitSequenceStart; since these are plain ints, a handler comparing numbers cannot
        /// tell which name was used.
        /// </summary>
        [TagField(categoryName = "States")]
        public const int StateUpdateLabel = 207;

        [TagField(categoryName = "States")]
        public const int StateInitEnd = 208;
        /// <summary>
        /// StateSetup 209 equals SignalResourceInit.Tag.Location.
        /// </summary>
        [TagField(categoryName = "States")]
        public const int StateSetup = 209;

        /// <summary>
        /// StateChange 210 equals SignalUIChange.Tag.StateChange and
        /// SignalInitingReady.Tag.StepReady.
        /// </summary>
        [TagField(categoryName = "States")]
        public const int StateChange = 210;
        /// <summary>
        /// StateStart 211 equals SignalGlobalInit.Tag.Setup.
        /// </summary>
        [TagField(categoryName = "States")]
        public const int StateStart = 211;
        [TagField(categoryName = "States")]
        public const int StateStop = 212;
        [TagField(categoryName = "States")]
        public const int StateEnd = 214;
        [TagField(categoryName = "States")]
        public const int StateReset = 215;
        [TagField(categoryName = "States")]
        public const int StateUndo = 216;
        [TagField(categoryName = "States")]
        public const int StatePrize = 217;
        [TagField(categoryName = "States")]
        public const int StateBoosterSelect = 218;
        [TagField(categoryName = "States")]
        public const int StateBoosterUse = 219;
        [TagField(categoryName = "States")]
        public const int StateBoosterCancel = 220;
        [TagField(categoryName = "States")]
        public const int StatePickupItem = 221;
        [TagField(categoryName = "States")]
        public const int StateSaveData = 222;
        [TagField(categoryName = "States")]
        public const int StateLoadData = 223;

        [TagField(categoryName = "States")]
        public const int AnimationComplete = 250;

        [TagField(categoryName = "States")]
        public const int StateButtonTap = 300;




        [TagField(categoryName = "Signals")]
        public const int PurchaseInApp = 320;

        [TagField(categoryName = "Signals")]
        public const int UpdateInputData = 400;
        /// <summary>
        /// UpdateSessionData 401 equals SignalUIChange.Tag.SetPlayer.
        /// </summary>
        [TagField(categoryName = "Signals")]
        public const int UpdateSessionData = 401;
        [TagField(categoryName = "Signals")]
        public const int SaveSessionData = 402;
        [TagField(categoryName = "Signals")]
        public const int UpdateSettingsData = 403;
        [TagField(categoryName = "Signals")]
        public const int SaveSettingsData = 404;
        [TagField(categoryName = "Signals")]
        public const int ResetSettingsData = 405;

        [TagField(categoryName = "Signals")]
        public const int LifeChangeData = 410;

        /// <summary>
        /// TapStart 422 equals SignalTapButton.Tag.ButtonPlay.
        /// </summary>
        [TagField(categoryName = "Signals")]
        public const int TapStart = 422;
        [TagField(categoryName = "Signals")]
        public const int TapChange = 423;
        [TagField(categoryName = "Signals")]
        public const int TapSelect = 424;
        [TagField(categoryName = "Signals")]
        public const int TapCancel = 425;

        [TagField(categoryName = "Signals")]
        public const int TutorialTapCell = 430;
        [TagField(categoryName = "Signals")]
        public const int TutorialSelectCell = 431;
        [TagField(categoryName = "Signals")]
        public const int TutorialTapBigAnim = 432;
        [TagField(categoryName = "Signals")]
        public const int TutorialDataUpdate = 433;

        [TagField(categoryName = "Signals")]
        public const int AdsFinished = 450;
        [TagField(categoryName = "Signals")]
        public const int AdsSkipped = 451;
        [TagField(categoryName = "Signals")]
        public const int AdsFailed = 452;



        /// <summary>
        /// The six sound constants 500 to 505 match SignalSoundFX.Tag in the same order, PlaySFX
        /// through PlayAmbientStop.
        /// </summary>
        [TagField(categoryName = "Sounds")]
        public const int SoundPlayFX = 500;
        [TagField(categoryName = "Sounds")]
        public const int SoundStopFX = 501;
        [TagField(categoryName = "Sounds")]
        public const int SoundPlayMUSIC = 502;
        [TagField(categoryName = "Sounds")]
        public const int SoundStopMUSIC = 503;
        [TagField(categoryName = "Sounds")]
        public const int SoundPlayAMB = 504;
        [TagField(categoryName = "Sounds")]
        public const int SoundStopAMB = 505;

        /// <summary>
        /// Names of the game's own signals; each takes the number that the other scripts send or
        /// handle for the same purpose.
        /// </summary>
        [TagField(categoryName = "States")]
        public const int StateUpdate = 213;
        [TagField(categoryName = "States")]
        public const int DestroyCard = 205;
        [TagField(categoryName = "States")]
        public const int Pickable = 224;
        /// <summary>
        /// UpdateStatisticsData 406 equals SignalUpdateGameSession.Tag.UpdateName.
        /// </summary>
        [TagField(categoryName = "Signals")]
        public const int UpdateStatisticsData = 406;
        [TagField(categoryName = "Signals")]
        public const int UpdateFacebookScore = 407;
    }
}
