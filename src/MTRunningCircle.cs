/*
 * Scrolls two transforms left at mSpeed units per second. When the one ahead of the other reaches
 * the first transform's starting x, the other one jumps forward by twice the starting gap, so the
 * pair loops without end.
 */
using UnityEngine;

public class MTRunningCircle : MonoBehaviour {

	public float mSpeed = 500;
	public Transform[] mRunningTrans = null;
	private Vector3 mFirstPos;
	private Vector3 mSecondePos;
	private int mIdx = 0;

	// Use this for initialization
	void Start () {
		mFirstPos = mRunningTrans[0].localPosition;
		mSecondePos = mRunningTrans[1].localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		float v = mSpeed * Time.deltaTime;
		Vector3 pos = mRunningTrans[0].localPosition;
		pos.x -= v;
		mRunningTrans[0].localPosition = pos;
		pos = mRunningTrans[1].localPosition;
		pos.x -= v;
		mRunningTrans[1].localPosition = pos;

		pos = mRunningTrans[(mIdx + 1) % 2].localPosition;
		if(pos.x <= mFirstPos.x)
		{
			mIdx = mIdx % 2;
			pos = mRunningTrans[mIdx].transform.localPosition;
			// Example: starting x values 0 and 500. When [1] reaches 0, [0] is near -500 and jumps
			// to about 500.
			pos.x += (mSecondePos.x - mFirstPos.x) * 2;
			mRunningTrans[mIdx].transform.localPosition = pos;
			mIdx = (mIdx + 1) % 2;
		}

	}
}
