/*
 * Sign-in methods; NONE is zero and the rest number upward from one.
 */
namespace NORVOTEC.Data
{
    public enum LoginType
    {
        NONE = 0,
        IOS_GAME_CENTER,
        IOS_DEVICE_ID,
        FB_ID,
        ANDROID_DEVICE_ID,
        ANDROID_PLAY_GAME,
        PLAYFAB_WITH_PASSWORD,
    }
}
