/*
 * Runs an exit-confirmation window that also advertises recommended apps from CAdData. The first
 * InitWindow call caches transforms and sets up an item pool under recommend_list. Showing sends
 * an analytics event, fills the UI through InitUIValue and plays the in animation; hiding plays
 * the out animation and lets DelayClose deactivate the window half a second later. InitUIValue
 * places the first ad in the top slot, or as a full-screen image if it is flagged, puts the rest
 * into pooled items named by index, and starts SetIcon coroutines that load each icon once its PNG
 * appears on disk. Item clicks open download URLs; yes quits and no hides.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using MTProtocol;


public class MTExitWindowHandle : MTUIWindowRoot
{
    private GameObject mAppItemObj;
    private MTInstantian mAppItemPool = new MTInstantian();
    private List<AdItem> list = new List<AdItem>();
    private List<GameObject> lineObjList = new List<GameObject>();

    static string[] needAddWidgetObj = new string[] { "recommend_root", "recommend_list", "top_game", "recommend_name", "frame_parent" ,"full_group"};

    public static bool sHasSound = true;

    public override void InitWindow(bool showWindow = true, int status = 0)
    {
        if (WindowNeedTran.Count == 0)
        {
            //all ui object in this window
            GetAllTrans(needAddWidgetObj, ref WindowNeedTran);
            mAppItemObj = LoadUIPrefab("ad_item");
            mAppItemPool.Init(GetTrans("recommend_list"), mAppItemObj, 180, 190, 3);

            if (showWindow == false)
            {
                NGUITools.SetActive(mCurTran, false);
                return;
            }
        }
        if (showWindow == false)
        {
            mCurTran.animation.Play("exit_window_out");
            // Started by name so that StopCoroutine("DelayClose") on a later show can cancel it
            // before it hides the reopened window.
            StartCoroutine("DelayClose");
        }
        else if (showWindow == true)
        {
            CUmeng.SendEvt(UmengEvent.show_ad_window);

            NGUITools.SetActive(mCurTran, true);
            // Cancels a pending hide when the window is reopened within the half-second close
            // delay.
            StopCoroutine("DelayClose");

            InitUIValue();

            base.transform.animation.Play("exit_window_in");
        }
    }

    IEnumerator DelayClose()
    {
        yield return new WaitForSeconds(0.5f);

        NGUITools.SetActive(mCurTran, false);
        StopAllCoroutines();
    }

    public override void OnHandleUIObject(GameObject obj)
    {
        base.OnHandleUIObject(obj);

        //音效
        MTMusicControl.PlayClickSound(Enum_Music.a_normal_click);

        if (obj.name.Contains("ad_item"))
        {
            // InitUIValue names items "<index>_ad_item", so the text before the first '_' is the
            // list index; e.g. "2_ad_item" selects list[2].
            int index = int.Parse(obj.name.Split('_')[0]);
            AdItem item = list[index];
            CUmeng.SendEvt(UmengEvent.show_ad_window_click, item.m_icon_id.ToString());
            // A click adds 3 recommend times, while simply being shown in the top slot adds 1.
            CAdData.AddRecommendTimes(list[index].m_icon_id, 3);
            Application.OpenURL(list[index].m_download_url);
        }
        else
        {
            switch (obj.name)
            {
                // Both the full-screen image and the get button act on the first ad, the one in
                // the top slot.
                case "full_group":
					case "get_button":
                        AdItem item = list[0];
                        CUmeng.SendEvt(UmengEvent.show_ad_window_click, item.m_icon_id.ToString());
                        CAdData.AddRecommendTimes(list[0].m_icon_id, 3);
                        Application.OpenURL(list[0].m_download_url);
                        break;
                case "yes_button":
                    Application.Quit();
                    break;
                case "no_button":
                    InitWindow(false);
                    break;
                
            }
        }
        
    }

    private void InitUIValue()
    {
        // Stops icon loads left over from a previous show so they do not write into reused pooled
        // items.
        StopAllCoroutines();
        list = CAdData.GetAdItems(false);
        List<Transform> lineChildTransList = new List<Transform>();
        // One pooled item for each app after the first, since the first goes into the top_game
        // slot.
        mAppItemPool.GopInstantiate(list.Count - 1, ref lineChildTransList);
        bool hasFull = false;

        for (int i = 0; i < list.Count; i++)
        {
            Transform item;

            AdItem adItem = list[i];
            if (i == 0)
            {
                item = GetTrans("top_game");
                SetSysLabel(GetTrans("recommend_name"), adItem.m_name);
                CAdData.AddRecommendTimes(adItem.m_icon_id, 1);
                // With a full-screen first ad, the loop breaks after starting its two icon loads,
                // so the later items get no names, labels or icons.
                if(adItem.m_show_full)
                {
                    hasFull = true;
                    StartCoroutine(SetIcon(list[i].m_icon_id, item));
                    NGUITools.SetActive(GetTrans("full_group"), true);
                    NGUITools.SetActive(GetTrans("recommend_root"), false);
                    StartCoroutine(SetIcon(list[i].m_full_id, GetTrans("full_group")));  
                    break; 
                }
            }
            else
            {
                // Rows of three under recommend_list, one item for each app after the first.
                item = lineChildTransList[i - 1];
                item.name = i + "_ad_item";
                SetSysLabel(GetTrans(item, "app_name"), adItem.m_name);
            }

            StartCoroutine(SetIcon(list[i].m_icon_id, item));
        }
        // The grid lines are drawn only in list mode, for the apps below the top one.
        if(!hasFull)
        {
            NGUITools.SetActive(GetTrans("full_group"), false);
            NGUITools.SetActive(GetTrans("recommend_root"), true);
            SetupInnerFrame(list.Count - 1, GetTrans("frame_parent"));
        }
    }

    private IEnumerator SetIcon(int appId, Transform item)
    {
        NGUITools.SetActive(GetTrans(item,"loading"), true);
        NGUITools.SetActive(GetTrans(item,"icon"), false);
        string path = CAdData.m_response_directory + appId + ".png";
        while (!System.IO.File.Exists(path))
        {
            yield return new WaitForSeconds(0.2f);
        }
        string url = "file://" + CAdData.m_response_directory + appId + ".png";
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && www.error == null)
        {
            MTProtocol.CDebug.LogError("Get local img:" + url);
            NGUITools.SetActive(GetTrans(item, "loading"), false);
            NGUITools.SetActive(GetTrans(item, "icon"), true);
            UITexture icon = item.GetComponentInChildren<UITexture>();
            Destroy(icon.mainTexture);
            icon.mainTexture = www.texture;
        }
        // Disposed whether or not the load succeeded.
        www.Dispose();
    }

    /// <summary>
    /// Line count: 1 app gives 0 lines, 2 apps give 1, and 3 or more give 2 vertical lines plus
    /// (appNum - 1) / 3 horizontal ones; e.g. 5 apps give 2 + 1 = 3. Zero or fewer apps give none.
    /// </summary>
    public void SetupInnerFrame(int appNum, Transform parent)
    {
        int lineNum = 0;
        if(appNum == 1)
        {
            lineNum = 0;
        }
        else if(appNum == 2)
        {
            lineNum = 1;
        }
        else if(appNum >= 3)
        {
            lineNum = 2 + (appNum - 1) / 3;
        }

        GameObject lineObj = null;
        for (int i = 0; i < lineNum; i++)
        {
            // Reuses lines made by earlier calls and instantiates only the ones still missing.
            if (i > lineObjList.Count - 1)
            {
                lineObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/ui_iphone/ui_item/ad_frame_line"));
                lineObj.transform.parent = parent;
                NGUITools.SetLayer(lineObj, parent.gameObject.layer);
                lineObjList.Add(lineObj);
            }
        }

        // Destroys lines left over from an earlier, longer list.
        while (lineObjList.Count > lineNum)
        {
            GameObject.Destroy(lineObjList[lineNum]);
            lineObjList.RemoveAt(lineNum);
        }

        for (int i = 0; i < lineObjList.Count; i++)
        {
            Transform trans = lineObjList[i].transform;

            if (i == 0)//vertical 1
            {
                // Each vertical line spans 180 units per row of three, rounded up; e.g. 5 apps
                // give (5 + 2) / 3 = 2 rows, so a length of 360.
                trans.localScale = new Vector3(180 * ((appNum + 2) / 3), 2, 0);
                trans.localPosition = new Vector3(190, 0, 0);
                trans.localRotation = Quaternion.Euler(0, 0, -90);
            }
            else if (i == 1)//vertical 2
            {
                trans.localScale = new Vector3(180 * ((appNum + 2) / 3), 2, 0);
                trans.localPosition = new Vector3(380, 0, 0);
                trans.localRotation = Quaternion.Euler(0, 0, -90);
            }
            else//horizontal
            {
                
                CDebug.LogError("########line:" + i/3);
                trans.localScale = new Vector3(570, 2, 0);
                // Horizontal lines go one row apart: i = 2 at y = -180 and i = 3 at -360.
                trans.localPosition = new Vector3(0, -180 * (i - 1), 0);
            }
        }
    }
}
