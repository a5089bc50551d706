// Stand-in for Unity's engine: Unity Ads; no video is shown, results are what the stand-in holds.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static ShowResult result = ShowResult.Finished;   // set by tests
        public static int showCount;

        public static bool isSupported => true;
        public static void Initialize(string gameId, bool testMode = false) { }
        public static void Show() => showCount++;
        public static void Show(string placementId, ShowOptions options)
        {
            showCount++;
            options?.resultCallback?.Invoke(result);
        }

        internal static void Reset()
        {
            result = ShowResult.Finished;
            showCount = 0;
        }
    }
}
