/*
 * Runs once at start and clones each transform that NGUITools.GetContainTrans gathers under this
 * object for "touch_" into the copy_to hierarchy. Each clone goes under the copy_to child named
 * like the original's parent and keeps the original's name and local position, scale and rotation.
 */
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;
public class CopyTouch : MonoBehaviour {
    public Transform copy_to;
	void Start () {
        CopyTo();
	}
    void CopyTo()
    {
        List<Transform> list = new List<Transform>();
        NGUITools.GetContainTrans(transform, "touch_", ref list);
        Debug.Log(list.Count);
        for (int i = 0; i < list.Count;++i )
        {
            Debug.Log(list[i].name);
            // The destination is found by the source parent's name, so copy_to needs a child with
            // a matching name for each source parent.
            Transform target = NGUITools.GetTrans(copy_to, list[i].parent.name);
            GameObject copy_go = (GameObject)Object.Instantiate(list[i].gameObject);
            copy_go.name = list[i].name;
            // The clone is reparented before its local values are assigned, so the copied
            // position, scale and rotation are relative to the new parent.
            copy_go.transform.parent = target;
            copy_go.transform.localPosition = list[i].localPosition;
            copy_go.transform.localScale = list[i].localScale;
            copy_go.transform.localRotation = list[i].localRotation;
        }
    }
    void ChangeName()
    {
        List<Transform> list = new List<Transform>();
        NGUITools.GetContainTrans(transform, "touch_", ref list);
        for (int i = 0; i < list.Count; ++i)
        {
            // Keeps only the text before the first '(', so "touch_a(1)" becomes "touch_a". Names
            // without '(' are left unchanged.
            list[i].name = list[i].name.Split('(')[0];
            Debug.Log(list[i].name);
        }
        
    }
}
