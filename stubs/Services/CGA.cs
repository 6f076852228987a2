// Stand-in for the Google Analytics service: CGA (logs screens, keeps the last one).
using UnityEngine;

public static class CGA
{
    public static string LastScreen { get; private set; }

    public static void LogScreen(string screen)
    {
        LastScreen = screen;
        Debug.Log("[GA] LogScreen " + screen);
    }
}
