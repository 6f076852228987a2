/*
 * Exposes native functions linked into the iOS player as static helpers: analytics event logging,
 * ad and social SDK startup, rate-us sync, alerts, device and advertising identifiers, OS version
 * and screenshot sharing. InitFlurry starts the services once per process, and
 * ApplicationDidBecomeActive re-runs two of those inits. Most wrappers check Constants.WITH_FLURRY
 * or Constants.IS_RELEASE first, but the identifier, OS version and sharing helpers call straight
 * through.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System.Text;
using System.Security;
using MTProtocol;

public class FlurryStat : MonoBehaviour {

    #region Flurry_API

    /// <summary>
    /// Every extern here is resolved at call time from code linked into the player itself, which is
    /// why callers check the platform or build constants before using them.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void initFlurry(string appid);

    [DllImport("__Internal")]
    private static extern void initChartboost(string appid, string appSignature);

    [DllImport("__Internal")]
    private static extern void initTapjoy(string appid, string appSignature);

    [DllImport("__Internal")]
    private static extern void initAppFlood(string appid, string key);

    [DllImport("__Internal")]
    private static extern void initPlayhaven(string token, string secrect);

    [DllImport("__Internal")]
    private static extern void initSponsorpay(string appid);

    [DllImport("__Internal")]
    private static extern void flurryLog(string event_id);

    [DllImport("__Internal")]
    private static extern void syncRateUs(string appid);

    [DllImport("__Internal")]
    private static extern void networkAlert(string title, string content, string cancel);

    // clickboost api
    [DllImport("__Internal")]
    private static extern void initClickBoost(string appid, string deviceId, string version, string host);

    [DllImport("__Internal")]
    private static extern void cbLog(string cur_event, string option);

    // facebook
    [DllImport("__Internal")]
    private static extern void initFacebook(string appid);

    /// <summary>
    /// The native side fills pszOut, up to dwMaxOutLen characters; each managed caller passes a
    /// StringBuilder whose capacity equals that length.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void getUniqDeviceId(StringBuilder pszOut, int dwMaxOutLen);

    [DllImport("__Internal")]
    private static extern void setUniqDeviceId(string deviceId);

    [DllImport("__Internal")]
    private static extern float getOSVersion();

    [DllImport("__Internal")]
    private static extern void getAdvertiseId(StringBuilder pszOut, int dwMaxOutLen);

    [DllImport("__Internal")]
    private static extern void shareTextWithScreenShot(string text);

    #endregion

    public static string currentAppId = "YOUR_APP_STORE_ID";      // 似乎是apple id
    static string currentAppFlurryId = "YOUR_FLURRY_API_KEY";

    static string currentChartboostId = "YOUR_CHARTBOOST_APP_ID";
    static string currentChartboostSig = "YOUR_CHARTBOOST_APP_SIGNATURE";

    static string currentTapjoyId = "YOUR_TAPJOY_APP_ID";
    static string currentTapjoySig = "YOUR_TAPJOY_SECRET_KEY";

    static string currentFbId = string.Empty;

    static string appfloodId = "YOUR_APPFLOOD_APP_KEY";
    static string appfloodSecretKey = "YOUR_APPFLOOD_SECRET_KEY";

    static string currentClickBoostHost = "clickboost.example";

    /// <summary>
    /// Cache for AdvertiseId. Empty means not fetched yet, so an empty native result is fetched
    /// again on every later call.
    /// </summary>
    static string m_ad_id = string.Empty;
    /// <summary>
    /// Set only at the end of InitFlurry, so later InitFlurry calls return at once.
    /// </summary>
    static bool m_inited = false;

    public static void InitFlurry()
    {
        // Runs only in the iOS player and only once; this method itself does not check
        // Constants.WITH_FLURRY.
        if (Application.platform != RuntimePlatform.IPhonePlayer || m_inited)
        {
            return;
        }
        initFlurry(currentAppFlurryId);

        initChartboost(currentChartboostId, currentChartboostSig);

        initTapjoy(currentTapjoyId, currentTapjoySig);

        // SyncRateUs and InitFacebook apply their own WITH_FLURRY and IS_RELEASE checks, so they
        // may do nothing here; InitClickBoost has no such check.
        SyncRateUs();

        InitFacebook();

        InitClickBoost();

        initAppFlood(appfloodId, appfloodSecretKey);
        // Set only after every init call has returned, so if one of them throws, the flag stays
        // false and the next call repeats the whole sequence.
        m_inited = true;
    }

    /// <summary>
    /// Re-runs two inits when the app becomes active again; unlike InitFlurry, it checks neither
    /// the platform nor m_inited.
    /// </summary>
    public static void ApplicationDidBecomeActive()
    {
        if(Constants.WITH_FLURRY)
        {
            initChartboost(currentChartboostId, currentChartboostSig);
            InitFacebook();
        }
    }

    public static void FlurryLog(string logEvent)
    {
        if (Constants.WITH_FLURRY)
        {
            flurryLog(logEvent);
        }
    }

    /// <summary>
    /// Builds a label from the float 1 formatted with ".#", an underscore, and cur_item.ToString().
    /// </summary>
    public static string VersionString(FlurryStatItem cur_item)
    {
        return 1f.ToString(".#") + "_" + cur_item.ToString();
    }

    public static void SyncRateUs()
    {
        if (Constants.WITH_FLURRY)
        {
            syncRateUs(currentAppId);
        }
    }

    public static void NetworkAlert(string title, string content, string cancel)
    {
        if (Constants.WITH_FLURRY)
        {
            networkAlert(title, content, cancel);
        }
    }

    // click boost api
    public static void InitClickBoost()
    {
        // Passes the app id, the id from CUtility.GetDeviceId, the same formatted version that
        // VersionString uses, and the host.
        initClickBoost(currentAppId, CUtility.GetDeviceId(), 1f.ToString(".#"), currentClickBoostHost);
        Debug.Log("[InitClickBoost].");
    }

    public static void ClickBoostLog(string cur_event)
    {
    }

    // facebook init
    public static void InitFacebook()
    {
        // Runs only in release builds, passing currentFbId as it stands.
        if(Constants.IS_RELEASE)
            initFacebook(currentFbId);
    }

    public static string GetUniqDeviceId()
    {
        // The same 200 is passed as the maximum length, so the buffer capacity and the limit the
        // native code is given stay in step.
        StringBuilder cur_sb = new StringBuilder(string.Empty, 200);
        getUniqDeviceId(cur_sb, 200);
        return cur_sb.ToString();
    }

    public static void SetUniqDeviceId(string deviceId) 
    {
        setUniqDeviceId(deviceId);
    }
    public static float GetOSVersion()
    {
        return getOSVersion();
    }

    public static string AdvertiseId()
    {
        // Returns empty off iOS without touching the cache.
        if (Application.platform != RuntimePlatform.IPhonePlayer)
        {
            return string.Empty;
        }
        if (m_ad_id == string.Empty)
        {
            StringBuilder ad_sb = new StringBuilder(string.Empty, 200);
            getAdvertiseId(ad_sb, 200);
            m_ad_id = ad_sb.ToString();
        }
        return m_ad_id;
    }

    public static void ShareTextWithScreenShot(string text) 
    {
        shareTextWithScreenShot(text);
    }
}
