/*
 * Keeps a radio-style group of NGUI buttons. InitGroup stores sprite names, label colors and
 * depths for the selected and unselected looks, and AddButtonInGroup registers transforms.
 * ClickOnObject then restyles every registered button so only the clicked one looks selected, and
 * ResetButton puts the unselected look back on all of them. A front depth of -1 means the depths
 * are taken from a sprite on the first click, and -2 means sprite depths are never changed.
 */
using System.Collections.Generic;
using UnityEngine;

public class MTButtonGroup
{
    string m_select_sp;
    string m_unselect_sp;
    Color m_select_color;
    Color m_unselect_color;

    // for animation
    int m_front_depth;
    int m_behind_depth;
    Transform last_click_trans = null;
        

    List<Transform> button_list = new List<Transform>();

    public void InitGroup(string select_sp, string unselect_sp, Color select_color, Color unselect_color, int front_depth=-1, int behind_depth=-1)
    {
        m_select_sp = select_sp;
        m_unselect_sp = unselect_sp;
        m_select_color = select_color;
        m_unselect_color = unselect_color;
        m_front_depth = front_depth;
        m_behind_depth = behind_depth;
    }

    public void AddButtonInGroup(Transform button)
    {
        button_list.Add(button);
    }

    public bool ClickOnObject(Transform cur_click_tran, bool fore_click = false)
    {
        // A null transform returns false and leaves all state unchanged.
        if (cur_click_tran == null) return false;
        UISprite cur_sp = null;
        UILabel cur_label = null;

        // 只有当tran改变时才进行点击处理，这样可以防止组内两次点击同一物体之后变成透明的问题
        if (last_click_trans == cur_click_tran && !fore_click)
        {
            return false;
        }
        else
        {
            // Stored before restyling, so another call with the same transform returns false until
            // a different button is clicked or fore_click is passed.
            last_click_trans = cur_click_tran;
            for (int i = 0; i < button_list.Count; i++)
            {
                cur_sp = NGUITools.GetOneWidget<UISprite>(button_list[i]);
                cur_label = NGUITools.GetOneWidget<UILabel>(button_list[i]);

                if (m_front_depth == -1 && cur_sp != null)
                {
                    // Example: if the first sprite found has depth 10, front becomes 13 and behind
                    // becomes 10. m_front_depth is no longer -1 after that, so this runs once per
                    // group.
                    m_front_depth = cur_sp.depth + 3;
                    m_behind_depth = cur_sp.depth;
                }

                if (cur_click_tran == button_list[i])
                {
                    if (cur_sp != null)
                    {
                        cur_sp.spriteName = m_select_sp;
                        // When depths are managed, the clicked sprite is raised above the others,
                        // which all sit at the behind depth.
                        if (m_front_depth != -2)
                        {
                            cur_sp.depth = m_front_depth;
                        }
                    }
                    if (cur_label != null)
                    {
                        cur_label.color = m_select_color;
                    }
                }
                else
                {
                    if (cur_sp != null)
                    {
                        cur_sp.spriteName = m_unselect_sp;
                        if (m_front_depth != -2)
                        {
                            cur_sp.depth = m_behind_depth;
                        }
                    }
                    if (cur_label != null)
                    {
                        cur_label.color = m_unselect_color;
                    }
                }
            }
            // True means the group was restyled; an empty group still returns true.
            return true;
        }
    }

    /// <summary>
    /// last_click_trans is kept, so clicking the previously selected button again is ignored unless
    /// fore_click is set. Depths are left as they are while a front depth of -1 waits for a click.
    /// </summary>
    public void ResetButton()
    {
        UISprite cur_sp = null;
        UILabel cur_label = null;
        for (int i = 0; i < button_list.Count; i++)
        {
            cur_sp = NGUITools.GetOneWidget<UISprite>(button_list[i]);
            cur_label = NGUITools.GetOneWidget<UILabel>(button_list[i]);
            if (cur_sp != null)
            {
                cur_sp.spriteName = m_unselect_sp;
                if (m_front_depth != -2 && m_front_depth != -1)
                {
                    cur_sp.depth = m_behind_depth;
                }
            }
            if (cur_label != null)
            {
                cur_label.color = m_unselect_color;
            }
        }
    }

    /// <summary>
    /// go must not be null, because go.transform is read before the Transform overload does its
    /// null check.
    /// </summary>
    public bool ClickOnObject(GameObject go, bool fore_click = false)
    {
        return ClickOnObject(go.transform, fore_click);
    }
}
