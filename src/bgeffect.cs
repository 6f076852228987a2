/*
 * Loops a "raining" child. When its position tween finishes, the tween is removed and the child
 * hidden for 5 seconds. A new tween then drops it from y 466 to y -200 at a random x between -264
 * and 264 over 7 seconds. The new tween reports to RainingFinish again, which keeps the loop
 * running.
 */
using UnityEngine;
using System.Collections;
using SymeNex;
using MTProtocol;

public class bgeffect : MonoBehaviour {

    private Transform mShiningTran;
    private TweenScale mTweenScale;

    private Transform mRainingTran;
    private TweenPosition mTweenPos;

	// Use this for initialization
	void Start () {
        mRainingTran = NGUITools.GetTrans(transform, "raining");
        mTweenPos = mRainingTran.GetComponent<TweenPosition>();
        // The tween calls the method with this name on eventReceiver when it finishes, so this
        // method name must match RainingFinish.
        mTweenPos.callWhenFinished = "RainingFinish";
        mTweenPos.eventReceiver = gameObject;
	}
	
	// Update is called once per frame
	void Update () {
	}

    private void ShiningFinish()
    {
        Debug.LogError("ShiningFinish()");
        StartCoroutine("ShiningEffect");
    }

    IEnumerator ShiningEffect()
    {
        mShiningTran.active = false;
        yield return new WaitForSeconds(1);
        mShiningTran.localScale = Vector3.one;
        mTweenScale.enabled = true;
        mTweenScale.Play(true);
        mShiningTran.active = true;
    }

    private void RainingFinish()
    {
        Debug.LogError("RainingFinish()");
        StartCoroutine("RainingEffect");
    }

    IEnumerator RainingEffect()
    {
        // The old tween is destroyed and a new one is added each cycle. The new component has none
        // of the old settings, so from, to, duration and the callback are all set again below.
        Object.Destroy(mTweenPos);
        mRainingTran.active = false;
        yield return new WaitForSeconds(5);

        // The same random x is used for both endpoints, so the drop is straight down.
        int random = CUtility.GetRandom(-264, 264);
        mTweenPos = mRainingTran.gameObject.AddComponent<TweenPosition>();
        mTweenPos.from = new Vector3(random, 466, 0);
        mTweenPos.to = new Vector3(random, -200, 0);
        mTweenPos.duration = 7;
        mTweenPos.eventReceiver = gameObject;
        mTweenPos.callWhenFinished = "RainingFinish";
        mRainingTran.active = true;
        mTweenPos.enabled = true;
    }
}
