/*
 * A base MonoBehaviour for NGUI windows. When enabled, it takes a camera slot from the
 * controller's camera queue and moves the window onto that camera's layer; when disabled, it
 * returns the slot. Derived windows collect named child transforms into hashtables with a
 * recursive depth-first search, then look them up by name. They then use helpers that set labels,
 * sprites, sliders and icons, with the icon atlases loaded from Resources on first use. There is
 * also pager logic kept in a child label named "page_insert_label", layout helpers that place
 * widgets relative to each other, newline escaping, and pass-throughs to sharing, leaderboard and
 * store URLs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MTUIWindowRoot : MonoBehaviour
{
    /// <summary>
    /// Cached root transform used by the subtree searches, GetTrans and the camera lookup. It is
    /// set in Awake, and OnEnable refills it if it is still null, so the camera code never reads an
    /// unset value.
    /// </summary>
    protected Transform mCurTran;

    //需要记录所有的widget名称
    protected Hashtable WindowNeedTran = new Hashtable();

	/// <summary>
	/// Shared by every window. UILogicMutual writes its callbacks here, so a call from any window
	/// replaces the callbacks stored by the previous call.
	/// </summary>
	public static MTUIController mUiController;

    /// <summary>
    /// Camera slot taken in OnEnable and handed back in OnDisable.
    /// </summary>
    public CameraQueueObj mCurQueueObj;

    public void Awake()
    {
        mCurTran = transform;
    }

    public void OnEnable()
    {
        if (null == mCurTran)
        {
            mCurTran = transform;
        }

        // A camera is requested only after the controller reports a successful init, or for the
        // window whose name contains the main_uiwindow enum name. If neither holds, the layer is
        // left unchanged and mCurQueueObj keeps whatever it held before.
        if (MTUIController.mHasInitSuc || mCurTran.name.Contains(EnumUIWindow.main_uiwindow.ToString()))
        {
            mCurQueueObj = MTUIController.mCameraQueue.GetCamera(mCurTran, true, 0);
            // Puts the window's GameObject on the layer that belongs to the assigned camera.
            NGUITools.SetLayer(mCurTran.gameObject, mCurQueueObj.m_layer);
        }
    }

    public void OnDisable()
    {
        // This is skipped when the controller's camera queue has not been created.
        if (MTUIController.mCameraQueue != null)
        {
            MTUIController.mCameraQueue.ReturnAllWindowCamera(mCurQueueObj);
        }
    }

    /// <summary>
    /// The base version has no effect for either argument, and status is not read here. Overrides
    /// supply the window's own setup.
    /// </summary>
    public virtual void InitWindow(bool showWindow = true, int status = 0)
    {
        if (!showWindow)
        {
            //方便每个子窗口跳过基类显示开关逻辑
        }
    }

    /// <summary>
    /// The wanted names become hashtable keys so each one can be found and removed in constant
    /// time. A duplicate name in the array makes Hashtable.Add throw ArgumentException before any
    /// search starts.
    /// </summary>
    protected void GetAllTrans(string[] needAddWidgetObj, ref Hashtable resHash)
    {
        Hashtable needNameHash = new Hashtable();
        for (int index = 0; index < needAddWidgetObj.Length; ++index)
        {
            needNameHash.Add(needAddWidgetObj[index], 1);
        }

        GetAllNeedTrans(mCurTran, ref needNameHash, ref resHash);
    }
    /// <summary>
    /// This overload also reports names that were not found. For example, if three names are
    /// requested and two are found, it prints a count of 1 and then the missing name.
    /// </summary>
    protected void GetAllTrans(List<string> needAddWidgetObj, ref Hashtable resHash)
    {
        Hashtable needNameHash = new Hashtable();
        for (int index = 0; index < needAddWidgetObj.Count; ++index)
        {
            needNameHash.Add(needAddWidgetObj[index], 1);
        }

        GetAllNeedTrans(mCurTran, ref needNameHash, ref resHash);

        if (needNameHash.Count > 0)
        {
            print("[needNameHash.Count error]:" + needNameHash.Count);
            foreach (DictionaryEntry cur_item in needNameHash)
            {
                print("[needNameHash left]:" + cur_item.Key);
            }
        }
    }
    /// <summary>
    /// Same as the array overload, but it searches under get_trans instead of mCurTran, so it can
    /// collect names inside a sub-panel.
    /// </summary>
    protected void GetAllTrans(Transform get_trans, string[] needAddWidgetObj, ref Hashtable resHash)
    {
        Hashtable needNameHash = new Hashtable();
        for (int index = 0; index < needAddWidgetObj.Length; ++index)
        {
            needNameHash.Add(needAddWidgetObj[index], 1);
        }

        GetAllNeedTrans(get_trans, ref needNameHash, ref resHash);
    }
    /// <summary>
    /// This is a pre-order depth-first walk: each child is tested, then its own subtree is searched
    /// before its next sibling. Only descendants are tested, not trans itself. A matched name is
    /// removed from needName, so only the first match in walk order is stored. resHash.Add still
    /// throws if resHash already holds that key from an earlier call. The walk keeps going after
    /// every name has been found.
    /// </summary>
    private void GetAllNeedTrans(Transform trans, ref Hashtable needName, ref Hashtable resHash)
    {   
        Transform tempTrans = null;
        for (int index = 0, max = trans.GetChildCount(); index < max; ++index)
        {
            tempTrans = trans.GetChild(index);

            if (needName.Contains(tempTrans.name))
            {   
                needName.Remove(tempTrans.name);
                resHash.Add(tempTrans.name, tempTrans);
            }

            GetAllNeedTrans(tempTrans, ref needName, ref resHash);
        }
    }
    public Transform GetTrans(string name)
    {   
        // A missing name is logged along with the table size and window name, and null is
        // returned, so callers must handle null.
        if (!WindowNeedTran.Contains(name))
        {
            print("[WindowNeedTran]:" + WindowNeedTran.Count + "," + mCurTran.name);
            print("[not exist trans]:" + name);
            return null;
        }

        return (Transform)WindowNeedTran[name];
    }
    /// <summary>
    /// Unlike the hashtable lookups, this walks the live hierarchy on each call, and it tests
    /// parentTrans itself first. For example, root "panel" with child "a" whose child is
    /// "page_insert_label" fails the check on "a", then recursion into "a" returns the label. The
    /// first depth-first match wins, and null is returned if nothing matches.
    /// </summary>
    public Transform GetTrans(Transform parentTrans, string name)
    {
        if (parentTrans.name == name)
        {
            return parentTrans;
        }

        Transform tempTrans = null;
        for (int index = 0, max = parentTrans.GetChildCount(); index < max; ++index)
        {
            tempTrans = parentTrans.GetChild(index);
            if (name == tempTrans.name)
            {
                return tempTrans;
            }

            tempTrans = GetTrans(tempTrans, name);
            if (null != tempTrans)
            {
                return tempTrans;
            }

        }

        return null;
    }

    /// <summary>
    /// Same as GetTrans(string), but over a table supplied by the caller, such as one filled by
    /// GetAllTrans.
    /// </summary>
    public Transform GetTrans(string name, System.Collections.Hashtable curHash)
    {
        if (!curHash.Contains(name))
        {
            print("[WindowNeedTran]:" + curHash.Count);
            print("[not exist trans]:" + name);
            return null;
        }

        return (Transform)curHash[name];
    }



    /// <summary>
    /// This is a hook for handling a UI object by its name. The base switch has only a default
    /// case, so it does nothing until an override adds cases.
    /// </summary>
    public virtual void OnHandleUIObject(GameObject obj)
    {
        switch (obj.name)
        {
            default:
                break;
        }
    }

    /// <summary>
    /// Primary icon atlas, loaded once and then reused by LoadIcon and LoadDefaultIcon.
    /// </summary>
    private UIAtlas mUiAtlas;
    /// <summary>
    /// The sprite name is built as "type-id"; for example, type 3 and id 15 give "3-15". The
    /// primary atlas is tried first, then the second atlas, then LoadDefaultIcon.
    /// </summary>
    public void LoadIcon(UISprite sp, int type, int id)
    {
        if (mUiAtlas == null)
        {
            GameObject m_AtlasGameObject = (GameObject)Resources.Load("GopIconAtlas/GopIconAtlas");
            mUiAtlas = m_AtlasGameObject.GetComponent<UIAtlas>();
        }
        // A sprite with z at or above zero is moved one unit back along negative z. A sprite at z
        // 0 ends at -1, and later calls leave it there.
        if (sp.cachedTransform.localPosition.z >= 0.0f)
        {
            sp.cachedTransform.localPosition += Vector3.back;
        }
        // The primary atlas is assigned before the lookup, so on a miss the sprite already points
        // at it when the fallback runs.
        sp.atlas = mUiAtlas;
        string sp_name = type.ToString() + "-" + id.ToString();

        if (mUiAtlas.GetSprite(sp_name) != null)
        {
            // The name is compared first so an unchanged name is not assigned again.
            if (sp.spriteName != sp_name)
            {
                sp.spriteName = sp_name;
            }
        }
        else
        {
            LoadIcon2(sp, type, sp_name);
        }
    }

    private UIAtlas mUiAtlas2;
    /// <summary>
    /// type is only passed on to LoadDefaultIcon. Unlike LoadIcon, the atlas is switched only when
    /// the second atlas has the sprite.
    /// </summary>
    public void LoadIcon2(UISprite sp, int type, string sp_name)
    {
        if (mUiAtlas2 == null)
        {
            GameObject m_AtlasGameObject = (GameObject)Resources.Load("GopIconAtlas2/GopIconAtlas2");
            mUiAtlas2 = m_AtlasGameObject.GetComponent<UIAtlas>();
        }
        if (sp.cachedTransform.localPosition.z >= 0.0f)
        {
            sp.cachedTransform.localPosition += Vector3.back;
        }
        if (mUiAtlas2.GetSprite(sp_name) != null)
        {
            sp.atlas = mUiAtlas2;
            if (sp.spriteName != sp_name)
            {
                sp.spriteName = sp_name;
            }
        }
        else
        {
            LoadDefaultIcon(sp, type, sp_name);
        }
    }

    /// <summary>
    /// Only the atlas is reset to the primary one. spriteName is left as it was, and type and
    /// sp_name are not read.
    /// </summary>
    private void LoadDefaultIcon(UISprite sp, int type, string sp_name)
    {
        if (mUiAtlas == null)
        {
            GameObject m_AtlasGameObject = (GameObject)Resources.Load("GopIconAtlas/GopIconAtlas");
            mUiAtlas = m_AtlasGameObject.GetComponent<UIAtlas>();
        }
        if (sp.cachedTransform.localPosition.z >= 0.0f)
        {
            sp.cachedTransform.localPosition += Vector3.back;
        }
        sp.atlas = mUiAtlas;
    }

    public void SetSysLabel(Transform setTran, string setString, Color setColor)
    {
        // The label is taken from the transform or its children through NGUITools.GetOneWidget. If
        // none is found, nothing happens and nothing is logged.
        UILabel sysLabel = NGUITools.GetOneWidget<UILabel>(setTran);
        if (sysLabel != null)
        {
            sysLabel.text = (setString);
            sysLabel.color = setColor;
        }
    }

    public void SetProgressValue(Transform setTrans, float val)
    {
        UISlider sysProgress = NGUITools.GetOneWidget<UISlider>(setTrans);
        if (sysProgress != null)
        {

            // The value is written as given, with no clamping in this method.
            sysProgress.sliderValue = val;
        }
    }

    /// <summary>
    /// 赋值一个UILabel的Text值
    /// </summary>
    /// <param name="setTran">Transform of UILabel</param>
    /// <param name="setString">Text string</param>
    public void SetSysLabel(Transform setTran, string setString)
    {
        // default(Transform) is null, so Unity's overloaded == also catches destroyed objects
        // here. A problem is logged instead of thrown.
        if (default(Transform) == setTran)
        {
            Debug.LogError("Trans null!");
            return;
        }

        UILabel sysLabel = NGUITools.GetOneWidget<UILabel>(setTran);
        if (sysLabel != null)
        {
            sysLabel.text = (setString);
        }
        else
        {
            Debug.LogError("Trans label null!");
        }
    }

    /// <summary>
    /// 赋值一个UILabel的Text值
    /// </summary>
    /// <param name="setTran">Transform of UILabel</param>
    /// <param name="setString">Text string</param>
    public void SetUILabel(Transform setTran, string setString)
    {
        if (default(Transform) == setTran)
        {
            Debug.LogError("Trans null!");
            return;
        }

        UILabel sysLabel = NGUITools.GetOneWidget<UILabel>(setTran);
        if (sysLabel != null)
        {
            sysLabel.text = setString;
        }
        else
        {
            Debug.LogError("Trans label null!");
        }
    }

    /// <summary>
    /// 赋值一个UILabel的Text值
    /// </summary>
    /// <param name="setTran">Transform of UILabel</param>
    /// <param name="setValue">Text int</param>
    public void SetUILabel(Transform setTran, int setValue)
    {
        if (default(Transform) == setTran)
        {
            Debug.LogError("Trans null!");
            return;
        }

        UILabel sysLabel = NGUITools.GetOneWidget<UILabel>(setTran);
        if (sysLabel != null)
        {
            sysLabel.text = setValue.ToString();
        }
        else
        {
            Debug.LogError("Trans label null!");
        }
    }

    /// <summary>
    /// Forwards to the string overload, so the null-transform check and logging still apply. The
    /// long overload below does the same.
    /// </summary>
    public void SetSysLabel(Transform setTran, int setString)
    {
        SetSysLabel(setTran, setString.ToString());
    }

    public void SetSysLabel(Transform setTran, long setString)
    {
        SetSysLabel(setTran, setString.ToString());
    }

    public void SetSysLabelColor(Transform setTran, Color color)
    {
        // Only a UILabel on setTran itself is found, unlike the other helpers, which use
        // GetOneWidget.
        UILabel curSysLabel = setTran.GetComponent<UILabel>();
        if (curSysLabel == null)
        {
            return;
        }

        curSysLabel.color = color;
    }

    /// <summary>
    /// A setSize of 0 keeps the sprite's current size; any other value is passed to
    /// SetObjAdaptSpriteSize. If no sprite is found, the requested image name is printed.
    /// </summary>
    public void SetSprite(Transform setTran, string setImg, float setSize = 0)
    {
        UISprite sysSprite = NGUITools.GetOneWidget<UISprite>(setTran);
        if (sysSprite == null)
        {
            print(setImg);
            return;
        }

        if (sysSprite.spriteName != setImg)
            sysSprite.spriteName = (setImg);

        if (setSize != 0)
            NGUITools.SetObjAdaptSpriteSize(setTran.gameObject, sysSprite, setSize);
    }

    /// <summary>
    /// 当自适应大小后对Sprite进行像素对齐
    /// </summary>
    public void MakeSpritePerfect(Transform setTran)
    {
        UISprite sprite = NGUITools.GetOneWidget<UISprite>(setTran);
        if (sprite == null)
        {
            return;
        }

        sprite.MakePixelPerfect();
    }


    /// <summary>
    /// 获得一个UILabel的Text值
    /// </summary>
    /// <param name="getTran">Transform of UILabel</param>
    /// <returns>Text String</returns>
    public string GetSysLabel(Transform getTran)
    {   
        if (null == getTran)
            print("[GetSysLabel null].");

        UILabel sysLabel = NGUITools.GetOneWidget<UILabel>(getTran);

        return sysLabel.text;
    }

    public int GetSysLabelInt(Transform getTran)
    {
        if (default(Transform) == getTran)
            print("[GetSysLabel null].");

        UILabel sysLabel = NGUITools.GetOneWidget<UILabel>(getTran);

        // int.Parse throws FormatException for empty or non-numeric text such as "12a".
        return int.Parse(sysLabel.text);
    }

    public GameObject LoadUIPrefab(string needPrefab)
    {
        // The controller's prefix and the name are joined with no separator, and the result is
        // used as a Resources path. Resources.Load returns null when nothing exists at that path.
        string curNeedPrefab = MTUIController.GetCurUINeedPrefab() + needPrefab;
        return (GameObject)Resources.Load(curNeedPrefab);
    }

    public void UILogicMutual(MTUIController.SucessFunc curSucFunc, MutualType curType, string param, MTUIController.SucessFunc curFailFunc = null)
    {
		// Both callbacks are stored on the shared static controller before LogicMutualSync is
		// called. curFailFunc defaults to null, which clears any failure callback left by an
		// earlier call.
		mUiController.curSucFunc = curSucFunc;
		mUiController.curFailFunc = curFailFunc;
        mUiController.LogicMutualSync(curType, param);
    }

    #region 页码逻辑

    /// <summary>
    /// An empty page label is treated as page 1 and written back, so later reads find a number.
    /// Non-numeric text makes int.Parse throw.
    /// </summary>
    public int GetCurPage(Transform root)
    {
        string curPageString = GetSysLabel(GetTrans(root, "page_insert_label"));
        if (string.IsNullOrEmpty(curPageString))
        {
            curPageString = "1";
            SetSysLabel(GetTrans(root, "page_insert_label"), curPageString);
        }

        return int.Parse(curPageString);
    }

    public void SetCurPage(Transform root, int val)
    {
        SetSysLabel(GetTrans(root, "page_insert_label"), val);
    }

    public void SetInputCallBack(Transform root, UIInput.OnObjSubmit cur_submit)
    {
        // Hooks submit on the first UIInput found under root.
        UIInput curInput = NGUITools.GetOneWidget<UIInput>(root);
        curInput.onObjSubmit = cur_submit;
    }

    /// <summary>
    /// A maxPage of zero or less is treated as 1. With page 3 and maxPage 5: next gives 4, forward
    /// gives 2, last gives 5, first gives 1. An unknown button name leaves the page unchanged, but
    /// it is still written back. The result is written to the label and returned.
    /// </summary>
    public int HandlePageButton(Transform root, string curButton, int maxPage)
    {
        string curPageString = GetSysLabel(GetTrans(root, "page_insert_label"));
        if (maxPage <= 0)
        {
            maxPage = 1;
        }

        if (string.IsNullOrEmpty(curPageString))
        {
            curPageString = "1";
        }

        int curPage = int.Parse(curPageString);

        switch (curButton)
        {
            case "next_page_button":
                {
                    // Raised first, then clamped to the range 1 to maxPage; for example, page 5
                    // with maxPage 5 goes to 6, then back to 5.
                    ++curPage;
                    if (curPage > maxPage)
                    {
                        curPage = maxPage;
                    }

                    if (curPage < 1)
                    {
                        curPage = 1;
                    }
                }
                break;
            case "last_page_button":
                {
                    curPage = maxPage;
                }
                break;
            case "go_page_button":
                {
                    // "go" uses whatever number was typed into the label and clamps only the upper
                    // end; with maxPage 5, a typed 7 becomes 5.
                    if (curPage > maxPage)
                    {
                        curPage = maxPage;
                    }
                }
                break;
            case "forward_page_button":
                {
                    curPage--;

                    if (curPage < 1)
                    {
                        curPage = 1;
                    }
                }
                break;
            case "first_page_button":
                {
                    curPage = 1;
                }
                break;
        }

        SetSysLabel(GetTrans(root, "page_insert_label"), curPage.ToString());

        return curPage;
    }
    #endregion

    #region


    public void SetLabelPos(Transform obj, float offset, Transform resObj)
    {
        // Work is deferred to a coroutine, so this component's GameObject must be active for it to
        // start.
        StartCoroutine(DelaySetLabelPos(obj, offset, resObj));
    }

    IEnumerator DelaySetLabelPos(Transform obj, float offset, Transform resObj)
    {
        // The delay is ten times the frame time at the moment the coroutine starts; for example, a
        // deltaTime of 0.016 gives about 0.16 seconds.
        yield return (new WaitForSeconds(Time.deltaTime * 10));
        UILabel sysLabelFrom = NGUITools.GetOneWidget<UILabel>(obj);
        UILabel sysLabelTo = NGUITools.GetOneWidget<UILabel>(resObj);
        float offset1 = 0.0f;
        float offset2 = 0.0f;

        // localScale.x is used as each label's width, and the pivot picks how much of it to add.
        // Top, Center and Bottom pivots add half the width, and left or right pivots add either
        // zero or the full width depending on the branch. A negative offset places resObj to the
        // left of obj.
        if (offset < 0)
        {
            if (sysLabelFrom.pivot == UIWidget.Pivot.Bottom || sysLabelFrom.pivot == UIWidget.Pivot.Center || sysLabelFrom.pivot == UIWidget.Pivot.Top)
            {
                offset1 = sysLabelFrom.transform.localScale.x / 2;
            }
            else if (sysLabelFrom.pivot == UIWidget.Pivot.Left || sysLabelFrom.pivot == UIWidget.Pivot.BottomLeft || sysLabelFrom.pivot == UIWidget.Pivot.TopLeft)
            {
                offset1 = 0;
            }
            else
            {
                offset1 = sysLabelFrom.transform.localScale.x;
            }

            if (sysLabelTo.pivot == UIWidget.Pivot.Bottom || sysLabelTo.pivot == UIWidget.Pivot.Center || sysLabelTo.pivot == UIWidget.Pivot.Top)
            {
                offset2 = sysLabelTo.transform.localScale.x / 2;
            }
            else if (sysLabelTo.pivot == UIWidget.Pivot.Left || sysLabelTo.pivot == UIWidget.Pivot.BottomLeft || sysLabelTo.pivot == UIWidget.Pivot.TopLeft)
            {
                offset2 = sysLabelTo.transform.localScale.x;
            }
            else
            {
                offset2 = 0;
            }

            // Example: offset -10, a Center "from" label of width 100 (offset1 50) and a Left "to"
            // label of width 40 (offset2 40) give resObj.x = obj.x - 10 - 90.
            resObj.localPosition = obj.localPosition + Vector3.right * offset + Vector3.left * (offset1 + offset2);
        }
        else
        {
            if (sysLabelFrom.pivot == UIWidget.Pivot.Bottom || sysLabelFrom.pivot == UIWidget.Pivot.Center || sysLabelFrom.pivot == UIWidget.Pivot.Top)
            {
                offset1 = sysLabelFrom.transform.localScale.x / 2;
            }
            else if (sysLabelFrom.pivot == UIWidget.Pivot.Left || sysLabelFrom.pivot == UIWidget.Pivot.BottomLeft || sysLabelFrom.pivot == UIWidget.Pivot.TopLeft)
            {
                offset1 = sysLabelFrom.transform.localScale.x;
            }
            else
            {
                offset1 = 0;
            }

            if (sysLabelTo.pivot == UIWidget.Pivot.Bottom || sysLabelTo.pivot == UIWidget.Pivot.Center || sysLabelTo.pivot == UIWidget.Pivot.Top)
            {
                offset2 = sysLabelTo.transform.localScale.x / 2;
            }
            else if (sysLabelTo.pivot == UIWidget.Pivot.Left || sysLabelTo.pivot == UIWidget.Pivot.BottomLeft || sysLabelTo.pivot == UIWidget.Pivot.TopLeft)
            {
                offset2 = 0;
            }
            else
            {
                offset2 = sysLabelTo.transform.localScale.x;
            }

            // Example: offset 10, a Left "from" label of width 100 (offset1 100) and a Left "to"
            // label (offset2 0) give resObj.x = obj.x + 110, which is 10 units past obj's right
            // edge.
            resObj.localPosition = obj.localPosition + Vector3.right * offset + Vector3.right * (offset1 + offset2);
        }
    }

    /// <summary>
    /// Moves down vertically so its top sits offset units below the bottom of up. The world-space
    /// bounds corners are converted into down.parent's space, and only y is changed.
    /// </summary>
    public void SetWidgetRootPos(Transform up, Transform down, float offset = 30)
    {
        Bounds b1 = NGUIMath.CalculateAbsoluteWidgetBounds(up);
        Bounds b2 = NGUIMath.CalculateAbsoluteWidgetBounds(down);

        Vector3 v1 = down.parent.InverseTransformPoint(b1.center - b1.size/2);
        Vector3 v2 = down.parent.InverseTransformPoint(b2.center + b2.size/2);

        // Example: with up's bottom at 100, down's top at 120 and offset 30, v.y is 100 - 30 - 120
        // = -50, so down moves 50 units and its top ends at 70.
        Vector3 v = v1 + Vector3.down * offset - v2;

        down.localPosition += new Vector3(0, v.y, 0);
    }
    /// <summary>
    /// Sets back's y scale to the content height plus offset; for example, a height of 200 and an
    /// offset of 30 give 230. x is kept, and z is taken from back's own relative bounds size.
    /// </summary>
    public static void SetBackGroundHeight(Transform back, Transform content, float offset = 30)
    {
        Bounds b1 = NGUIMath.CalculateRelativeWidgetBounds(back);
        Bounds b2 = NGUIMath.CalculateRelativeWidgetBounds(content);
        Vector3 scale = b1.size;
        float height = b2.size.y;
        back.localScale = new Vector3(back.localScale.x, height + offset, scale.z);
    }
    #endregion

    /// <summary>
    /// Escape token for newlines. WrapToStr turns each '\n' into it, so "a\nb" becomes "a#-n-#b".
    /// StrToWrap reverses that and also maps "#-r-n-#" to '\n'. A '\r' is not touched by WrapToStr.
    /// </summary>
    private string wrapStr = "#-n-#";

    public string WrapToStr(string inStr)
    {
        return inStr.Replace('\n'.ToString(), wrapStr);
    }

    public string StrToWrap(string inStr)
    {
        string resStr = inStr.Replace("#-r-n-#", '\n'.ToString());
        resStr = resStr.Replace(wrapStr, '\n'.ToString());
        return resStr;
    }

    public string CheckStringLength(string inString, int MaxLength)
    {
        string str;
        if (inString.Length > MaxLength)
        {
            // The result can be up to MaxLength + 2 characters long; for example, "abcdef" with 4
            // gives "abcd..". A negative MaxLength always takes this branch, and Substring then
            // throws ArgumentOutOfRangeException.
            str = inString.Substring(0, MaxLength) + "..";
        }
        else
        {
            str = inString;
        }
        return str;
    }

    /// <summary>
    /// Walks every descendant recursively and sets each one's layer. A null transform is ignored.
    /// </summary>
    public void SetAllLayer(Transform trans, int layer)
    {
        if (null == trans)
        {
            return;
        }
        NGUITools.SetLayer(trans.gameObject, layer);
        for (int i = 0; i < trans.childCount;i++ )
        {
            SetAllLayer(trans.GetChild(i), layer);
        }
    }

    public string GetLabel(MTProtocol.LabelText m_id)
    {
        // The enum is cast to int to index the document label table.
        return MTProtocol.CDocumentData.GetLabelText((int)m_id);
    }

    // share the image with text.
    public void ShareTextWithImage(string imagePath, string text)
    {
        // A missing file is logged and the share is skipped. The share is also skipped silently
        // when there is no CShare.sShare instance.
        if (!System.IO.File.Exists(imagePath))
        {
            MTProtocol.CDebug.LogError("File not exist: " + imagePath);
            return;
        }
        if (CShare.sShare != null)
        {
            CShare.sShare.Share(imagePath, text);
        }
    }

    public void OpenLeaderboard()
    {
        // Only when WITH_GAME_PLAY is true; ReportScore below makes no such check.
        if (MTProtocol.Constants.WITH_GAME_PLAY)
        {
            CGamePlay.OpenLeaderboardUI();
        }
    }

    // open the URL.
    public void OpenGameUrl()
    {
        // The Apple URL label is used on iPhone, and the Google label on every other platform,
        // including the editor.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.OpenURL(GetLabel(MTProtocol.LabelText.AppleGameUrl_label));
        }
        else
        {
            Application.OpenURL(GetLabel(MTProtocol.LabelText.GoogleGameUrl_label));
        }
    }

    public void ReportScore(int score)
    {
        CGamePlay.ReportLeaderboard(score);
    }

    /// <summary>
    /// After delayTime, the object tweens from its current scale to from over half of deltaTime,
    /// then to to over the other half. With deltaTime 0.4 and a delay of 0.1, the tween ends about
    /// 0.5 seconds after the call.
    /// </summary>
    public void TweenScale(GameObject obj, Vector3 from, Vector3 to, float deltaTime, float delayTime = 0f)
    {
        StartCoroutine(tweenScale(obj, from, to, deltaTime, delayTime));
    }

    IEnumerator tweenScale(GameObject obj, Vector3 from, Vector3 to, float deltaTime, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        iTween.ScaleTo(obj, from, deltaTime / 2);
        yield return new WaitForSeconds(deltaTime / 2);
        iTween.ScaleTo(obj, to, deltaTime / 2);
    }
}
