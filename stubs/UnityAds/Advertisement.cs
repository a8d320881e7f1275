// Stand-in for Unity Ads (UnityEngine.Advertisements): after Initialize, ads are ready from the next
// frame (never when CARDGAME_AD_FAIL lists "unity" or Advertisement.StandInFail is set); showing
// prints which ad was shown, then reports Finished at the next frame; showing with nothing ready
// reports Failed.
using System;
using System.Linq;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>When set, no Unity ad ever becomes ready.</summary>
        public static bool StandInFail = (Environment.GetEnvironmentVariable("CARDGAME_AD_FAIL") ?? "").Split(',').Contains("unity");

        static bool ready;

        public static bool isSupported { get { return true; } }

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            StandInEngine.NextFrame(() => ready = !StandInFail);
        }

        public static bool IsReady(string placementId) { return ready; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Action<ShowResult> callback = showOptions == null ? null : showOptions.resultCallback;
            if (!ready)
            {
                StandInEngine.NextFrame(() => callback?.Invoke(ShowResult.Failed));
                return;
            }
            Console.WriteLine("Ad: unity shows video " + placementId);
            StandInEngine.NextFrame(() => callback?.Invoke(ShowResult.Finished));
        }
    }
}
