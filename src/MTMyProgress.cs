/*
 * Draws a progress bar split into equal parts, one per threshold in values, and places a labelled
 * thumb at the end of each part. The slider fill is linear within each part, so uneven thresholds
 * still take equal widths. Thumb children already under the bar are hidden and reused before any
 * new ones are made from the prefab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MTMyProgress : MonoBehaviour {

    private GameObject thumbGameobj;
    private string progress_thumb_path = "Prefab/ui_iphone4/ui_use_prefab/progress_thumb";
    private List<Transform> thumbList = new List<Transform>();

    public void InitProgress(List<int> values, int topValue, int cur_value) {
        // A value above topValue is shown as topValue.
        cur_value = cur_value > topValue ? topValue : cur_value;
        if (thumbGameobj == null) {
            thumbGameobj = (GameObject)Resources.Load(progress_thumb_path);
        }

        if (values == null || values.Count == 0) {
            Debug.LogError("Values error!");
            return;
        }

        GameObject slider_obj = this.gameObject;

        UISlider slider = slider_obj.GetComponent<UISlider>();

        if (slider != null) {

            slider.sliderValue = CalculateProgressValueRate(values, cur_value);
        }

        NGUITools.SetSysLabel(NGUITools.GetTrans(slider_obj.transform, "exp_value"), cur_value);

        GetAllThumbs();

        Transform first_thumb = NGUITools.GetTrans(slider_obj.transform, "first_thumb");
        Transform last_thumb = NGUITools.GetTrans(slider_obj.transform, "last_thumb");

        
        float progress_width = last_thumb.localPosition.x - first_thumb.localPosition.x;
        float first_thumb_pos = first_thumb.localPosition.x;

        // The last threshold always labels last_thumb; only the other thresholds get inner thumbs.
        if (values.Count == 1){
            NGUITools.SetSysLabel(NGUITools.GetTrans(last_thumb, "label"), values[0]);
        }else{
            NGUITools.SetSysLabel(NGUITools.GetTrans(last_thumb, "label"), values[values.Count - 1]);

            for (int i = 0; i < values.Count - 1; i++)
            {
                Transform cur_thumb = ReuseThumb();
                // Thumb i sits (i + 1)/count of the way along. With three values and a width of
                // 300, the two inner thumbs land at +100 and +200 from first_thumb.
                float thumb_pos_x = first_thumb_pos + progress_width * (i + 1) / values.Count;
                cur_thumb.localPosition = new Vector3(thumb_pos_x, 0, 0);

                NGUITools.SetSysLabel(NGUITools.GetTrans(cur_thumb, "label"), values[i]);
            }

        }
    }

    /// <summary>
    /// Finds the first threshold not below cur_value and interpolates within that part. With values
    /// 10, 30, 60 and cur_value 20, the second part is chosen: 1/3 + (20-10)/(30-10) × 1/3 = 0.5. A
    /// value above every threshold matches none, so the rate stays 0.
    /// </summary>
    private float CalculateProgressValueRate(List<int> values, int cur_value) { 
        float ret = 0;
        for (int i = 0; i < values.Count; i++) {
            if (cur_value <= values[i]) {
                if(i == 0){
                    ret = (1.0f / values.Count) * cur_value / values[0];
                }else{
                    ret = ((1.0f * i / values.Count) + (1.0f * (cur_value - values[i - 1]) / (values[i] - values[i - 1]) * (1.0f / values.Count)));
                }
                break;
            }
        }

        return ret > 1 ? 1 : ret;
    }

    /// <summary>
    /// Every child whose name contains progress_thumb is hidden and queued, so thumbs left from an
    /// earlier call disappear unless they are reused.
    /// </summary>
    private void GetAllThumbs()
    {
        GameObject slider_obj = this.gameObject;
        thumbList.Clear();
        for (int i = 0; i < slider_obj.transform.childCount; i++)
        {
            Transform child_trans = slider_obj.transform.GetChild(i);
            if (child_trans.name.Contains("progress_thumb"))
            {
                thumbList.Add(child_trans);
                NGUITools.SetActive(child_trans, false);
            }
        }
    }

    /// <summary>
    /// Takes queued thumbs from the front first. A new copy keeps the prefab's name, so the next
    /// GetAllThumbs finds it again, and it starts at the bar's origin until InitProgress moves it.
    /// </summary>
    private Transform ReuseThumb()
    {
        Transform cur_item = null;
        if (thumbList.Count > 0)
        {
            cur_item = thumbList[0];
            thumbList.RemoveAt(0);
        }

        if (cur_item == null)
        {
            GameObject new_obj = (GameObject)GameObject.Instantiate(thumbGameobj);
            Transform new_trans = new_obj.transform;

            new_trans.parent = this.gameObject.transform;
            new_trans.localPosition = Vector3.zero;
            new_trans.localScale = Vector3.one;
            new_trans.localRotation = Quaternion.Euler(Vector3.zero);


            cur_item = new_trans;
        }

        NGUITools.SetActive(cur_item, true);

        return cur_item;
    }
}
