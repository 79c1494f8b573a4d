// Stand-in for the rewarded-video ad network (the HeyZap mediation SDK) that AdsController shows its ads through:
// an ad is always ready, and showing one reports it watched to the end through the callback.
using System;

namespace RewardedAds
{
    public enum AdResult { Completed, Skipped, Failed }

    public static class RewardedVideoNetwork
    {
        public static bool IsStarted { get; private set; }
        public static string PublisherId { get; private set; }
        public static bool TestMode { get; private set; }
        // how many ads were shown, and the last placement, for what reads back what was played
        public static int ShownCount { get; private set; }
        public static string LastShownPlacement { get; private set; }
        public static bool TestSuiteShown { get; private set; }

        public static void Start(string publisherId, bool testMode)
        {
            PublisherId = publisherId;
            TestMode = testMode;
            IsStarted = true;
        }

        public static void Fetch(string placement) { }

        public static bool IsAvailable(string placement) { return true; }

        public static void Show(string placement, Action<AdResult> onFinished)
        {
            ShownCount++;
            LastShownPlacement = placement;
            onFinished?.Invoke(AdResult.Completed);
        }

        public static void ShowTestSuite() { TestSuiteShown = true; }
    }
}
