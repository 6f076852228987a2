/*
 * Drives periodic network and ad-image work from one component. InitTimer starts two repeating
 * invokes. NetRequest drains the CNet request queue into coroutines every half second.
 * CheckAdImages walks the unfiltered ad list every two seconds and starts getAppIcon for any icon
 * or full-screen image whose PNG is not yet on disk. getAppIcon shares two pieces of state with
 * CheckAdImages: requestImgs holds ids currently downloading so no second coroutine starts for
 * them, and adRequestBook counts attempts per id so each image is tried at most three times.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using MTProtocol;

public class CTimer : MonoBehaviour
{
	private float m_delay_syn_begin_time = 0;
	private bool m_delay_syn = false;
    public bool mHasInit = false;

	#region Init

    public void InitTimer()
    {
        // Only the first call starts the invokes; StopAllCoroutines and CancelInvoke clear
        // anything this component started before.
        if(mHasInit) return;
        mHasInit = true;
        StopAllCoroutines();
        CancelInvoke();
        InvokeRepeating("NetRequest", 0f, 0.5f);
        InvokeRepeating("CheckAdImages", 0f, 2f);
    }
	#endregion

	#region Net
    private MTProtocol.CNetParam mNetRequest = null;

    Hashtable adRequestBook = new Hashtable();//存储某个广告图片已经请求的次数，达到3不再请求
    HashSet<int> requestImgs = new HashSet<int>();//正在请求的图片

    void NetRequest()
    {
        // 获取请求，然后启动协程发送请求并将其移出队列
        mNetRequest = CNet.GetRequest();
        while (mNetRequest != null)
        {
            StartCoroutine(CNet.AsyncRequest(mNetRequest));
            mNetRequest = CNet.GetRequest();
        }
    }

    void CheckAdImages()
    {
        List<AdItem> items = CAdData.GetAdItems(true);
        for (int i = 0; i < items.Count; i++)
        {
            string path = CAdData.m_response_directory + items[i].m_icon_id.ToString() + ".png";
            if (!File.Exists(path))
            {
                // StartCoroutine runs getAppIcon up to its first yield at once, so the id is
                // already in requestImgs if the loop meets the same id again, for example when a
                // full image id equals an icon id.
                if (!requestImgs.Contains(items[i].m_icon_id))
                    StartCoroutine(getAppIcon(items[i].m_icon_id, items[i].m_icon_url));
            }

            if (items[i].m_show_full)
            {
                path = CAdData.m_response_directory + items[i].m_full_id.ToString() + ".png";
                if (!File.Exists(path))
                {
                    if (!requestImgs.Contains(items[i].m_full_id))
                        StartCoroutine(getAppIcon(items[i].m_full_id, items[i].m_full_url));
                }
            }
        }
    }

    IEnumerator getAppIcon(int appId, string imgUrl)
	{
        //检测本次请求是否已经请求超过三次
        if (!adRequestBook.Contains(appId.ToString()))
            adRequestBook.Add(appId.ToString(), 0);
        int requestTimes = (int)adRequestBook[appId.ToString()];
        // The count goes from 0 to 1 on the first attempt and from 2 to 3 on the third. A fourth
        // call finds 3 and exits without downloading, so an id that failed three times is not
        // fetched again even though CheckAdImages keeps calling.
        if (requestTimes >= 3)
        {
            yield break;
        }
        requestTimes++;
        adRequestBook[appId.ToString()] = requestTimes;

        MTProtocol.CDebug.LogError("#######getAppIcon():" + imgUrl +" requestImgs:"+requestImgs.Count+" reqestTimes:"+requestTimes + " adRequestBook cout:"+adRequestBook.Count);
        if (!requestImgs.Contains(appId))
            requestImgs.Add(appId);
		float begin_time = Time.realtimeSinceStartup;
		bool time_out = false;
        WWW www = new WWW(imgUrl);

        while (!www.isDone && !time_out)
        {
            // Gives up after 45 seconds of real time, which still advances while timeScale is
            // zero; the wait is a frame, which timeScale does not stop either.
            if (Time.realtimeSinceStartup - begin_time > 45) time_out = true;
            yield return null;
        }
        if (www.error == null && !time_out)
        {
            MTProtocol.CDebug.LogError("Get remove Texture:" + "id=" + appId);
            // Each read of www.texture makes a new texture, so the one saved is destroyed here.
            Texture2D texture = www.texture;
            CAdData.SaveIcon(appId, texture);
            Destroy(texture);
        }
        else
        {
            MTProtocol.CDebug.LogError("#######getAppIcon():failed:"+www.error);
            //第三次请求错误上传到友盟
            if (requestTimes >= 3)
            {
                CUmeng.SendEvt(UmengEvent.download_ad_img_fail, appId);
            }
        }
        www.Dispose();
        // Removing the id lets CheckAdImages start another attempt two seconds later if no file
        // was saved.
        requestImgs.Remove(appId);
        MTProtocol.CDebug.LogError("############requestImgs:" + requestImgs.Count);
	}

	#endregion
}
