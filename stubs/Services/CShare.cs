// Stand-in for the platform share sheet: CShare (logs what is shared).
using UnityEngine;

public class CShare
{
    public static CShare sShare = new CShare();

    public void Share(string imagePath, string text)
    {
        Debug.Log("[Share] " + imagePath + " " + text);
    }
}
