/*
 * Forwards an animation-finished event by SendMessage to a target object. The method name defaults
 * to OnHandleAnimFinish, and when no target is set, the target becomes the nearest ancestor (or
 * this object) whose name contains "_uiwindow".
 */
using UnityEngine;

public class MTAnimationFinishHandle : MonoBehaviour
{
    public GameObject target;
    public string functionName;
    public void HandleAnimFinish()
    {
        if (string.IsNullOrEmpty(functionName))
        {
            functionName = "OnHandleAnimFinish";
        }

        if(target == null)
        {
            Transform cur_parent = this.transform;
            // The root is never tested, because the loop stops at a transform with no parent; a
            // target found here is kept for later calls.
            while(cur_parent.parent != null)
            {
                if(cur_parent.name.Contains("_uiwindow"))
                {
                    target = cur_parent.gameObject;
                    break;
                }
                cur_parent = cur_parent.parent;
            }
        }
        if (target != null)
        {
            target.SendMessage(functionName, this.gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}
