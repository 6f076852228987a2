/*
 * Tilts this transform by its parent's vertical motion each frame: -30° after the parent moves
 * down, 30° after it moves up, and 0° when its height did not change.
 */
using UnityEngine;
using SymeNex;

public class beandirectionctl : MonoBehaviour {

    private Vector3 mLastPos = new Vector3();

    // Use this for initialization
	void Start () {
        mLastPos = transform.parent.localPosition;
	}
	
	// Update is called once per frame
	void Update () {

        Vector3 pos = transform.parent.localPosition;
        if (mLastPos.y > pos.y)
        {
            transform.localRotation = Quaternion.Euler(0, 0, -30);
        }
        else if (mLastPos.y < pos.y)
        {
            transform.localRotation = Quaternion.Euler(0, 0, 30);
        }
        else
        {
            transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        mLastPos = pos;
	}
}
