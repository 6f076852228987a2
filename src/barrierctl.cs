/*
 * Scrolls a pool of obstacle transforms left while playing and recycles each one once it passes x
 * = -600. Recycling gives the obstacle a random sprite, resizes its colliders and places it a
 * fixed gap to the right of the previously placed obstacle. Reset stops play, hides the pool and
 * caches the UI camera. Play then lays out every obstacle and starts scrolling. Reset has to run
 * before Play, because the first obstacle is placed with the cached camera.
 */
using UnityEngine;
using SymeNex;
using MTProtocol;
public class barrierctl : MonoBehaviour {
    public Transform[] mRunningTrans;
    public float mSpeed = 500;
    /// <summary>
    /// Horizontal gap between neighbouring obstacles, in this object's local units.
    /// </summary>
    private float mBetweenDis = 300;

    private Vector3 mFirstPos;
    private Vector3 mSecondePos;
    private int mIdx;
    private bool mGetNewObj = false;

    /// <summary>
    /// The obstacle placed most recently. The next one is positioned relative to it, and null marks
    /// the next placement as the first one.
    /// </summary>
    private Transform mLastObj;

    private Camera mCamera;

    string[] mBarName = new string[] {
        "bottle_red-02", "bottle1-02", "bottle2-02", "bottle2-02-01", "bottle3-02", "cake-02", "candle-02", "candle-02-02", "grape-23"
    };

    /// <summary>
    /// Static, so Play or Reset on any instance starts or stops scrolling for every instance.
    /// </summary>
    private static bool sIsPlaying = false;
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (!sIsPlaying)
            return;
        // Distance moved this frame. For example, at 500 units per second and 0.02 s per frame,
        // each obstacle moves 10 units left.
        float speed = mSpeed * Time.deltaTime; ;

        for (int i = 0; i < mRunningTrans.Length; ++i)
        {
            Vector3 pos = mRunningTrans[i].localPosition;

            pos.x -= speed;
            mRunningTrans[i].localPosition = pos;
            // Past the left limit, the obstacle is recycled at once and placed after mLastObj, so
            // the pool keeps cycling.
            if (pos.x < -600)
            {
                ResetOneBarrier(mRunningTrans[i]);
            }
        }
	}

    /// <summary>
    /// Reset must run first, because the first obstacle is placed with mCamera.
    /// </summary>
    public void Play()
    {
        for (int i = 0; i < mRunningTrans.Length; ++i)
        {
            ResetOneBarrier(mRunningTrans[i]);
        }
        sIsPlaying = true;
    }

    public void Reset()
    {
        mLastObj = null;
        sIsPlaying = false;

        // These four indices are hard-coded, so mRunningTrans needs at least four entries.
        mRunningTrans[0].gameObject.active = false;
        mRunningTrans[1].gameObject.active = false;
        mRunningTrans[2].gameObject.active = false;
        mRunningTrans[3].gameObject.active = false;

        mCamera = MTUIController.mCameraQueue.GetUICamera();
    }

    private void ResetOneBarrier(Transform tran)
    {
        int randIdx = CUtility.GetRandom(0, mBarName.Length-1);
        Transform objTran = NGUITools.GetTrans(tran, "object");
        NGUITools.SetSprite(objTran, mBarName[randIdx]);
        switch(mBarName[randIdx])
        {
            default:
                NGUITools.SetObjAdaptSpriteSize(objTran);
                break;
        }
        
        Transform frontTran = NGUITools.GetTrans(tran, "front_collider");

        Vector3 pos = objTran.localPosition;

        // Moves the front collider to the object's left-top corner: half the width to the left and
        // half the height up from the object's local position.
        pos.x -= objTran.localScale.x / 2;
        pos.y += objTran.localScale.y / 2;
        frontTran.localPosition = pos;

        BoxCollider frontCollider = frontTran.GetComponent<BoxCollider>();

        // The front collider is 80 units shorter than the sprite.
        frontCollider.size = new Vector3(1, objTran.localScale.y - 80, 500);

        Transform topTran = NGUITools.GetTrans(tran, "top_collider");

        pos = objTran.localPosition;
        // Puts the top collider's centre 500 above the object's height, so a 1000-tall box starts
        // at that height when its scale is 1.
        pos.y += objTran.localScale.y + 500;
        topTran.localPosition = pos;

        BoxCollider topCollider = topTran.GetComponent<BoxCollider>();
        topCollider.size = new Vector3(1, 1000, 500);


        NGUITools.SetActive(tran, true);

        if (mLastObj == null)
        {
            mLastObj = tran;
            // The first obstacle appears at the right edge of the screen (pixelWidth, 0), keeping
            // its own y and z. It shows no star.
            Vector3 getPos = mCamera.ScreenToWorldPoint(new Vector3(mCamera.pixelWidth, 0, 0));
            getPos.z = tran.position.z;
            getPos.y = tran.position.y;

            tran.position = getPos;
            Transform starTran = NGUITools.GetTrans(tran, "star");
            starTran.active = false;
        }
        else
        {
            Vector3 lastLocalPos = transform.InverseTransformPoint(mLastObj.position);
            // The new centre sits one gap plus both half-widths to the right of the last centre.
            // For example, 300 + 200/2 + 100/2 = 450 units.
            lastLocalPos.x += mBetweenDis + NGUITools.GetTrans(mLastObj, "object").localScale.x / 2 + objTran.localScale.x / 2;
            tran.position = transform.TransformPoint(lastLocalPos);
            Transform starTran = NGUITools.GetTrans(tran, "star");
            pos = starTran.localPosition;
            // Puts the star halfway into the gap. With a 300 gap and a half-width of 50, it sits
            // at -(150 + 50) = -200, which is 150 left of the obstacle's left edge.
            pos.x = -(mBetweenDis / 2 + objTran.localScale.x / 2);
            starTran.localPosition = pos;
            starTran.active = true;
            mLastObj = tran;
        }
    }
}
