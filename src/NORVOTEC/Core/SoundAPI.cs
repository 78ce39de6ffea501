namespace NORVOTEC.Sound
{
    /// <summary>
    /// The effect names of DataSoundsList.
    /// </summary>
    public static class API
    {
        public const string ButtonTap = "ButtonTap";
        public const string Win = "Win";
    }
}
