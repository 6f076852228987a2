// Stand-in for the Google Play Games leaderboard service: CGamePlay (logs its calls).
using UnityEngine;

public static class CGamePlay
{
    public static void OpenLeaderboardUI()
    {
        Debug.Log("[GamePlay] OpenLeaderboardUI");
    }

    public static void ReportLeaderboard(int score)
    {
        Debug.Log("[GamePlay] ReportLeaderboard " + score);
    }
}
