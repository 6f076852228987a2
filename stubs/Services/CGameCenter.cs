// Stand-in for the Game Center sign-in service: CGameCenter (a local player; a test can switch the user).
using UnityEngine;

public static class CGameCenter
{
    private static string sCurrentUser = "local_player";
    private static string sLastUser = "local_player";

    public static bool IsLoggedIn { get; private set; }

    public static void LogIn()
    {
        IsLoggedIn = true;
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

    // For tests: another player signs in, so IsUserChanged() is true until SetLastUser().
    public static void SimulateUserChange(string user)
    {
        sCurrentUser = user;
        Debug.Log("[GameCenter] user changed to " + user);
    }
}
