// Stand-in for the customised LitJson's extra JsonData members (GetLists, GetKeys, GetDictionary, ...), over the LitJson package.
using System.Collections.Generic;

namespace LitJson
{
    public static class JsonDataExtensions
    {
        // The elements of a JSON array, each wrapped as a JSONObject; empty for any other type.
        public static JsonBetterList<JSONObject> GetLists(this JsonData data)
        {
            JsonBetterList<JSONObject> list = new JsonBetterList<JSONObject>();
            if (data == null || !data.IsArray) return list;
            for (int i = 0; i < data.Count; i++)
            {
                list.Add(new JSONObject(data[i]));
            }
            return list;
        }

        // The keys of a JSON object in their order; empty for any other type.
        public static JsonBetterList<string> GetKeys(this JsonData data)
        {
            JsonBetterList<string> keys = new JsonBetterList<string>();
            if (data == null || !data.IsObject) return keys;
            foreach (string key in data.Keys)
            {
                keys.Add(key);
            }
            return keys;
        }

        // The members of a JSON object, each value wrapped as a JSONObject; empty for any other type.
        public static Dictionary<string, JSONObject> GetDictionary(this JsonData data)
        {
            Dictionary<string, JSONObject> dic = new Dictionary<string, JSONObject>();
            if (data == null || !data.IsObject) return dic;
            foreach (string key in data.Keys)
            {
                dic[key] = new JSONObject(data[key]);
            }
            return dic;
        }

        public static Dictionary<string, JSONObject> ToDirectory(this JsonData data)
        {
            return GetDictionary(data);
        }

        // Nothing is cached here (every call above builds afresh), so there is nothing to drop.
        public static void ResetList(this JsonData data)
        {
        }

        public static void ResetKeys(this JsonData data)
        {
        }
    }
}
