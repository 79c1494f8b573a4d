// Stand-in for the Google Play Games plug-in: never signed in, no scores; events are counted locally.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static readonly PlayGamesPlatform instance = new PlayGamesPlatform();
        public static PlayGamesPlatform Instance { get { return instance; } }
        public IEventsClient Events { get; } = new EventsClient();
        public bool IsAuthenticated() { return false; }
        public void SignOut() { }
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            callback?.Invoke(new LeaderboardScoreData(leaderboardId, ResponseStatus.NotAuthorized));
        }
    }

    class EventsClient : IEventsClient
    {
        readonly Dictionary<string, ulong> counts = new Dictionary<string, ulong>();
        public void IncrementEvent(string eventId, uint stepsToIncrement)
        {
            counts.TryGetValue(eventId, out ulong n);
            counts[eventId] = n + stepsToIncrement;
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart { TopScores = 1, PlayerCentered = 2 }
    public enum LeaderboardCollection { Public = 1, Social = 2 }
    public enum LeaderboardTimeSpan { Daily = 1, Weekly = 2, AllTime = 3 }
    public enum ResponseStatus { Success = 1, SuccessWithStale = 2, LicenseCheckFailed = -1, InternalError = -2, NotAuthorized = -3, VersionUpdateRequired = -4, Timeout = -5 }

    public interface IEventsClient { void IncrementEvent(string eventId, uint stepsToIncrement); }

    public class LeaderboardScoreData
    {
        internal LeaderboardScoreData(string id, ResponseStatus status) { Id = id; Status = status; }
        public string Id { get; }
        public ResponseStatus Status { get; }
        public bool Valid { get { return Status == ResponseStatus.Success || Status == ResponseStatus.SuccessWithStale; } }
        public string Title { get { return ""; } }
        public IScore[] Scores { get { return new IScore[0]; } }
        public IScore PlayerScore { get { return null; } }
    }

    namespace SavedGame
    {
        public interface ISavedGameClient { }
    }
}
