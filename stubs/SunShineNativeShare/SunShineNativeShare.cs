// Stand-in for the SunShine Native Share plugin (SunShineNativeShare). Nothing is shared here:
// the call is logged and the last text is kept for the host to read.
using UnityEngine;

public static class SunShineNativeShare
{
    public static string LastSharedText;
    public static int ShareCount;

    public static void ShareText(string text, string subject)
    {
        LastSharedText = text;
        ShareCount++;
        Debug.Log("SunShineNativeShare.ShareText: \"" + text + "\" / \"" + subject + "\"");
    }
}
