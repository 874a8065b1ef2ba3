// Stand-in for Unity Ads (UnityEngine.Advertisements); a plain replacement where every rewarded ad is shown and finished at once.
namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public System.Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId = null)
        {
            return true;
        }

        /// <summary>Prints the ad and reports Finished at once.</summary>
        public static void Show(string placementId, ShowOptions options)
        {
            System.Console.WriteLine("[Ads] rewarded ad shown: " + placementId);
            if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
        }
    }
}
