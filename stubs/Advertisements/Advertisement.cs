// Stand-in for Unity Ads (UnityEngine.Advertisements), the rewarded video plug-in: always ready;
// Show plays nothing and reports the video watched to the caller's callback.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Console.Out.WriteLine("(ad stand-in) rewarded video " + placementId + " watched");
            options.resultCallback(ShowResult.Finished);
        }
    }
}
