/*
 * Keeps this object's local y between minY and maxY: Update clamps it every frame, and SetPos
 * copies only a clamped y from the given position, keeping the current x and z. Example: with the
 * defaults, SetPos with y 620 sets y to 500.
 */
using UnityEngine;

public class MTGUding : MonoBehaviour {

    public float maxY = 500;
    public float minY = -500;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	    Vector3 local_pos = this.transform.localPosition;
        if(local_pos.y < minY)
        {
            local_pos.y = minY;
            this.transform.localPosition = local_pos;
        }
        else if(local_pos.y > maxY)
        {
            local_pos.y = maxY;
            this.transform.localPosition = local_pos;
        }
	}

    public void SetPos(Vector3 localPos)
    {
        Vector3 local_pos = this.transform.localPosition;

        if (localPos.y < minY)
        {
            localPos.y = minY;
        }
        else if (localPos.y > maxY)
        {
            localPos.y = maxY;
        }
        local_pos.y = localPos.y;
        this.transform.localPosition = local_pos;
    }
}
