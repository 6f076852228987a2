/*
 * Drives the player bean's rigidbody. A Fire1 press pushes it up, and the press is honoured only
 * while fewer than two jumps have been used. Touching "ground", or an "object" whose sprite is one
 * of the obstacle names, resets the jump count. Reset makes the body kinematic and returns it to
 * the position recorded in OnEnable, and Play releases it with a small upward push.
 */
using UnityEngine;
using System.Collections.Generic;
using SymeNex;

public class beanctl : MonoBehaviour {

    public UnityEngine.Vector3 force = new UnityEngine.Vector3(0, 500, 0);
    public Transform trans;
    public Vector3 initPos;
    string[] mBarName = new string[] {
        "bottle_red-02", "bottle1-02", "bottle2-02", "bottle2-02-01", "bottle3-02", "cake-02", "candle-02", "candle-02-02", "grape-23"
    };
    /// <summary>
    /// Filled from mBarName in OnEnable and used to decide whether a touched obstacle sprite counts
    /// as a landing.
    /// </summary>
    private List<string> mObjName = new List<string>();
    private Vector3 mLastPos;

    private UnityEngine.Rigidbody body;

    private int mJumpTime = 0;

    // Use this for initialization
    void OnEnable()
    {
        body = gameObject.GetComponent<UnityEngine.Rigidbody>();
        // The start position is taken from the transform on enable and overwrites any value set in
        // the inspector.
        initPos = gameObject.transform.localPosition;
        mLastPos = transform.localPosition;

        for(int i =0;i<mBarName.Length;++i)
        {
            mObjName.Add(mBarName[i]);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // This allows a double jump: mJumpTime goes 0 → 1 → 2, and further presses are ignored
        // until a collision sets it back to 0.
        if (Input.GetButtonDown("Fire1") && mJumpTime < 2)
        {
            mJumpTime++;
            body.AddForce(force);
            BeanUp();
        }
        Vector3 pos = transform.localPosition;

        Transform tran = NGUITools.GetTrans(transform, "bean_img");
        // Counts as falling only when the bean dropped more than 5 units since the last frame and
        // the image is not already tilted to -30.
        if (mLastPos.y - 5 > pos.y && tran.localRotation != Quaternion.Euler(0, 0, -30))
        {
            BeanDown();
        }
        mLastPos = pos;
    }

    public void Reset()
    {
        // Kinematic mode stops gravity and forces, so the bean stays at initPos until Play.
        body.isKinematic = true;
        gameObject.transform.localPosition = initPos;

        BeanNormal();
    }

    public void Play()
    {
        body.isKinematic = false;
        body.AddForce(new UnityEngine.Vector3(0, 1, 0));
    }

    private void BeanUp()
    {
        Transform tran = NGUITools.GetTrans(transform, "bean_img");
    }

    private void BeanDown()
    {
        Transform tran = NGUITools.GetTrans(transform, "bean_img");
    }

    private void BeanNormal()
    {
        Transform tran = NGUITools.GetTrans(transform, "bean_img");
    }

    private void OnCollisionEnter(UnityEngine.Collision other)
    {
        switch(other.gameObject.name)
        {
            case "ground":
                mJumpTime = 0;
                BeanNormal();
                break;
            case "object":
                // The touched "object" needs a UISprite. Only sprite names from the obstacle list
                // reset the jumps.
                string objName = other.gameObject.GetComponent<UISprite>().spriteName;
                if (mObjName.Contains(objName))
                {
                    mJumpTime = 0;
                }
                break;
            default:
                break;
        }
    }
    
}
