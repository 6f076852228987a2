/*
 * On application quit, calls Dispose on each entry of SymeNex.CNet.dispose_ist, then logs how many
 * entries there were.
 */
using UnityEngine;
public class GopDispose : MonoBehaviour {

    void OnApplicationQuit()
    {
        for (int i = 0; i < SymeNex.CNet.dispose_ist.size; i++)
        {
            SymeNex.CNet.dispose_ist[i].Dispose();
        }
        Debug.LogError("test OnApplicationQuit.:" + SymeNex.CNet.dispose_ist.size);
    }
}
