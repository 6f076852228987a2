// Stand-in for the Google Play Games leaderboard service: CGamePlay (logs, keeps the last reported score).
using UnityEngine;

public static class CGamePlay
{
    public static int LastReportedScore { get; private set; }

    public static void OpenLeaderboardUI()
    {
        Debug.Log("[GamePlay] OpenLeaderboardUI");
    }

    public static void ReportLeaderboard(int score)
    {
        LastReportedScore = score;
        Debug.Log("[GamePlay] ReportLeaderboard " + score);
    }
}
