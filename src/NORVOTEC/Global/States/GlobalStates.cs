/*
 * Game states numbered 0 to 5 and story chapter states numbered 0 to 2, each with zero as none.
 */
namespace NORVOTEC.Global.States
{
    public enum StateGame
    {
        NONE = 0,
        PLAYER = 1,
        ENEMY = 2,
        WAIT_ANIMATION = 3,
        ITEM_SELECTED = 4,
        BOOSTER_SELECTED = 5
    }

    public enum StateStory
    {
        None = 0,
        ChapterWaitNextLine = 1,
        ChapterComplete = 2
    }
}
