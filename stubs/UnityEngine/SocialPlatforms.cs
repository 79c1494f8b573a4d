// Stand-in for UnityEngine.SocialPlatforms (Social over Google Play Games): the player is never signed in,
// so authentication fails and scores and achievements are not reported.
using System;

namespace UnityEngine.SocialPlatforms
{
    public enum UserState { Online, OnlineAndAway, OnlineAndBusy, Offline, Playing }

    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        bool isFriend { get; }
        UserState state { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        bool underage { get; }
        IUserProfile[] friends { get; }
    }

    public interface IScore
    {
        string leaderboardID { get; set; }
        long value { get; set; }
        DateTime date { get; }
        string formattedValue { get; }
        string userID { get; }
        int rank { get; }
        void ReportScore(Action<bool> callback);
    }

    class LocalUser : ILocalUser
    {
        public string userName { get { return "Lerpz"; } }
        public string id { get { return "0"; } }
        public bool isFriend { get { return false; } }
        public UserState state { get { return UserState.Offline; } }
        public Texture2D image { get { return null; } }
        public bool authenticated { get { return false; } }
        public bool underage { get { return false; } }
        public IUserProfile[] friends { get { return new IUserProfile[0]; } }
        public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
    }

    namespace GameCenter
    {
        public class GameCenterPlatform { }
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        static readonly ILocalUser user = new LocalUser();
        public static ILocalUser localUser { get { return user; } }
        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { callback?.Invoke(new IUserProfile[0]); }
        public static void ReportScore(long score, string board, Action<bool> callback) { callback?.Invoke(false); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(false); }
        public static void LoadScores(string leaderboardID, Action<IScore[]> callback) { callback?.Invoke(new IScore[0]); }
        public static void ShowAchievementsUI() { Debug.Log("Social: not signed in, no achievements UI"); }
        public static void ShowLeaderboardUI() { Debug.Log("Social: not signed in, no leaderboard UI"); }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled }

    // Stand-in for Unity Analytics: events are kept in a list instead of being sent.
    public static class Analytics
    {
        public static readonly System.Collections.Generic.List<string> sentEvents = new System.Collections.Generic.List<string>();
        public static AnalyticsResult CustomEvent(string customEventName) { sentEvents.Add(customEventName); return AnalyticsResult.Ok; }
        public static AnalyticsResult CustomEvent(string customEventName, System.Collections.Generic.IDictionary<string, object> eventData) { sentEvents.Add(customEventName); return AnalyticsResult.Ok; }
    }
}

namespace UnityEngine
{
    // Stand-in for the legacy Remote Settings service: nothing remote to fetch.
    public static class RemoteSettings
    {
        public static void ForceUpdate() { }
        public static int GetInt(string key, int defaultValue) { return defaultValue; }
        public static bool GetBool(string key, bool defaultValue) { return defaultValue; }
    }
}
