/*
 * Runs the stage map, where up to 100 stage buttons sit in five groups of 20 named group1 to
 * group5, each holding map_place1 to map_place20. Each time the window is shown, SetMapPlace sets
 * every stage's state from the stored current stage number, moves the ship if that number changed
 * and centers the scroll view on the current stage's group. Clicking a stage that is not beyond
 * the current stage hides the map and opens the game window with the stage's one-based level
 * number.
 */
using UnityEngine;
using System.Collections.Generic;
using MTProtocol;
using System;

public class MTMapWindowHandle : MTUIWindowRoot {
    private static string[] needAddWidgetObj =
    {
        "map_group",
            "ship",
            "map_camera",
        "home_button",
        "left_button",
        "right_button"
    };

    public override void InitWindow(bool showWindow = true, int status=0)
    {
        if (WindowNeedTran.Count == 0)
        {
            GetAllTrans(needAddWidgetObj, ref WindowNeedTran);
            mShipMove = GetTrans("ship").GetComponent<MTMoveTo>();
            mShipMove.Init();
            // Starting from the stored stage means the first display does not move the ship; only
            // later changes to CUR_STAGE_NUM do.
            mLastStageNum = CConfiguration.GetConfigInt(ConfigurationNameType.CUR_STAGE_NUM);

            if (showWindow == false)
            {
                NGUITools.SetActive(mCurTran, false);
                return;
            }
        }

        if (showWindow == false) {
            NGUITools.SetActive(mCurTran, false);
        }
        else if (showWindow == true) {
            mStatus = status;
            NGUITools.SetActive(mCurTran, true);
            SetMapPlace(true);
        }
    }

    private string mMapPlaceName = "map_place";

    private GameObject mMapPlaceObj;
    private bool mInitMapPlace = false;

    private string mStarLightSp = "star";
    private string mStarDarkSp = "huisestar";
    private string mFinishStageSp = "yiguoguanka";
    private string mOngoingStageSp = "zhengzaitiaozhandeguanka";

	private int mLastStageNum = -1;

	private MTMoveTo mShipMove = null;
    /// <summary>
    /// Status given to InitWindow; with status 1, SetMapPlace can mark the current stage MAX and
    /// the last played stage HAS_PLAY.
    /// </summary>
    private int mStatus=0;

    private Transform mapCamera;
     
    public override void OnHandleUIObject(GameObject obj)
    {
        base.OnHandleUIObject(obj);
        MTMusicControl.PlayClickSound(Enum_Music.a_normal_click);

        if (obj.name.Contains(mMapPlaceName))
        {
            string btn_num_str = obj.name.Substring(mMapPlaceName.Length);
            int btn_num = int.Parse(btn_num_str);
            string str_group = obj.transform.parent.name.Substring("group".Length);
            int group_num = int.Parse(str_group);
            // Converts to a zero-based stage index: map_place3 under group2 gives (2-1)*20 + (3-1)
            // = 22.
            btn_num = (group_num - 1) * 20 + (btn_num-1);

            // Stages past the stored current stage are ignored; the current stage itself can be
            // played.
            if (btn_num > CConfiguration.GetConfigInt(
                        ConfigurationNameType.CUR_STAGE_NUM))
            {
                return;
            }

            InitWindow(false);
            // The game window receives the one-based level, 23 for index 22.
            MTUIController.SetWindowStatus(
                EnumUIWindow.game_uiwindow, true, btn_num+1);
        }
        else
        {
            switch (obj.name)
            {
                case "home_button":
                    InitWindow(false);
                    MTUIController.SetWindowStatus(
                            EnumUIWindow.main_uiwindow, true);
                    break;
            }
        }
    }

    /// <summary>
    /// InitWindow always passes force, so the map is rebuilt on every show; without force, only the
    /// first call does anything.
    /// </summary>
    private void SetMapPlace(bool force=false)
    {
        if (mInitMapPlace && !force)
        {
            return;
        }

        if (!mInitMapPlace)
        {
            mInitMapPlace = true;
        }

        Transform mapNode = GetTrans("map_group");

        Transform scrollView = GetTrans(mapNode, "grid");
        UICenterOnChild uicoc = scrollView.GetComponent<UICenterOnChild>();
        // Assigned rather than added, so repeated calls do not register the callback twice.
        uicoc.onCenter = onCenterCallback;

        int hold_num = CConfiguration.GetConfigInt(ConfigurationNameType.CUR_STAGE_NUM);
        // The ship is moved from the previous stage to the new one before the places are redrawn.
        if (hold_num != mLastStageNum)
        {
            MoveToStage(mLastStageNum, hold_num);
            mLastStageNum = hold_num;
        }

        Transform last_group = null;
        List<MapPlace> list = CMap.GetMapPlaceInfo();
        // Stage i goes to group i/20+1 and button i%20+1; for example, i = 45 is map_place6 in
        // group3.
        for (int i = 0; i < 100 && i < list.Count; i++)
        {
            int group_num = (i / 20) + 1;
            Transform node = GetTrans(mapNode, "group" + group_num);
            GameObject map_place_obj = null;

            int btn_num = (i % 20) + 1;
            Transform map_place_node = GetTrans(node, mMapPlaceName + btn_num);

            map_place_obj = map_place_node.gameObject;

            MapPlace info = list[i];

            // Stages after the current one are marked INVALID.
            if (hold_num < i)
            {
                info.m_status = (int)MapPlace.State.INVALID;
            }else if(hold_num == i)
            {
                // With status 1 and a current stage other than 0 that was never played, the state
                // becomes MAX and is saved through CMap.SetMapPlace; other cases leave it VALID.
                if (mStatus == 0) {
                    info.m_status = (int)MapPlace.State.VALID;
                }else if(mStatus == 1 && hold_num != 0)
                {
                    if (info.m_never_play)
                    {
                        info.m_status = (int)MapPlace.State.MAX;
                        CMap.SetMapPlace(info);
                    }else
                    {
                        info.m_status = (int)MapPlace.State.VALID;
                    }
                }else
                {
                    info.m_status = (int)MapPlace.State.VALID;
                }
                // Remembers the current stage's group so the scroll view can center on it after
                // the loop.
                last_group = node;
            }else
            {
                info.m_status = (int)MapPlace.State.PASSED;
                // With status 1, the stage just played is marked HAS_PLAY instead of PASSED;
                // mCurLevel is compared minus one because the game window receives one-based
                // levels.
                if (mStatus == 1 && MTGameWindowHandle.Instance != null
                    && MTGameWindowHandle.Instance.mCurLevel - 1 == i)
                {
                    info.m_status = (int)MapPlace.State.HAS_PLAY;
                }
            }

			mLastStageNum = hold_num;

            MTMapPlaceCtrl map_place_ctrl = map_place_obj.GetComponent<MTMapPlaceCtrl>();
            map_place_ctrl.mMapPlace = info;
            map_place_ctrl.ShowMapPlace();
        }
        if (last_group != null) {
            uicoc.CenterOn(last_group);
        }
    }

    private void MoveToStage(int fromStage, int toStage) {
        mShipMove.MoveTo(fromStage, toStage);
    }

    private void onCenterCallback(GameObject centeredObject) {
        Transform leftButton = GetTrans("left_button");
        Transform rightButton = GetTrans("right_button");
        // Centered names are checked by digit: a name containing 1 counts as the first page, so
        // only the right button shows; one containing 5 counts as the last, so only the left
        // button shows.
        if (centeredObject.name.Contains("1")) {
            NGUITools.SetActive(leftButton, false);
            NGUITools.SetActive(rightButton, true);
        }
        else if (centeredObject.name.Contains("5")) {
            NGUITools.SetActive(leftButton, true);
            NGUITools.SetActive(rightButton, false);
        }
        else {
            NGUITools.SetActive(leftButton, true);
            NGUITools.SetActive(rightButton, true);
        }
    }
}
