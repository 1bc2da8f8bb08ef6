// Stand-in for Unity Ads: every placement is ready and Show reports Advertisement.StandInResult.
using System;

namespace UnityEngine
{
    internal static class StandInCall
    {
        // SDK callbacks run synchronously; an exception in one is logged, as an SDK does.
        internal static void Run(Action callback)
        {
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static ShowResult StandInResult = ShowResult.Finished;

        public static bool IsReady(string placementId) => !string.IsNullOrEmpty(placementId);

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = IsReady(placementId) ? StandInResult : ShowResult.Failed;
            Console.WriteLine("[Ads] Unity Ads " + placementId + ": " + result);
            if (showOptions?.resultCallback != null)
            {
                StandInCall.Run(() => showOptions.resultCallback(result));
            }
        }
    }
}
