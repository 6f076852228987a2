// Stand-in for the platform share sheet: CShare (logs, keeps the last shared image and text).
using UnityEngine;

public class CShare
{
    public static CShare sShare = new CShare();

    public string LastImagePath { get; private set; }
    public string LastText { get; private set; }

    public void Share(string imagePath, string text)
    {
        LastImagePath = imagePath;
        LastText = text;
        Debug.Log("[Share] " + imagePath + " " + text);
    }
}
