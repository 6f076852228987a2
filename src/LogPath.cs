/*
 * Keeps named node paths loaded from a JSON text resource and hands them out to moving objects.
 * ReadPath parses the resource and stores each path through AddPath under a lowercased name.
 * GetNextPath looks for paths whose start or end lies near a given position and returns their
 * nodes ordered to begin at that end. It also records which path each Transform holds, so that
 * other callers prefer unclaimed paths. LogAllPath writes paths in the same JSON shape that
 * ReadPath reads, and ReadPath must run before GetNextPath can return anything.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using UnityEngine;

public class LogPath
{
    /// <summary>
    /// Threshold compared against MyDistance, which returns a squared value, so ends within 0.1
    /// units count as touching (0.1 squared is 0.01).
    /// </summary>
    private float m_distance = 0.01f;
    /// <summary>
    /// Which path each Transform currently holds, stored as that path's position in the enumeration
    /// of m_paths; each Transform has at most one entry.
    /// </summary>
    private Dictionary<Transform, int> m_exist_path = new Dictionary<Transform, int>();
    /// <summary>
    /// Nodes keyed by lowercased path name, filled through AddPath.
    /// </summary>
    public Dictionary<string, Vector3[]> m_paths = new Dictionary<string, Vector3[]>();

    public LogPath()
    {
    }

    /// <summary>
    /// Returns null when no stored path starts or ends near pos.
    /// </summary>
    public Vector3[] GetNextPath(Transform obj, Vector3 pos)
    {
        List<MyPath> list = new List<MyPath>();
        // MyPath is a struct, so each Add stores a separate copy of the fields set at that moment.
        MyPath tempPath = new MyPath();
        int index = 0;
        foreach (KeyValuePair<string, Vector3[]> pair in this.m_paths)
        {
            // A path that starts at pos is used as stored, and one that ends there is reversed so
            // it still begins at pos; the start check wins when both ends are near.
            if (MyDistance(pair.Value[0], pos) < this.m_distance)
            {
                tempPath.m_index = index;
                tempPath.m_list = pair.Value;
                list.Add(tempPath);
            }
            else if (MyDistance(pair.Value[pair.Value.Length - 1], pos) < this.m_distance)
            {
                tempPath.m_index = index;
                tempPath.m_list = ReverseList(pair.Value);
                list.Add(tempPath);
            }
            // index advances for every path, matched or not, so it equals the enumeration position
            // that m_exist_path records.
            index++;
        }
        // Dropping the caller's previous claim first lets its own old path count as free again.
        if (this.m_exist_path.ContainsKey(obj))
        {
            this.m_exist_path.Remove(obj);
        }
        if (list.Count > 0)
        {
            List<MyPath> free_list = new List<MyPath>();
            for (int j = 0; j < list.Count; j++)
            {
                if (!this.m_exist_path.ContainsValue(list[j].m_index))
                {
                    free_list.Add(list[j]);
                }
            }
            // When every candidate is held by another object, the choice falls back to all
            // candidates instead of returning nothing.
            if (free_list.Count == 0)
            {
                free_list = list;
            }
            // The integer Range excludes its upper bound, so pick is always a valid index; for
            // example, 3 free paths give 0, 1 or 2.
            int pick = UnityEngine.Random.Range(0, free_list.Count);
            this.m_exist_path.Add(obj, free_list[pick].m_index);
            return free_list[pick].m_list;
        }
        return null;
    }

    /// <summary>
    /// Squared distance in the x-y plane only, with z ignored; for example, (0,0,5) and (0.05,0,0)
    /// give 0.0025.
    /// </summary>
    public static float MyDistance(Vector3 v1, Vector3 v2)
    {
        return (((v1.x - v2.x) * (v1.x - v2.x)) + ((v1.y - v2.y) * (v1.y - v2.y)));
    }

    /// <summary>
    /// Builds a new reversed array and leaves the stored path unchanged.
    /// </summary>
    public static Vector3[] ReverseList(Vector3[] list)
    {
        List<Vector3> reversed = new List<Vector3>();
        for (int i = 0; i < list.Length; i++)
        {
            reversed.Add(list[i]);
        }
        reversed.Reverse();
        return reversed.ToArray();
    }

    /// <summary>
    /// Returns false only when the resource is missing. It expects path_count and a value array
    /// whose entries hold name, nodes_count and nodes with x, y and z as strings.
    /// </summary>
    public bool ReadPath(string path_doc_name)
    {
        TextAsset asset = (TextAsset)Resources.Load("config/" + path_doc_name);
        if (asset == null)
        {
            return false;
        }
        JsonData data = JsonMapper.ToObject(asset.text);
        int path_count = (int)data["path_count"];
        string path_name = string.Empty;
        int nodes_count = 0;
        Vector3[] v3_list = null;
        Vector3 node = new Vector3();
        JsonData path_list = data["value"];
        for (int i = 0; i < path_count; i++)
        {
            path_name = (string)path_list[i]["name"];
            nodes_count = (int)path_list[i]["nodes_count"];
            v3_list = new Vector3[nodes_count];
            for (int j = 0; j < nodes_count; j++)
            {
                try
                {
                    // A node with any coordinate that fails to parse becomes the origin as a
                    // whole.
                    node.x = float.Parse((string)path_list[i]["nodes"][j]["x"], CultureInfo.InvariantCulture);
                    node.y = float.Parse((string)path_list[i]["nodes"][j]["y"], CultureInfo.InvariantCulture);
                    node.z = float.Parse((string)path_list[i]["nodes"][j]["z"], CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    node = Vector3.zero;
                }
                v3_list[j] = node;
            }
            this.AddPath(path_name, v3_list);
        }
        return true;
    }

    /// <summary>
    /// Names are lowercased when stored, so lookups must lowercase too, and a repeated name
    /// replaces the earlier nodes.
    /// </summary>
    private void AddPath(string path_name, Vector3[] v3_list)
    {
        if (!this.m_paths.ContainsKey(path_name.ToLower()))
        {
            this.m_paths.Add(path_name.ToLower(), v3_list);
        }
        else
        {
            this.m_paths.Remove(path_name.ToLower());
            this.m_paths.Add(path_name.ToLower(), v3_list);
        }
    }

    /// <summary>
    /// Logs each path name followed by one line per node.
    /// </summary>
    private void DebugPath()
    {
        foreach (KeyValuePair<string, Vector3[]> pair in this.m_paths)
        {
            Debug.Log(pair.Key);
            for (int i = 0; i < pair.Value.Length; i++)
            {
                Debug.Log(string.Concat(new object[] { pair.Value[i].x, ",", pair.Value[i].y, ",", pair.Value[i].z }));
            }
        }
    }

    /// <summary>
    /// Coordinates are written as strings, which ReadPath casts back before parsing. x and y keep
    /// at most three decimals, while z keeps full precision.
    /// </summary>
    public static void LogAllPath(Dictionary<string, iTweenPath> paths)
    {
        JsonData data = new JsonData();
        data["path_count"] = paths.Count;
        JsonData path_list = new JsonData();
        foreach (KeyValuePair<string, iTweenPath> pair in paths)
        {
            JsonData one_path = new JsonData();
            one_path["name"] = pair.Key;
            one_path["nodes_count"] = pair.Value.nodes.Count;
            JsonData node_list = new JsonData();
            for (int i = 0; i < pair.Value.nodes.Count; i++)
            {
                JsonData item = new JsonData();
                item["x"] = pair.Value.nodes[i].x.ToString("0.###", CultureInfo.InvariantCulture);
                item["y"] = pair.Value.nodes[i].y.ToString("0.###", CultureInfo.InvariantCulture);
                item["z"] = pair.Value.nodes[i].z.ToString(CultureInfo.InvariantCulture);
                node_list.Add(item);
            }
            one_path["nodes"] = node_list;
            path_list.Add(one_path);
        }
        data["value"] = path_list;
        // The output lands as path.txt under Resources/config, which is where ReadPath("path")
        // looks.
        NGUITools.WriteBinary("Assets/Resources/config", "path.txt", System.Text.Encoding.Default.GetBytes(data.ToJson()));
    }

    /// <summary>
    /// Pairs a candidate path's enumeration index with its nodes, ordered to start at the requested
    /// position.
    /// </summary>
    public struct MyPath
    {
        public int m_index;
        public Vector3[] m_list;
    }
}
