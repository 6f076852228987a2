/*
 * Drives the main menu window. Showing it logs the screen, shows a banner ad, matches the sound
 * and music buttons to the stored settings and opens the daily bonus window. Button clicks open
 * the map, open the game URL along with a Umeng event, or toggle the stored sound and music
 * settings together with their crossed-out overlays.
 */
using UnityEngine;
using MTProtocol;

public class MTMainWindowHandle : MTUIWindowRoot {

    private static string[] needAddWidgetObj =
    {
        "play_button",
        "gift_button",
        "review_button",
        "rank_button",
        "sound_button",
        "music_button",
    };

    /// <summary>
    /// Public copy of the stored sound setting, kept in step by the sound toggle and by
    /// InitUIValue.
    /// </summary>
    public static bool sHasSound = true;

    public override void InitWindow(bool showWindow = true, int status = 0)
    {
        // One-time widget lookup; a first call that only hides the window returns right after it.
        if (WindowNeedTran.Count == 0)
        {
            GetAllTrans(needAddWidgetObj, ref WindowNeedTran);

            if (showWindow == false)
            {
                NGUITools.SetActive(mCurTran, false);
                return;
            }
        }

        if (showWindow == false)
        {
            NGUITools.SetActive(mCurTran, false);
        }
        else if (showWindow == true)
        {
            CGA.LogScreen("main_uiwindow");

            admob.ShowBannerAd();
            NGUITools.SetActive(mCurTran, true);
            InitUIValue();
            // The daily bonus window is opened every time the main window is shown.
            MTUIController.SetWindowStatus(EnumUIWindow.dailybonus_uiwindow, true);
        }
    }

    public override void OnHandleUIObject(GameObject obj)
    {
        base.OnHandleUIObject(obj);
        MTMusicControl.PlayClickSound(Enum_Music.a_normal_click);

        switch (obj.name)
        {
            case "play_button":
                // The map window is shown first, and then this window hides itself.
                MTUIController.SetWindowStatus(EnumUIWindow.map_uiwindow, true);
                InitWindow(false);
                break;
            case "review_button":
            // review_button and rate_button share one case; all three link buttons open the same
            // game URL, each with a different Umeng event.
            case "rate_button":
                CUmeng.SendEvt(UmengEvent.rate);
                OpenGameUrl();
                break;
            case "gift_button":
                OpenGameUrl();
                CUmeng.SendEvt(UmengEvent.gift);
                break;
            case "rank_button":
                OpenGameUrl();
                CUmeng.SendEvt(UmengEvent.rank);
                break;
            case "sound_button":
                // The toggle reads the stored value rather than sHasSound, writes the opposite
                // value and shows the no_sound overlay when sound is turned off.
                bool has_sound = CConfiguration.GetConfigBool(ConfigurationNameType.SOUND_SETTING);
                if (has_sound)
                {
                    NGUITools.SetActive(GetTrans(GetTrans("sound_button"), "no_sound"), true);
                    CConfiguration.SetConfig(ConfigurationNameType.SOUND_SETTING, false);
                    sHasSound = false;
                }else
                {
                    NGUITools.SetActive(GetTrans(GetTrans("sound_button"), "no_sound"), false);
                    CConfiguration.SetConfig(ConfigurationNameType.SOUND_SETTING, true);
                    sHasSound = true;
                }

                break;
            case "music_button":
                // Turning music off also stops the main scene music at once; turning it on
                // restarts it.
                bool has_music = CConfiguration.GetConfigBool(ConfigurationNameType.MUSIC_SETTING);
                if (has_music)
                {
                    NGUITools.SetActive(GetTrans(GetTrans("music_button"), "no_music"), true);
                    CConfiguration.SetConfig(ConfigurationNameType.MUSIC_SETTING, false);
                    MTMusicControl.StopSceneMusic(Enum_Music.main_scene);
                }else
                {
                    NGUITools.SetActive(GetTrans(GetTrans("music_button"), "no_music"), false);
                    CConfiguration.SetConfig(ConfigurationNameType.MUSIC_SETTING, true);
                    MTMusicControl.PlaySceneMusic(Enum_Music.main_scene);
                }
                break;
        }
    }

    /// <summary>
    /// Makes both overlays match the stored settings and starts the main scene music when music is
    /// enabled.
    /// </summary>
    private void InitUIValue()
    {
        bool has_sound = CConfiguration.GetConfigBool(ConfigurationNameType.SOUND_SETTING);
        sHasSound = has_sound;
        if (has_sound)
        {
            NGUITools.SetActive(GetTrans(GetTrans("sound_button"), "no_sound"), false);
        }
        else
        {
            NGUITools.SetActive(GetTrans(GetTrans("sound_button"), "no_sound"), true);
        }

        bool has_music = CConfiguration.GetConfigBool(ConfigurationNameType.MUSIC_SETTING);
        if (has_music)
        {
            NGUITools.SetActive(GetTrans(GetTrans("music_button"), "no_music"), false);
            MTMusicControl.PlaySceneMusic(Enum_Music.main_scene);
        }
        else
        {
            NGUITools.SetActive(GetTrans(GetTrans("music_button"), "no_music"), true);
        }
    }
}
