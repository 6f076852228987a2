/*
 * Places a GameObject on a path read from the JSON text resource config/path and tweens it along a
 * run of that path's nodes. Init must be called first: it loads the nodes into m_path and snaps
 * the object to the node indexed by the current stage number from configuration. MoveTo then
 * animates through the inclusive node range between two indices using iTween.
 */
using System;
using System.Globalization;
using LitJson;
using UnityEngine;

public class MTMoveTo : MonoBehaviour
{
    private Transform cur_tran;
    private iTween cur_iTween;
    private Vector3[] m_path;
    private float delay;
    /// <summary>
    /// Resources path, given without the file extension.
    /// </summary>
    private string path_doc_name = "config/path";
    private bool is_init = true;

    public void Init()
    {
        m_path = ReadPath();
        int cur_stage_num = MTProtocol.CConfiguration.GetConfigInt(MTProtocol.ConfigurationNameType.CUR_STAGE_NUM);
        StandOnPoint(cur_stage_num);
    }

    private void Update()
    {
    }

    /// <summary>
    /// Each path in the file overwrites nodes, so only the last listed path is returned; with a
    /// path_count of 0 the result is null.
    /// </summary>
    public Vector3[] ReadPath()
    {
        TextAsset asset = (TextAsset)Resources.Load(path_doc_name);
        if (asset == null)
        {
            Debug.LogError("Have a bug");
        }
        JsonData data = JsonMapper.ToObject(asset.text);
        int path_count = (int)data["path_count"];
        string path_name = string.Empty;
        int nodes_count = 0;
        Vector3[] nodes = null;
        Vector3 node = new Vector3();
        JsonData path_list = data["value"];
        for (int i = 0; i < path_count; i++)
        {
            path_name = (string)path_list[i]["name"];
            nodes_count = (int)path_list[i]["nodes_count"];
            nodes = new Vector3[nodes_count];
            for (int j = 0; j < nodes_count; j++)
            {
                try
                {
                    // A failed parse of any coordinate turns the whole node into the origin.
                    node.x = float.Parse((string)path_list[i]["nodes"][j]["x"], CultureInfo.InvariantCulture);
                    node.y = float.Parse((string)path_list[i]["nodes"][j]["y"], CultureInfo.InvariantCulture);
                    node.z = float.Parse((string)path_list[i]["nodes"][j]["z"], CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    node = Vector3.zero;
                }
                nodes[j] = node;
            }
        }
        return nodes;
    }

    private void StandOnPoint(int pointIndex)
    {
        // Only the upper bound is clamped: with 5 nodes, index 7 stands on node 4.
        if (pointIndex >= m_path.Length)
        {
            pointIndex = m_path.Length - 1;
        }
        base.transform.position = m_path[pointIndex];
    }

    public void MoveTo(int fromIndex, int toIndex)
    {
        // The range is inclusive: from 2 to 5 gives a length of 4, covering nodes 2, 3, 4 and 5.
        int length = (toIndex - fromIndex) + 1;
        // A toIndex before fromIndex skips the animation and snaps straight to toIndex.
        if (length <= 0)
        {
            Debug.LogError("Have a bug");
            this.StandOnPoint(toIndex);
        }
        else
        {
            Vector3[] pathNodes = new Vector3[length];
            for (int i = 0; i < length; i++)
            {
                pathNodes[i] = m_path[fromIndex + i];
            }
            // Moves through the copied nodes at speed 0.3 with linear easing and keeps the
            // returned tween in cur_iTween.
            this.cur_iTween = iTween.MoveTo(base.gameObject, iTween.Hash(new object[] { "path", pathNodes, "speed", 0.3f, "easetype", iTween.EaseType.linear, "oncomplete", string.Empty, "onupdate", string.Empty }), null, null);
        }
    }
}
