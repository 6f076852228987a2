// The maker's library (MTProtocol): build switches (Constants) and the channel ids reported to Umeng.
namespace MTProtocol
{
    public class Constants
    {
        // A device build has these on; MTLoginWindowHandle clears the first three off a device.
        public static bool WITH_GAME_CENTER = true;
        public static bool IS_RELEASE = true;
        public static bool WITH_ADMOB = true;
        public static bool WITH_GAME_PLAY = true;
        // Off: FlurryStat's native iPhone calls are never reached.
        public static bool WITH_FLURRY = false;
        // 0 the Google Play build; admob.cs switches its ad unit ids for 1.
        public static int APK_ID = 0;
    }

    public enum CHANNEL_ID
    {
        GOOGLE_PLAY,
    }

    public enum CHANNEL_SUB_ID
    {
        JewelryDigger,
    }
}
