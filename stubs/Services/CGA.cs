// Stand-in for the Google Analytics service: CGA (logs screens).
using UnityEngine;

public static class CGA
{
    public static void LogScreen(string screen)
    {
        Debug.Log("[GA] LogScreen " + screen);
    }
}
