// Stand-in for the Umeng analytics Unity plugin: Umeng.Analytics and Umeng.GA, logging and keeping each call.
using System.Collections.Generic;
using UnityEngine;

namespace Umeng
{
    public class Analytics
    {
        // The calls sent, oldest first, as "<call> <args>" (e.g. "Event purchase failed:x").
        public static List<string> Events = new List<string>();

        /// <summary>
        /// Logs the call and keeps it in Events, rather than reporting it to the Umeng analytics
        /// service as the real plugin does.
        /// </summary>
        protected static void Send(string call)
        {
            Debug.Log("[Umeng] " + call);
            Events.Add(call);
        }

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Send("StartWithAppKeyAndChannelId " + appKey + " " + channelId);
        }

        public static void SetLogEnabled(bool value)
        {
            Send("SetLogEnabled " + value);
        }

        public static void Event(string eventId)
        {
            Send("Event " + eventId);
        }

        public static void Event(string eventId, string label)
        {
            Send("Event " + eventId + " " + label);
        }

        public static void Event(string eventId, Dictionary<string, string> attributes)
        {
            List<string> pairs = new List<string>();
            foreach (KeyValuePair<string, string> pair in attributes)
            {
                pairs.Add(pair.Key + "=" + pair.Value);
            }
            Send("Event " + eventId + " " + string.Join(",", pairs));
        }
    }

    public class GA : Analytics
    {
        public static void StartLevel(string level)
        {
            Send("StartLevel " + level);
        }

        public static void FinishLevel(string level)
        {
            Send("FinishLevel " + level);
        }

        public static void FailLevel(string level)
        {
            Send("FailLevel " + level);
        }
    }
}
