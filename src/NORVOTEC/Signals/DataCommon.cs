/*
 * Signal payload structs, each carrying an integer tag naming the event plus a few payload fields
 * such as names, values, stage and level or object references. Several define a nested Tag class
 * of constants for that signal, and most of those numbers equal constants in NORVOTEC.Tag.
 * Constructors with optional parameters let a caller pass only the tag and take defaults for the
 * rest.
 */
using System;

namespace NORVOTEC.Signals
{
    public struct SignalSoundFX
    {
        /// <summary>
        /// Inside this struct the nested Tag hides NORVOTEC.Tag, so code here has to qualify the
        /// global one to reach it.
        /// </summary>
        public static class Tag
        {
            public const int PlaySFX = 500, PlaySFXStop = 501, PlayMusic = 502, PlayMusicStop = 503, PlayAmbient = 504, PlayAmbientStop = 505;
        }

        public SignalSoundFX(int tag, string name = null)
        {
            this.tag = tag;
            Name = name;
        }

        public Int32 tag;
        public String Name;
        public Int32 Value;
    }

    /// <summary>
    /// OK is 0, so a default SignalState, including an unset struct field, reads as OK.
    /// </summary>
    public enum SignalState
    {
        OK = 0,
        CANCEL = 1,
        FAIL = 2
    }

    public struct SignalAnaliticsData
    {
        public SignalAnaliticsData(int tag, string name = null, string from = null, string to = null)
        {
            this.tag = tag;
            Name = name;
            From = from;
            To = to;
        }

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
        /// <summary>
        /// Setup 211 equals NORVOTEC.Tag.StateStart.
        /// </summary>
        public static class Tag
        {
            public const int Setup = 211;
        }

        public int tag;
    }

    public struct SignalInitingChange
    {
        public static class Tag
        {
            /// <summary>
            /// InitAdvance 204 and InitSequenceStart 207 equal NORVOTEC.Tag.StateReloading and
            /// StateUpdateLabel; 230 and 231 have no name in NORVOTEC.Tag.
            /// </summary>
            public const int InitAdvance = 204, InitSequenceStart = 207, InitComplete = 230, InitSequenceComplete = 231;
        }

        public SignalInitingChange(int tag, string next = null)
        {
            this.tag = tag;
            Next = next;
        }

        public int tag;
        public string Next;
        public float progress;
    }

    public struct SignalInitingReady
    {
        public static class Tag
        {
            /// <summary>
            /// StepReady 210 equals NORVOTEC.Tag.StateChange and SignalUIChange.Tag.StateChange.
            /// </summary>
            public const int StepReady = 210;
        }

        /// <summary>
        /// state defaults to OK, so new SignalInitingReady(tag) reports success.
        /// </summary>
        public SignalInitingReady(int tag, SignalState state = SignalState.OK)
        {
            this.tag = tag;
            this.state = state;
        }

        public int tag;
        public SignalState state;
    }

    public struct SignalInterfaceChange
    {
        public int tag;
        public string Name;
        public int Value;
    }

    public struct SignalLevelManager
    {
        /// <summary>
        /// Stage and Level default to 0 when omitted.
        /// </summary>
        public SignalLevelManager(int tag, int stage = 0, int level = 0)
        {
            this.tag = tag;
            Stage = stage;
            Level = level;
        }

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
        public static class Tag
        {
            /// <summary>
            /// Location 209 equals NORVOTEC.Tag.StateSetup.
            /// </summary>
            public const int Location = 209;
        }

        public SignalResourceInit(int tag, string name = null, int value = 0)
        {
            this.tag = tag;
            Name = name;
            Value = value;
        }

        public int tag;
        public string Name;
        public int Value;
    }

    public struct SignalStoryTale
    {
        public SignalStoryTale(int tag, string name = null, string value = null)
        {
            this.tag = tag;
            Name = name;
            Value = value;
        }

        public int tag;
        public string Name;
        public string Value;
    }

    public struct SignalTapButton
    {
        public static class Tag
        {
            /// <summary>
            /// ButtonPlay 422 equals NORVOTEC.Tag.TapStart.
            /// </summary>
            public const int ButtonPlay = 422;
        }

        public int tag;
        public string Name;
        public int Value;
        public string From;
        public string To;
        public string FX;
    }

    public struct SignalUIChange
    {
        public static class Tag
        {
            /// <summary>
            /// StateChange 210 and SetPlayer 401 equal NORVOTEC.Tag.StateChange and
            /// UpdateSessionData; 260 has no name in NORVOTEC.Tag.
            /// </summary>
            public const int StateChange = 210, SetPlayer = 401, RectTransformDimensionsChange = 260;
        }

        public SignalUIChange(int tag, string name = null, int value = 0)
        {
            this.tag = tag;
            Name = name;
            Value = value;
        }

        public int tag;
        public string Name;
        public int Value;
    }

    public struct SignalUpdateGameSession
    {
        public static class Tag
        {
            /// <summary>
            /// UpdateName 406 equals NORVOTEC.Tag.UpdateStatisticsData.
            /// </summary>
            public const int UpdateName = 406;
        }

        public int tag;
        public string Name;
        public string Value;
    }
}
