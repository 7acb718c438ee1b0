// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no ad is loaded; a video "plays"
// by printing one line and always reports that it was watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public class Advertisement
    {
        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("video played: " + placementId);
            options.resultCallback(ShowResult.Finished);
        }
    }
}
