// The maker's library (MTProtocol): CNet and CNetParam, the queue of server requests and their sending with WWW.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MTProtocol
{
    public class CNetParam
    {
        public int m_id;
        public string m_name;
        public int m_retry_times;

        // need_login and show_wait are taken as given: this server needs no login and no wait
        // indicator is shown, so neither changes how the request is sent.
        public CNetParam(int id, string name, bool need_login, int retry_times, bool show_wait)
        {
            m_id = id;
            m_name = name;
            m_retry_times = retry_times;
        }
    }

    /// <summary>
    /// Request queues a request; CTimer takes them out with GetRequest and runs AsyncRequest for
    /// each. A request fetches m_server_url + its name; "ad_json" answers go to CAdData.LoadData.
    /// </summary>
    public class CNet
    {
        private const int ERR_OK = 0;
        private const int ERR_NO_SERVER = 1;
        private const int ERR_NETWORK = 2;

        // The server's base URL, ending in "/": the server setting, read from the Resources text
        // file config/server when first needed while it is null.
        public static string m_server_url = null;

        private static Queue<CNetParam> sRequests = new Queue<CNetParam>();
        private static int sErrCode = ERR_OK;

        private static string GetServerUrl()
        {
            if (m_server_url == null)
            {
                TextAsset text = Resources.Load("config/server") as TextAsset;
                m_server_url = (text != null) ? text.text.Trim() : string.Empty;
            }
            return m_server_url;
        }

        public static void Request(CNetParam param)
        {
            sRequests.Enqueue(param);
        }

        // The next queued request, taken out of the queue; null when none is left.
        public static CNetParam GetRequest()
        {
            if (sRequests.Count == 0)
            {
                return null;
            }
            return sRequests.Dequeue();
        }

        // The result code of the last finished request (0 ok); clear sets it back to 0.
        public static int GetErrCode(bool clear)
        {
            int code = sErrCode;
            if (clear)
            {
                sErrCode = ERR_OK;
            }
            return code;
        }

        // Tries the request up to m_retry_times times (at least once) until one succeeds.
        public static IEnumerator AsyncRequest(CNetParam param)
        {
            string server = GetServerUrl();
            if (string.IsNullOrEmpty(server))
            {
                CDebug.LogError("[CNet] no server url for request: " + param.m_name);
                sErrCode = ERR_NO_SERVER;
                yield break;
            }

            string url = server + param.m_name;
            int tries = (param.m_retry_times > 1) ? param.m_retry_times : 1;
            for (int i = 0; i < tries; i++)
            {
                WWW www = new WWW(url);
                yield return www;

                if (www.error == null)
                {
                    sErrCode = ERR_OK;
                    HandleResponse(param, www.text);
                    yield break;
                }
                CDebug.LogError("[CNet] request " + param.m_id + " " + url + " failed (" + (i + 1) + "/" + tries + "): " + www.error);
                sErrCode = ERR_NETWORK;
            }
        }

        private static void HandleResponse(CNetParam param, string text)
        {
            switch (param.m_name)
            {
                case "ad_json":
                    CAdData.LoadData(text);
                    break;
            }
        }
    }
}
