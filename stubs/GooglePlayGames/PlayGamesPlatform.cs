// Stand-in for the Google Play Games plug-in: never signed in, no scores, no saved games; events are counted locally.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static readonly PlayGamesPlatform instance = new PlayGamesPlatform();
        public static PlayGamesPlatform Instance { get { return instance; } }
        public IEventsClient Events { get; } = new EventsClient();
        public ISavedGameClient SavedGame { get; } = new SavedGameClient();
        public void SignOut() { }
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            callback?.Invoke(new LeaderboardScoreData(leaderboardId, ResponseStatus.NotAuthorized));
        }
    }

    // Every request fails as for a player who is not signed in.
    class SavedGameClient : ISavedGameClient
    {
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            callback?.Invoke(SavedGameRequestStatus.AuthenticationError, null);
        }
        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            completedCallback?.Invoke(SavedGameRequestStatus.AuthenticationError, null);
        }
        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            callback?.Invoke(SavedGameRequestStatus.AuthenticationError, null);
        }
        public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            callback?.Invoke(SelectUIStatus.AuthenticationError, null);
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
        public string Title { get { return ""; } }
        public IScore[] Scores { get { return new IScore[0]; } }
    }

    namespace SavedGame
    {
        public enum DataSource { ReadCacheOrNetwork = 1, ReadNetworkOnly = 2 }
        public enum ConflictResolutionStrategy { UseLongestPlaytime = 1, UseOriginal = 2, UseUnmerged = 3, UseManual = 4, UseLastKnownGood = 5, UseMostRecentlySaved = 6 }
        public enum SavedGameRequestStatus { Success = 1, TimeoutError = -1, InternalError = -2, AuthenticationError = -3, BadInputError = -4 }
        public enum SelectUIStatus { SavedGameSelected = 1, UserClosedUI = 2, InternalError = -1, TimeoutError = -2, AuthenticationError = -3, BadInputError = -4 }

        public interface ISavedGameMetadata
        {
            bool IsOpen { get; }
            string Filename { get; }
        }

        public struct SavedGameMetadataUpdate
        {
            public string UpdatedDescription { get; private set; }

            public struct Builder
            {
                string description;
                public Builder WithUpdatedDescription(string newDescription) { description = newDescription; return this; }
                public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate { UpdatedDescription = description }; }
            }
        }

        public interface ISavedGameClient
        {
            void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
            void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
            void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
            void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback);
        }
    }
}
