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

namespace NORVOTEC
{
    public static class TagHandler
    {
        /// <summary>
        /// The play-effect tag, SignalSoundFX.Tag.PlaySFX.
        /// </summary>
        public const int tag6__Sound_Effects_2d__SFX__0x1f4__MusicControl_SoundEffects_PlaySFX = 0x1f4;
    }
}
