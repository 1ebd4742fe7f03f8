// Stand-in for StuckPixel's Android native share plugin (SPAndroidShare). Nothing is shared
// here: the call is logged and the last text and subject are kept for the host to read.
using UnityEngine;

namespace StuckPixel
{
    public static class SPAndroidShare
    {
        public static string LastSharedText;
        public static string LastSharedSubject;
        public static int ShareCount;

        public static void ShareScreenBytes(string text, string subject, bool a, bool b)
        {
            LastSharedText = text;
            LastSharedSubject = subject;
            ShareCount++;
            Debug.Log("SPAndroidShare.ShareScreenBytes: \"" + text + "\" / \"" + subject + "\"");
        }
    }
}
