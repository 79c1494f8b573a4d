/*
 * Loads one leaderboard into rows for display: the scores around the local player and a top-N
 * list. When the user is signed in, the constructor starts two asynchronous score requests. Each
 * response then triggers a profile lookup, and its callback builds a LeaderboardRow and asks the
 * leaderboard controller for the avatar. When the user is not signed in, placeholder rows are
 * built on the spot. Callers poll the loaded* flags and then read the rows through the two
 * getters.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms.GameCenter;

public class GrandLeaderboard
{
    /// <summary>
    /// Shared loop counter, reused by the constructor and by the profile callback in ProcessData.
    /// </summary>
    private int i;
    private bool _loadedAllInfos;
    private bool _loadedPlayerInfo;
    private bool _loadedOthersInfo;
    private string id;
    private string _title;
    private string _platform;
    private LeaderboardRow[] rows;
    private LeaderboardRow playerRow;
    private IUserProfile playerUserProfile;
    private IUserProfile[] userProfiles;

    /// <summary>
    /// Becomes true only when both the player request and the top-scores request have finished,
    /// whichever finishes last.
    /// </summary>
    public bool loadedAllInfos { get { return _loadedAllInfos; } }
    public bool loadedPlayerInfo { get { return _loadedPlayerInfo; } }
    public bool loadedOthersInfo { get { return _loadedOthersInfo; } }
    public string title { get { return _title; } }
    public string platform { get { return _platform; } }

    public GrandLeaderboard(string leaderboardID, int rowsQuantity, UserScope userScope, TimeScope timeScope)
    {
        _platform = "android";
        id = leaderboardID;
        if (Social.localUser.authenticated)
        {
            // Requests a single score centred on the local player, which supplies the player's own
            // rank and value. The scope enums are cast by numeric value, so their values have to
            // line up with the library's enums.
            PlayGamesPlatform.Instance.LoadScores(leaderboardID,
                LeaderboardStart.PlayerCentered,
                1,
                (GooglePlayGames.BasicApi.LeaderboardCollection)userScope,
                (GooglePlayGames.BasicApi.LeaderboardTimeSpan)timeScope,
                (data) =>
                {
                    ProcessPlayerData(data);
                });
            // Requests up to rowsQuantity entries from the top of the board. It runs in parallel
            // with the player request, and the two callbacks can arrive in either order.
            PlayGamesPlatform.Instance.LoadScores(leaderboardID,
                LeaderboardStart.TopScores,
                rowsQuantity,
                (GooglePlayGames.BasicApi.LeaderboardCollection)userScope,
                (GooglePlayGames.BasicApi.LeaderboardTimeSpan)timeScope,
                (data) =>
                {
                    ProcessData(data);
                });
        }
        else
        {
            _title = "Fake Leaderboard";
            // Offline fallback that needs no network and fills every flag at once. The player gets
            // rank 9999 and score 99999.
            rows = new LeaderboardRow[rowsQuantity];
            playerRow = new LeaderboardRow("0", "You", true, null, 9999, 99999);
            for (i = 0; i < rowsQuantity; i++)
            {
                // Row i gets rank i+1 and a score of the 3-star mission score minus ((i+1)*150
                // plus 0..148). For example, with 5000: row 0 gets 4702..4850 and row 1 gets
                // 4552..4700, so the scores keep descending without overlapping.
                rows[i] = new LeaderboardRow(i.ToString(), "RandomUser_" + UnityEngine.Random.Range(10000, 99999), false, null, i + 1, (PlayerLevelController.instance.GetCurrentMissionScore3Stars() - ((i + 1) * 150 + UnityEngine.Random.Range(0, 149))));
            }
            _loadedPlayerInfo = true;
            _loadedOthersInfo = true;
            _loadedAllInfos = true;
        }
    }

    private void ProcessData(LeaderboardScoreData data)
    {
        _title = data.Title;
        List<string> ids = new List<string>();
        foreach (IScore s in data.Scores) { ids.Add(s.userID); }
        // Profiles are looked up by the ids from the score list. Row i pairs profile i with score
        // i, so this relies on the profiles coming back in request order.
        Social.LoadUsers(ids.ToArray(), (IUserProfile[] newUserProfiles) =>
        {
            rows = new LeaderboardRow[data.Scores.Length];
            userProfiles = newUserProfiles;
            for (i = 0; i < data.Scores.Length; i++)
            {
                rows[i] = new LeaderboardRow(userProfiles[i].id, userProfiles[i].userName, userProfiles[i].isFriend, userProfiles[i].image, data.Scores[i].rank, (int)data.Scores[i].value);
                MasterController.instance.LeaderboardController.FetchAvatar(userProfiles[i], rows[i]);
            }
            _loadedOthersInfo = true;
            // Whichever callback finishes second copies the other's true flag here, which
            // completes loadedAllInfos.
            _loadedAllInfos = _loadedPlayerInfo;
        });
    }

    private void ProcessPlayerData(LeaderboardScoreData data)
    {
        Social.LoadUsers(new[] { ((IUserProfile)Social.localUser).id }, (IUserProfile[] newUserProfiles) =>
        {
            playerUserProfile = newUserProfiles[0];
            // If the player has no score on this board, the row gets rank 0 and score 0.
            playerRow = new LeaderboardRow(playerUserProfile.id, playerUserProfile.userName, playerUserProfile.isFriend, playerUserProfile.image, data.Scores.Length > 0 ? data.Scores[0].rank : 0, data.Scores.Length > 0 ? (int)data.Scores[0].value : 0);
            MasterController.instance.LeaderboardController.FetchAvatar(playerUserProfile, playerRow);
            _loadedPlayerInfo = true;
            _loadedAllInfos = _loadedOthersInfo;
        });
    }

    /// <summary>
    /// Returns null while a signed-in load is still pending, because rows is only assigned inside
    /// the callback.
    /// </summary>
    public LeaderboardRow[] GetLeaderboardRows()
    {
        return rows;
    }

    public LeaderboardRow GetLeaderboardPlayerRow()
    {
        return playerRow;
    }

    public enum FocusScope
    {
        TopScores = 1,
        PlayerCentered = 2
    };

    public enum UserScope
    {
        Global = 1,
        Friends = 2
    };

    public enum TimeScope
    {
        Day = 1,
        Week = 2,
        AllTime = 3
    };
}
