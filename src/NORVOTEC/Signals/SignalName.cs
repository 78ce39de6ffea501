namespace NORVOTEC.Signals
{
    /// <summary>
    /// Signal names equal to the literals other scripts send for the same signals.
    /// </summary>
    public static class SignalName
    {
        public const string StoryShowON = "StoryShowON";
        public const string StoryShowOFF = "StoryShowOFF";
        public const string StoryFinish = "StoryFinish";
        public const string LevelComplete = "LevelComplete";
        public const string StartStageEvent = "StartStageEvent";
        public const string AnimationEvent = "AnimationEvent";
        public const string LobbyInterfaceON = "LobbyInterfaceON";
    }
}
