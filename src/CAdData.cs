/*
 * Keeps the ad list and per-app recommendation counts as JSON in persistent storage, and builds
 * sorted ad items from them. Initialize must run first. It queues the network request for the ad
 * list and sets the image directory that SaveIcon, LoadIcon and CheckImage build paths from. It
 * also loads the cached list and the counts file, creating an empty counts object when no file
 * exists. LoadData replaces the list with a fresh response and writes it back to disk. GetAdItems
 * turns the list into items, filtering by which images are on disk and ordering by how often each
 * app was recommended.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using MTProtocol;

public class CAdData : MonoBehaviour
{
    /// <summary>
    /// Cache of the last ad list received through LoadData, read back by Initialize on the next
    /// run.
    /// </summary>
    public static string AdDataPATH = Application.persistentDataPath + "/" + "ad_json.txt";
    /// <summary>
    /// Per-app recommendation counts, stored as one JSON object keyed by the app id as text, with
    /// the count as its number value.
    /// </summary>
    public static string AdRecommendPath = Application.persistentDataPath + "/" + "ad_recommend_json.txt";
    public static string m_response_directory;
    /// <summary>
    /// Stays null until a cached file or LoadData supplies it; GetAdItems returns an empty list
    /// while it is null.
    /// </summary>
    public static JSONObject sData = null;
    /// <summary>
    /// Must be non-null before GetRecommendedTimes or AddRecommendTimes run, which Initialize
    /// ensures by creating an empty object when no file exists.
    /// </summary>
    public static JSONObject sRecommend = null;
    public static bool mInitFinish = false;

    /// <summary>
    /// Real-time stamp of the last RequestData call, compared by AllowSendRequest.
    /// </summary>
    static float lastRequestTime = 0f;

    public static void Initialize()
    {
        // Repeated calls do nothing, so the request and the file loads happen once per process.
        if (mInitFinish) return;

        RequestData();

        m_response_directory = Application.persistentDataPath + "/";

        mInitFinish = true;
        if (!Directory.Exists(m_response_directory))
        {
            Directory.CreateDirectory(m_response_directory);
        }
        //初始化推荐
        if (File.Exists(AdRecommendPath))
        {
            string content = CUtility.LoadFile(AdRecommendPath);
            sRecommend = new JSONObject(content);
        }
        else
        {
            sRecommend = new JSONObject(JSONObject.Type.OBJECT);
        }
        if (File.Exists(AdDataPATH))
        {
            string content = CUtility.LoadFile(AdDataPATH);
            sData = new JSONObject(content);
        }
    }


    public static void LoadData(string content)
    {
        sData = new JSONObject(content);
        //存起来
        CUtility.SaveFile(AdDataPATH, content);
    }

    public static bool AllowSendRequest()
    {
        // 4 * 3600 is 14400 seconds, so after a request made at 100 s the next one is allowed only
        // once real time passes 14500 s.
        if (Time.realtimeSinceStartup - lastRequestTime > 4 * 3600) return true;
        return false;
    }

    public static void RequestData()
    {
        lastRequestTime = Time.realtimeSinceStartup;
        CNetParam param = new CNetParam(0, "ad_json", false, 3, false);
        // CTimer.NetRequest drains CNet.GetRequest every half second and starts each send as a
        // coroutine.
        CNet.Request(param);
    }

    /// <summary>
    /// With raw false, an item is returned only if its icon file is on disk, and its full-screen
    /// flag is cleared when that image is missing. With raw true, every non-null entry is returned,
    /// so CTimer can find images still to download.
    /// </summary>
    public static List<MTProtocol.AdItem> GetAdItems(bool raw = false)
    {
        List<MTProtocol.AdItem> items = new List<MTProtocol.AdItem>();
        if (sData == null) return items;
        JSONObject obj_items = sData["apps"];
        if (obj_items == null) return items;
        for (int i = 0; i < obj_items.list.Count; i++)
        {
            // 如果items[i] 对象被下载下来了，同时对应的json的字段存在
            if (obj_items[i] != null && obj_items[i].type != JSONObject.Type.NULL)
            {
                // 检查图片是否已经被下载，如果没有下载那么跳过
                MTProtocol.AdItem item = new MTProtocol.AdItem();
                item.m_icon_id = (int)obj_items[i]["icon_id"].n;
                if (!CheckImage(item.m_icon_id) && !raw) continue;

                item.m_icon_url = obj_items[i]["icon_url"].str;
                item.m_full_id = (int)obj_items[i]["full_id"].n;
                item.m_full_url = obj_items[i]["full_url"].str;
                // Any nonzero number counts as true.
                item.m_show_full = ((int)obj_items[i]["show_full"].n == 0) ? false : true;
                if (item.m_show_full && !raw && !CheckImage(item.m_full_id))
                    item.m_show_full = false;
                item.m_name = obj_items[i]["name"].str;
                item.m_order = (int)obj_items[i]["order"].n;
                item.m_download_url = obj_items[i]["dl_url"].str;
                //获取推荐次数
                item.m_recommend_times = GetRecommendedTimes(item.m_icon_id);
                items.Add(item);
            }
        }
        // Least-recommended apps come first, and ties fall back to ascending order. For example,
        // (times 0, order 5) precedes (times 1, order 2), and (times 0, order 2) precedes (times
        // 0, order 5). List.Sort is not stable, so items equal in both keys can come out in either
        // order.
        items.Sort((x, y) =>
        {
            if (x.m_recommend_times < y.m_recommend_times) return -1;
            else if (x.m_recommend_times > y.m_recommend_times) return 1;
            else return x.m_order - y.m_order;
        });
        return items;
    }

    public static void SaveIcon(int appId, Texture2D texture)
    {
        // Files are named by id, so id 12 becomes 12.png in the response directory. While
        // m_response_directory is still null, the concatenation yields just the bare file name.
        string _path = m_response_directory + appId.ToString() + ".png";
        if (File.Exists(_path))
        {
            File.Delete(_path);
        }
        byte[] pngData = texture.EncodeToPNG();
        File.WriteAllBytes(_path, pngData);
    }

    public static Texture2D LoadIcon(int appId)
    {
        string _path = m_response_directory + appId.ToString() + ".png";
        if (!File.Exists(_path))
        {
            return null;
        }
        CDebug.LogError(_path);
        byte[] fileData = File.ReadAllBytes(_path);
        // LoadImage resizes the texture to the image's own size, so 100 by 100 is only a starting
        // size.
        Texture2D texture = new Texture2D(100, 100);
        texture.LoadImage(fileData);
        return texture;
    }

    public static bool CheckImage(int imageId)
    {
        string path = m_response_directory + imageId.ToString() + ".png";
        if (File.Exists(path)) return true;
        return false;
    }

    public static int GetRecommendedTimes(int appId)
    {
        int times = 0;
        // An app with no stored count counts as zero.
        if (sRecommend.HasField(appId.ToString()))
        {
            times = (int)sRecommend[appId.ToString()].n;
        }
        return times;
    }

    public static void AddRecommendTimes(int appId, int times)
    {
        int old = 0;
        if (sRecommend.HasField(appId.ToString()))
        {
            old = (int)sRecommend[appId.ToString()].n;
        }
        old += times;
        // AddField on an existing key overwrites it, so a stored 2 plus times 1 becomes 3. The
        // whole object is rewritten to disk on every call.
        sRecommend.AddField(appId.ToString(), old);
        CUtility.SaveFile(AdRecommendPath, sRecommend.ToString());
    }

    /// <summary>
    /// Sorts ten hand-built items with the same comparer as GetAdItems and logs their ids. The
    /// expected order is 4, 3, 5, 6, 7, 8, 10, 2, then 9 and 1 in either order, since both have
    /// times 9 and order 9.
    /// </summary>
    public static void Test()
    {
        List<MTProtocol.AdItem> items = new List<MTProtocol.AdItem>();
        MTProtocol.AdItem item;

        item = new MTProtocol.AdItem();
        item.m_icon_id = 10;
        item.m_order = 10;
        item.m_recommend_times = 0;
        items.Add(item);

        item = new MTProtocol.AdItem();
        item.m_icon_id = 9;
        item.m_order = 9;
        item.m_recommend_times = 9;
        items.Add(item);

        item = new MTProtocol.AdItem();
        item.m_icon_id = 1;
        item.m_order = 9;
        item.m_recommend_times = 9;
        items.Add(item);

        item = new MTProtocol.AdItem();
        item.m_icon_id = 2;
        item.m_order = 2;
        item.m_recommend_times = 9;
        items.Add(item);

        item = new MTProtocol.AdItem();
        item.m_icon_id = 3;
        item.m_order = 5;
        item.m_recommend_times = -1;
        items.Add(item);

        item = new MTProtocol.AdItem();
        item.m_icon_id = 4;
        item.m_order = 4;
        item.m_recommend_times = -1;
        items.Add(item);

        item = new MTProtocol.AdItem();
        item.m_icon_id = 5;
        item.m_order = 5;
        item.m_recommend_times = 0;
        items.Add(item);

        item = new MTProtocol.AdItem();
        item.m_icon_id = 6;
        item.m_order = 6;
        item.m_recommend_times = 0;
        items.Add(item);

        item = new MTProtocol.AdItem();
        item.m_icon_id = 7;
        item.m_order = 7;
        item.m_recommend_times = 0;
        items.Add(item);

        item = new MTProtocol.AdItem();
        item.m_icon_id = 8;
        item.m_order = 8;
        item.m_recommend_times = 0;
        items.Add(item);

        items.Sort((x, y) =>
        {
            if (x.m_recommend_times < y.m_recommend_times) return -1;
            else if (x.m_recommend_times > y.m_recommend_times) return 1;
            else return x.m_order - y.m_order;
        });
        for (int i = 0; i < items.Count; i++)
        {
            Debug.LogError("icon id:" + items[i].m_icon_id);
        }
    }
}
