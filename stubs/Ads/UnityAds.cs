// Stand-in for the second ad network's API (UnityEngine.Advertisements): ready a frame after Initialize; a show ends Finished.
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
        // Set only by tests: no placement ever fills, so IsReady stays false.
        public static bool FailLoadsForTests;
        static bool s_Initialized;

        internal static void Forget()
        {
            s_Initialized = false;
            FailLoadsForTests = false;
        }

        public static void Initialize(string gameId, bool testMode)
        {
            StandInPlayer.Later(() => s_Initialized = true);
        }

        public static bool IsReady(string placementId)
        {
            return s_Initialized && !FailLoadsForTests;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            bool ready = IsReady(placementId);
            if (ready)
                StandInPlayer.Print("[ad] unityads " + placementId + " shown");
            StandInPlayer.Later(() => options.resultCallback?.Invoke(ready ? ShowResult.Finished : ShowResult.Failed));
        }
    }
}
