/*
 * Creates and drives one AdMob banner and one interstitial held in static fields. OnEnable picks
 * the ad unit ids by APK_ID. When WITH_ADMOB is set, it then builds and loads both ads and marks
 * initialization finished; the show and hide methods do nothing before that. A failed load is
 * retried from the failure handler until the third failure in a row, and a successful load resets
 * the count. Closing an interstitial builds and loads a fresh one. CreateRequest supplies every
 * request, adding test devices outside release builds.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;


public class admob : MonoBehaviour
{

    private static BannerView bannerView;
    private static InterstitialAd interstitial;
    private static string sAdmobBannerId = "YOUR_ADMOB_BANNER_ID";//google id
    private static string sAdmobInterId = "YOUR_ADMOB_INTERSTITIAL_ID";

    private static bool sBannerIsShow = false;
    private static bool sInterstitialIsShow = false;

    /// <summary>
    /// Set only after both ads exist, so Show and Hide calls made earlier, or with AdMob off, never
    /// reach a null view.
    /// </summary>
    private static bool sInitFinish = false;
    /// <summary>
    /// Count consecutive load failures, and only the matching Loaded handler sets them back to
    /// zero. Once a count reaches the limit, a later Init call gets a single load with no retries.
    /// </summary>
    public static int sBannerFailedTimes = 0;
    public static int sInterstitialFailedTimes = 0;
    private static int sFailedMaxTimes = 3;

    void Start()
    {

    }

    void OnEnable()
    {
        int app_id = MTProtocol.Constants.APK_ID;

        // APK_ID 1 switches to the second pair of ids; any other value keeps the current ones.
        switch (app_id)
        {
            case 1:
                {
                    sAdmobBannerId = "YOUR_AMAZON_ADMOB_BANNER_ID";// amazon id
                    sAdmobInterId = "YOUR_AMAZON_ADMOB_INTERSTITIAL_ID";
                    break;
                }
            default:
                {
                    break;
                }
        }


        if (MTProtocol.Constants.WITH_ADMOB)
        {
            InitBannerAd();
            InitInterstitialAd();
            sInitFinish = true;
        }
    }


    // Update is called once per frame
    void Update()
    {

    }

    public static void InitBannerAd()
    {
        MTProtocol.CDebug.LogError("InitBannerAd()");
        // A banner made by an earlier enable is destroyed first, so none stays on screen unreachable.
        if (bannerView != null) bannerView.Destroy();
        bannerView = new BannerView(
            sAdmobBannerId,
            AdSize.SmartBanner,
            AdPosition.Bottom);
        SetBannerCallBack(bannerView);

        AdRequest request = CreateRequest();
        bannerView.LoadAd(request);
        // During the first OnEnable sInitFinish is still false, so this hide is skipped; on a
        // later enable it hides the new banner.
        HideBannerAd();
    }

    public static void InitInterstitialAd()
    {
        MTProtocol.CDebug.LogError("InitInterstitialAd()");
        // The old interstitial is destroyed before its static reference is replaced.
        if (interstitial != null) interstitial.Destroy();
        interstitial = new InterstitialAd(sAdmobInterId);
        SetInterstitialCallBack(interstitial);

        AdRequest request = CreateRequest();
        interstitial.LoadAd(request);
    }

    public static void ShowInterstitialAd()
    {
        MTProtocol.CDebug.LogError("call:ShowInterstitialAd");
        // sInitFinish is checked first, so IsLoaded is never called while interstitial may still
        // be null; an ad not yet loaded is simply not shown.
        if (sInitFinish && interstitial.IsLoaded())
        {
            MTProtocol.CDebug.LogError("ShowInterstitialAd");
            interstitial.Show();
        }
    }

    public static void ShowBannerAd()
    {
        if (sInitFinish && MTProtocol.Constants.WITH_ADMOB)
        {
            sBannerIsShow = true;
            MTProtocol.CDebug.LogError("ShowBannerAd");
            bannerView.Show();
        }
    }

    public static void HideBannerAd()
    {
        if (sInitFinish && MTProtocol.Constants.WITH_ADMOB)
        {
            sBannerIsShow = false;
            MTProtocol.CDebug.LogError("HideBannerAd");
            bannerView.Hide();
        }
    }

    /// <summary>
    /// The parameter shadows the static field, so the handlers are attached to whichever view is
    /// passed in.
    /// </summary>
    private static void SetBannerCallBack(BannerView bannerView)
    {
        bannerView.AdLoaded += HandleBannerAdLoaded;
        bannerView.AdFailedToLoad += HandleBannerAdFailedToLoad;
        bannerView.AdOpened += HandleBannerAdOpened;
        bannerView.AdClosing += HandleBannerAdClosing;
        bannerView.AdClosed += HandleBannerAdClosed;
        bannerView.AdLeftApplication += HandleBannerAdLeftApplication;
    }

    public static void HandleBannerAdLoaded(object sender, EventArgs args)
    {
        sBannerFailedTimes = 0;
        MTProtocol.CDebug.Log("HandleBannerAdLoaded event received.");
    }

    public static void HandleBannerAdOpened(object sender, EventArgs args)
    {
        MTProtocol.CDebug.Log("HandleBannerAdOpened event received.");
    }

    public static void HandleBannerAdClosing(object sender, EventArgs args)
    {
        MTProtocol.CDebug.Log("HandleBannerAdClosing event received.");
    }

    public static void HandleBannerAdClosed(object sender, EventArgs args)
    {
        MTProtocol.CDebug.Log("HandleBannerAdClosed event received.");
    }

    public static void HandleBannerAdLeftApplication(object sender, EventArgs args)
    {
        MTProtocol.CDebug.Log("HandleBannerAdLeftApplication event received.");
    }

    /// <summary>
    /// Failures 1 and 2 trigger a reload and the third stops, so with sFailedMaxTimes at 3 an ad
    /// gets the initial load plus two retries. The retry reloads the banner held in the static
    /// field, not the sender.
    /// </summary>
    public static void HandleBannerAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        sBannerFailedTimes++;
        if (sBannerFailedTimes >= sFailedMaxTimes) return;
        MTProtocol.CDebug.Log("Banner Failed to load: " + args.Message);
        AdRequest request = CreateRequest();
        bannerView.LoadAd(request);
    }

    private static void SetInterstitialCallBack(InterstitialAd interstitialView)
    {
        interstitialView.AdLoaded += HandleInterstitialAdLoaded;
        interstitialView.AdFailedToLoad += HandleInterstitialAdFailedToLoad;
        interstitialView.AdOpened += HandleInterstitialAdOpened;
        interstitialView.AdClosing += HandleInterstitialAdClosing;
        interstitialView.AdClosed += HandleInterstitialAdClosed;
        interstitialView.AdLeftApplication += HandleInterstitialAdLeftApplication;
    }

    public static void HandleInterstitialAdLoaded(object sender, EventArgs args)
    {
        sInterstitialFailedTimes = 0;
        MTProtocol.CDebug.Log("HandleInterstitialAdLoaded event received.");
    }

    public static void HandleInterstitialAdOpened(object sender, EventArgs args)
    {
        MTProtocol.CDebug.Log("HandleInterstitialAdOpened event received.");
    }

    public static void HandleInterstitialAdClosing(object sender, EventArgs args)
    {
        MTProtocol.CDebug.Log("HandleInterstitialAdClosing event received.");
    }

    public static void HandleInterstitialAdClosed(object sender, EventArgs args)
    {
        MTProtocol.CDebug.Log("HandleInterstitialAdClosed event received.");
        // An interstitial shows only once, so a new one is made and loaded as soon as it closes.
        InitInterstitialAd();
    }

    public static void HandleInterstitialAdLeftApplication(object sender, EventArgs args)
    {
        MTProtocol.CDebug.Log("HandleInterstitialAdLeftApplication event received.");
    }

    /// <summary>
    /// Same retry rule as the banner, reloading the interstitial held in the static field.
    /// </summary>
    public static void HandleInterstitialAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        sInterstitialFailedTimes++;
        if (sInterstitialFailedTimes >= sFailedMaxTimes) return;
        MTProtocol.CDebug.Log("Interstitial Failed to load: " + args.Message);
        AdRequest request = CreateRequest();
        interstitial.LoadAd(request);
    }



    // Returns an ad request with custom ad targeting.
    public static AdRequest CreateRequest()
    {
        AdRequest request;
        // Outside release builds, the request marks the emulator and this device, by the id from
        // CUtility.GetDeviceId, as test devices.
        if (MTProtocol.Constants.IS_RELEASE)
        {
            request = new AdRequest.Builder().Build();
            MTProtocol.CDebug.LogError("Get a real banner ad request");
        }
        else
        {
            request = new AdRequest.Builder()
            .AddTestDevice("SIMULATOR")//模拟器  
            .AddTestDevice(MTProtocol.CUtility.GetDeviceId())//自动获得设备id，可以自己手动添加
            .Build();
            MTProtocol.CDebug.LogError("Get a test banner ad request");
        }
        return request;
    }
}
