/*
 * Hands out UI cameras and render layers for NGUI windows. Init marks layers 17 to 31 as free and
 * builds a pool of copies of the UICamera prefab under the root. GetCamera either gives a window
 * its own pooled camera, at a depth stacked above the previous non-static window camera, or
 * registers a camera-less entry for a scroll view in a free depth slot just above its window's
 * camera. The Return methods free layers and send cameras back to the pool, and
 * m_used_camera_queue is the shared record of everything in use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MTCameraQueue
{
    /// <summary>
    /// Stored by value in the list, so GetLayer and ReuseLayer copy an entry out, change m_is_used,
    /// and write it back; changing the copy alone would leave the list unchanged.
    /// </summary>
    struct LayerStatus
    {
        public int m_layer;
        public bool m_is_used;
    }
    MTInstantian m_ui_camera_pool;
    Transform m_root;

    static string m_camera_prefab_name = "UICamera";
    BetterList<CameraQueueObj> m_used_camera_queue;
    BetterList<LayerStatus> m_layer_status_list;


    // 常用全局变量
    public static int CAMERA_BEGIN_LAYER = 17;
    public static int CAMERA_END_LAYER = 32;
    /// <summary>
    /// Depth of the first window camera. Each later window camera gets WINDOW_DEPTH more, and the
    /// depths in between are slots for that window's scroll cameras. Example: windows at 3 and 10,
    /// with 4 to 9 free for the first window's scroll cameras.
    /// </summary>
    static int CAMERA_BEGIN_DEPTH = 3;
    static int WINDOW_DEPTH = 7;

    /// <summary>
    /// A returned camera is moved to this layer so it stops rendering the layer being freed.
    /// </summary>
    public static int UI_TEMP_LAYER = 16;

    /// <summary>
    /// Scratch list reused by GetCamera: index k is true when depth window_camera_depth + k is
    /// already taken in the current window.
    /// </summary>
    BetterList<bool> m_is_depth_use = new BetterList<bool>();


    public void Init(Transform root)
    {
        m_used_camera_queue = new BetterList<CameraQueueObj>();
        m_layer_status_list = new BetterList<LayerStatus>();
        for (int i = CAMERA_BEGIN_LAYER; i < CAMERA_END_LAYER; i++)
        {
            LayerStatus cur_add_layer = new LayerStatus();
            cur_add_layer.m_layer = i;
            cur_add_layer.m_is_used = false;
            m_layer_status_list.Add(cur_add_layer);
        }

        m_root = root;

        GameObject ui_camera_prefab = (GameObject)Resources.Load(MTUIController.GetPrefabPath(MTPrefabType.UI_IPHONE4) + m_camera_prefab_name);
        m_ui_camera_pool = new MTInstantian();
        m_ui_camera_pool.Init(root, ui_camera_prefab, 0f, 0f, 1);
    }

    public CameraQueueObj GetCamera(Transform window_trans, bool is_window_camera = false, int depth= 0)
    {
        CameraQueueObj cur_queue_obj = new CameraQueueObj();
        // With nothing registered yet, only a window camera request goes on; any other request
        // gets an empty object that is not registered.
        if (m_used_camera_queue.size == 0 && !is_window_camera)
        {
            return cur_queue_obj;
        }

        if (is_window_camera)
        {
            // 顺序查找这个depth之前的值是什么(不包含无相机的UIwindow)
            cur_queue_obj.m_uiwindow = window_trans;
            cur_queue_obj.m_camera_depth = CAMERA_BEGIN_DEPTH;
            // Depth 0 means stacking: scan from the newest entry back, skip static and camera-less
            // entries, and place this window WINDOW_DEPTH above the first camera found. If none is
            // found it stays at CAMERA_BEGIN_DEPTH. Example: newest window camera at 10 gives 17.
            if(depth == 0)
            {
                for (int i = m_used_camera_queue.size; i > 0; i--)
                {
                    if (m_used_camera_queue[i - 1].m_is_static_layer)
                    {
                        continue;
                    }
                    if (m_used_camera_queue[i - 1].m_camera != null)
                    {
                        cur_queue_obj.m_camera_depth = m_used_camera_queue[i-1].m_camera_depth + WINDOW_DEPTH;
                        break;
                    }
                }
            }
            else
            {
                // A nonzero depth is used as given and marked static, so later stacking ignores
                // this window.
                cur_queue_obj.m_is_static_layer = true;
                cur_queue_obj.m_camera_depth = depth;
            }
        }
        else
        {
            // 查找父类UIwindow
            Transform cur_parent = window_trans;
            // Walks up from the given transform; the root is never tested, and if no ancestor
            // matches, m_uiwindow stays null.
            while (cur_parent.parent != null)
            {
                if (cur_parent.name.Contains("_uiwindow"))
                {
                    cur_queue_obj.m_uiwindow = cur_parent;
                    break;
                }
                cur_parent = cur_parent.parent;
            }

            if (cur_queue_obj.m_uiwindow == null || !cur_queue_obj.m_uiwindow.name.Contains("_uiwindow"))
            {
                Debug.LogError("ERROR: find window not exist!");
                return new CameraQueueObj();
            }

            // ScrollView 相机
            m_is_depth_use.Clear();
            for (int i = 0; i < WINDOW_DEPTH; i++)
            {
                m_is_depth_use.Add(false);
            }
            int window_camera_depth = 0;
            // Marks the depths already taken by this window's entries, relative to its window
            // camera. Until the window camera entry is seen, window_camera_depth is 0, so the
            // window camera must come before its scroll entries in the queue, and every offset
            // must stay within 0 to 6.
            for (int i = 0; i < m_used_camera_queue.size; i++)
            {
                // 一个窗口的相机
                if (m_used_camera_queue[i].m_uiwindow == cur_queue_obj.m_uiwindow)
                {
                    // window camera
                    if (m_used_camera_queue[i].m_camera != null)
                    {
                        window_camera_depth = m_used_camera_queue[i].m_camera_depth;
                    }
                    // other camera
                    m_is_depth_use[m_used_camera_queue[i].m_camera_depth - window_camera_depth] = true;
                }
            }
            // 没有窗口相机存在
            if (window_camera_depth == 0)
            {
                Debug.LogError("ERROR: find window not exist!");
                return new CameraQueueObj();
            }

            bool find_ok = false;
            // Slot 0 is the window camera itself, so the search starts at 1. Example: window at 3
            // with a scroll camera at 4 gives the next one depth 5. At most six scroll cameras fit
            // per window.
            for (int i = 1; i < WINDOW_DEPTH; i++)
            {
                // 该位置可用
                if (!m_is_depth_use[i])
                {
                    find_ok = true;
                    cur_queue_obj.m_camera_depth = window_camera_depth + i ;
                    break;
                }
            }
            if (!find_ok)
            {
                Debug.LogError("ERROR: Scroll view camera use over!");
                return new CameraQueueObj();
            }
        }

        // Every registered entry takes a layer; GetLayer returns -1 when all 15 are taken, and the
        // request then gets an empty object that is not registered.
        cur_queue_obj.m_layer = GetLayer();
        if (cur_queue_obj.m_layer == -1)
        {
            return new CameraQueueObj();
        }

        if (is_window_camera)
        {
            // 分配camera 物体，并设置camera的cullmask
            cur_queue_obj.m_camera = m_ui_camera_pool.AddItem();            
            cur_queue_obj.m_camera.name = "UICamera_" + cur_queue_obj.m_layer;
            cur_queue_obj.m_camera.camera.enabled = true;
            cur_queue_obj.m_camera.camera.depth = cur_queue_obj.m_camera_depth;
            NGUITools.SetUICameraLayer(cur_queue_obj.m_camera.gameObject, cur_queue_obj.m_layer);
            UICamera.ReSortCamera();
        }

        m_used_camera_queue.Add(cur_queue_obj);
        return cur_queue_obj;
    }

    /// <summary>
    /// First-fit search: returns the lowest free layer and marks it used, or -1 once all are taken.
    /// </summary>
    int GetLayer()
    {
        for (int i = 0; i < m_layer_status_list.size; i++)
        {
            if (!m_layer_status_list[i].m_is_used)
            {
                LayerStatus cur_layer_status = m_layer_status_list[i];
                cur_layer_status.m_is_used = true;
                m_layer_status_list[i] = cur_layer_status;
                return cur_layer_status.m_layer;
            }
        }
        Debug.LogError("no free layer.");
        return -1;
    }

    /// <summary>
    /// Clears every slot with a matching layer; a layer that isn't in the list changes nothing.
    /// </summary>
    void ReuseLayer(int layer)
    {
        for (int i = 0; i < m_layer_status_list.size; i++)
        {
            if (m_layer_status_list[i].m_layer == layer)
            {
                LayerStatus cur_layer_status = m_layer_status_list[i];
                cur_layer_status.m_is_used = false;
                m_layer_status_list[i] = cur_layer_status;
            }
        }
    }

    /// <summary>
    /// Returns true when the queue is empty or a window camera went back to the pool. A camera-less
    /// entry is removed and its layer freed but still returns false, as does an object that isn't
    /// found in the queue.
    /// </summary>
    public bool ReturnCamera(CameraQueueObj camera_obj)
    {
        if (m_used_camera_queue.size == 0)
        {
            return true;
        }

        if (m_used_camera_queue.Contains(camera_obj))
        {
            
            m_used_camera_queue.Remove(camera_obj);
            ReuseLayer(camera_obj.m_layer);
            if (camera_obj.m_camera != null)
            {
                camera_obj.m_camera.camera.enabled = false;
                NGUITools.SetUICameraLayer(camera_obj.m_camera.gameObject, UI_TEMP_LAYER);
                m_ui_camera_pool.ReturnItem(camera_obj.m_camera, true);
                return true;
            }
        }
        return false;
    }

    public void ReturnScrollCamera(Transform uiwindow)
    {
        if (uiwindow == null)
        {
            Debug.LogError("uiwindow null.");
            return;
        }

        Transform cur_parent = uiwindow;
        while (cur_parent.parent != null)
        {
            if (cur_parent.name.Contains("_uiwindow"))
            {
                uiwindow = cur_parent;
                break;
            }
            cur_parent = cur_parent.parent;
        }

        if (!uiwindow.name.Contains("_uiwindow"))
        {
            Debug.LogError("ERROR: find window not exist!");
            return;
        }
        
        // The index advances only when nothing was removed, because ReturnCamera shrinks the list
        // and the next entry moves into slot i. Only this window's camera-less entries are
        // returned; its window camera stays.
        for(int i = 0;i < m_used_camera_queue.size;)
        {
            if(m_used_camera_queue[i].m_uiwindow == uiwindow)
            {
                if (m_used_camera_queue[i].m_camera == null)
                {
                    ReturnCamera(m_used_camera_queue[i]);
                    continue;
                }
            }
            i++;
        }
    }

    /// <summary>
    /// Returns every entry sharing camera_obj's window, the window camera included, using the same
    /// index handling as ReturnScrollCamera.
    /// </summary>
    public void ReturnAllWindowCamera(CameraQueueObj camera_obj)
    {
        for (int i = 0; i < m_used_camera_queue.size; )
        {
            if (m_used_camera_queue[i].m_uiwindow == camera_obj.m_uiwindow)
            {
                ReturnCamera(m_used_camera_queue[i]);
                continue;
            }
            i++;
        }
    }

    /// <summary>
    /// Gives the camera of the first queued entry that has one, or null if there is none.
    /// </summary>
    public Camera GetUICamera()
    {
        for (int i = 0; i < m_used_camera_queue.size; i++)
        {
            if (m_used_camera_queue[i].m_camera != null)
            {
                return m_used_camera_queue[i].m_camera.camera;
            }
        }
        return null;
    }

    /// <summary>
    /// Puts a whole hierarchy on the entry's layer, points the given camera's culling layer and
    /// depth at it, then rebuilds NGUI's camera order.
    /// </summary>
    public static void SetUILayerDepth(Transform root, GameObject cur_camera, CameraQueueObj m_last_queue_obj)
    {
        NGUITools.SetLayer(root.gameObject, m_last_queue_obj.m_layer);
        NGUITools.SetUICameraLayer(cur_camera, m_last_queue_obj.m_layer);
        cur_camera.camera.depth = m_last_queue_obj.m_camera_depth;
        UICamera.ReSortCamera();
    }

}
