using System;

namespace NORVOTEC.Signals
{
    /// <summary>
    /// Signal data for a sound effect; tag holds a Tag constant.
    /// </summary>
    public struct SignalSoundFX
    {
        public Int32 tag;
        public String Name;
        public Int32 Value;
    }

    /// <summary>
    /// The result state in init signals.
    /// </summary>
    public enum SignalState
    {
        OK = 0,
        CANCEL = 1,
        FAIL = 2
    }

    /// <summary>
    /// Analytics data; From and To mark the transition.
    /// </summary>
    public struct SignalAnaliticsData
    {
        public int tag;
        public string Name;
        public int Value;
        public string From;
        public string To;
    }

    public struct SignalAnimationUpadate
    {
        public int tag;
        public string Name;
        public UnityEngine.Object Value;
    }

    /// <summary>
    /// Carries the booster actor that was activated.
    /// </summary>
    public struct SignalBonusActivate
    {
        public int tag;
        public string Name;
        public NORVOTEC.UIActors.Solitaire.UIActorBoosterOnScreen actor;
    }

    public struct SignalDataUpdate
    {
        public int tag;
        public string Name;
        public UnityEngine.Object Value;
    }

    public struct SignalGlobalInit
    {
        public int tag;
    }

    /// <summary>
    /// Init progress: Next names the upcoming step, and progress gives how far init has reached.
    /// </summary>
    public struct SignalInitingChange
    {
        public int tag;
        public string Next;
        public float progress;
    }

    /// <summary>
    /// Init finished, with its result.
    /// </summary>
    public struct SignalInitingReady
    {
        public int tag;
        public SignalState state;
    }

    public struct SignalInterfaceChange
    {
        public int tag;
        public string Name;
        public int Value;
    }

    /// <summary>
    /// Identifies a level by stage and level.
    /// </summary>
    public struct SignalLevelManager
    {
        public int tag;
        public int Stage;
        public int Level;
    }

    public struct SignalLevelSelect
    {
        public int tag;
        public string Name;
        public int Stage;
        public int Level;
    }

    public struct SignalProfileUpdate
    {
        public int tag;
        public string Name;
    }

    public struct SignalResourceInit
    {
        public int tag;
        public string Name;
        public int Value;
    }

    public struct SignalStoryTale
    {
        public int tag;
        public string Name;
        public string Value;
    }

    /// <summary>
    /// Button tap data; From and To mark the transition and FX names the sound to play.
    /// </summary>
    public struct SignalTapButton
    {
        public int tag;
        public string Name;
        public int Value;
        public string From;
        public string To;
        public string FX;
    }

    public struct SignalUIChange
    {
        public int tag;
        public string Name;
        public int Value;
    }

    public struct SignalUpdateGameSession
    {
        public int tag;
        public string Name;
        public string Value;
    }
}
