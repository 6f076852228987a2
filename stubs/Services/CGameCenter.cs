// Stand-in for the Game Center sign-in service: CGameCenter (one local player, who never changes).
using UnityEngine;

public static class CGameCenter
{
    private static string sCurrentUser = "local_player";
    private static string sLastUser = "local_player";

    public static void LogIn()
    {
        Debug.Log("[GameCenter] LogIn " + sCurrentUser);
    }

    public static bool IsUserChanged()
    {
        return sCurrentUser != sLastUser;
    }

    public static void SetLastUser()
    {
        sLastUser = sCurrentUser;
        Debug.Log("[GameCenter] SetLastUser " + sLastUser);
    }
}
