// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service that can't be reached here:
// every placement is ready, and a shown ad is logged and reported as watched to the end.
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
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId)
        {
            Show(placementId, new ShowOptions());
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("[ads] " + placementId + " shown to the end");
            showOptions.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
