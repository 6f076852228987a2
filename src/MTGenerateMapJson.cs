/*
 * On Start, builds a JSON object from children named map_place0, map_place1 and so on, storing
 * each one's local x, y and z and a stars value of 0 under its index, then logs the result at
 * error level.
 */
using UnityEngine;

public class MTGenerateMapJson : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        JSONObject root = new JSONObject(JSONObject.Type.OBJECT);
        JSONObject map_place = new JSONObject(JSONObject.Type.OBJECT);
        // Indices run from 0 to childCount - 1; a missing name is skipped, so the index keys can
        // have gaps.
        for (int child_count = this.transform.childCount, index = 0; index < child_count; index++)
        {
            Transform place_tran = NGUITools.GetTrans(this.transform, "map_place" + index);
            if (place_tran != null)
            {
                JSONObject cur_one_place = new JSONObject(JSONObject.Type.OBJECT);
                // Truncates to two decimals: 12.3456 becomes 1234 / 100 = 12.34, and since the
                // cast truncates toward zero, -1.239 gives -1.23.
                cur_one_place.SetField("x", new JSONObject((int)(place_tran.localPosition.x * 100) / 100f));
                cur_one_place.SetField("y", new JSONObject((int)(place_tran.localPosition.y * 100) / 100f));
                cur_one_place.SetField("z", new JSONObject((int)(place_tran.localPosition.z * 100) / 100f));
                cur_one_place.SetField("stars", new JSONObject(0));
                map_place.SetField(index.ToString(), cur_one_place);
            }

        }
        root.SetField("map_place", map_place);
        Debug.LogError(root);
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
