/*
 * Global run state: none, playing or paused, numbered 0, 1 and 2.
 */
namespace NORVOTEC.Data
{
    public enum StateGlobal
    {
        NONE,
        PLAY,
        PAUSE
    }
}
