/*
 * Shows a daily login bonus window at most once per calendar day, counts consecutive login days in
 * stored configuration, and adds coins for the current streak. InitWindow caches the window's
 * transforms on its first call, then either hides the window or, once CanShowBonusWin finds the
 * stored login time is not today, runs InitBonus and plays the slide animation. When that
 * animation finishes, OnHandleAnimFinish starts DelayClose, which hides the window a second later.
 * The close and buy buttons hide it at once, and buy also opens the purchase window.
 */
using System;

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using MTProtocol;

public class MTDayBonusWindowHandle : MTUIWindowRoot
{
    Vector3 mGroupPos;

    static string[] needAddWidgetObj = new string[] { "purchase_group", "day_group" };

    public override void InitWindow(bool show_window = true, int status = 0)
    {
        // Only the first call caches transforms; a first call that asks for a hidden window
        // returns here without showing anything.
        if (WindowNeedTran.Count == 0)
        {
            //all ui object in this window
            GetAllTrans(needAddWidgetObj, ref WindowNeedTran);

            mGroupPos = GetTrans("purchase_group").localPosition;
            if (show_window == false)
            {
                NGUITools.SetActive(mCurTran, false);
                return;
            }
        }

        if (show_window == false)
        {
            NGUITools.SetActive(mCurTran, false);
        }
        else if (show_window == true)
        {
            // Returns without activating when the stored login time equals today's midnight, so
            // the bonus is not granted twice in one day.
            if (!CanShowBonusWin())
            {
                return;
            }
            NGUITools.SetActive(mCurTran, true);

            InitBonus();

            GetTrans("purchase_group").animation.Play("bonus_in_out");
        }
    }

    public override void OnHandleUIObject(GameObject obj)
    {
        base.OnHandleUIObject(obj);

        //音效
        MTMusicControl.PlayClickSound(Enum_Music.a_normal_click);

        if (obj.name == "close_button")
        {
            InitWindow(false);
        }
        else if (obj.name.Contains("buy_btn"))
        {
            InitWindow(false);
            MTUIController.SetWindowStatus(EnumUIWindow.iap_uiwindow, true, 0);
        }
    }

    /// <summary>
    /// Only the purchase_group animation schedules the delayed close; other names are ignored.
    /// </summary>
    public void OnHandleAnimFinish(GameObject obj)
    {
        switch (obj.name)
        {
            case "purchase_group":
                StartCoroutine(DelayClose());
                break;
            default:
                break;
        }
    }

    IEnumerator DelayClose()
    {
        yield return new WaitForSeconds(1f);

        InitWindow(false);
    }

    public void InitBonus()
    {
        int curr_day = 1;
        long last_login_time = CConfiguration.GetConfigLong(ConfigurationNameType.LOGIN_TIME);
        long today = CUtility.DateTimeToUnixTime(DateTime.Today);
        // Only an exact one-day gap between midnights continues the streak; any other gap restarts
        // at day 1. Example: stored sequence 3 and last login yesterday gives curr_day 4.
        if (today - last_login_time == 86400)    //last login time is yesterday
        {
            curr_day += CConfiguration.GetConfigInt(ConfigurationNameType.LOGIN_SEQ);
        }

        // Writing today's midnight here makes CanShowBonusWin return false for the rest of the
        // day. The sequence is stored before clamping, so it keeps growing past 7.
        CConfiguration.SetConfig(ConfigurationNameType.LOGIN_TIME, today);
        CConfiguration.SetConfig(ConfigurationNameType.LOGIN_SEQ, curr_day);

        Transform day_group_trans = GetTrans("day_group");
        // Indexed by curr_day - 1 to slide the day strip; days 1 and 2 share an offset, as do days
        // 6 and 7.
        Vector3[] day_group_pos = new Vector3[]{    new Vector3(-188.2311f, -66f, -5f),
													new Vector3(-188.2311f, -66f, -5f),
													new Vector3(-400f, -66f, -5f),
													new Vector3(-590f, -66f, -5f),
													new Vector3(-782f, -66f, -5f),
													new Vector3(-987f, -66f, -5f),		
													new Vector3(-987f, -66f, -5f)};		
		                              

        // Clamped so the index stays in 0..6 and the "day7" marker is the highest looked up.
        if (curr_day > 7)
        {
            curr_day = 7;
        }
        day_group_trans.localPosition = day_group_pos[curr_day - 1];
        Transform choose_trans = GetTrans(day_group_trans, "choose");
        choose_trans.localPosition = GetTrans(day_group_trans, "day" + curr_day).localPosition;

        int coin_num = CConfiguration.GetConfigInt(ConfigurationNameType.COIN_NUM);
        // Adds one coin per streak day, e.g. day 4 adds 4 coins, and never more than 7 after
        // clamping.
        CConfiguration.SetConfig(ConfigurationNameType.COIN_NUM, coin_num + 1 * curr_day);
    }

    public bool CanShowBonusWin()
    {
        long last_login_time = CConfiguration.GetConfigLong(ConfigurationNameType.LOGIN_TIME);
        long today = CUtility.DateTimeToUnixTime(DateTime.Today);
        // DateTime.Today is midnight and LOGIN_TIME is stored as midnight, so zero means it was
        // written today.
        if (today - last_login_time == 0)    //last login time is today
        {
            return false;
        }

        return true;
    }

}
