/*
 * Shows a leaderboard: placeholder rows first, then the player's own row, then the fetched
 * entries, then their avatars as each one arrives. InstantiateInterface resets the rows and starts
 * one coroutine. The coroutine waits on the leaderboard's loaded flags and then on each row's
 * avatar, in order. Every started coroutine is stored in fetchRoutines, so a new request stops the
 * earlier ones before it touches the shared row list. Avatar textures reach a row through
 * SetUserAvatar, which FetchAvatarRoutine calls once a profile image exists.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;
using System.Collections.Generic;

public class LeaderboardController : MonoBehaviour
{
    #region Serialized vars
    [SerializeField]
    Transform InstantiationTarget;

    [SerializeField]
    GameObject LeaderboardRowPrefab;
    #endregion

    #region Public Functions
    public void InstantiateInterface(string leaderboardID, GrandLeaderboard.UserScope userScope)
    {
        // The list has no initializer and must exist before ClearLeaderboard indexes it.
        if (LeaderboardRows == null) LeaderboardRows = new List<GameObject>();

        ClearLeaderboard();
        AddDummyRows(1);
        PopulateLeaderBoard(new GrandLeaderboard(leaderboardID, 10, userScope, GrandLeaderboard.TimeScope.AllTime));
    }
    #endregion

    #region Private Functions
    void PopulateLeaderBoard(GrandLeaderboard grandLeaderboard)
    {
        // Stopping older fetches keeps two coroutines from clearing and filling the same
        // LeaderboardRows at once.
        StopAllFetchRoutines();
        var fetchRoutine = WaitUntilLeaderboardFetch(grandLeaderboard);
        fetchRoutines.Add(fetchRoutine);
        StartCoroutine(fetchRoutine);
    }

    IEnumerator WaitUntilLeaderboardFetch(GrandLeaderboard leaderboard)
    {
        // Reused for every avatar; its width and height are reset per texture so each sprite
        // covers the whole image.
        Rect avatarRect = new Rect(0f, 0f, 50f, 50f);

        // WaitUntil checks the flag once per frame.
        yield return new WaitUntil(() => leaderboard.loadedPlayerInfo);

        LeaderboardRow playerRow = leaderboard.GetLeaderboardPlayerRow();

        //Individual player's row
        {
            MasterController.instance.UIController.SetLeaderboardPlayerRowTexts(playerRow);
        }

        yield return new WaitUntil(() => leaderboard.loadedOthersInfo);

        {
            // Removing the placeholders first keeps LeaderboardRows[i] aligned with rows[i] in
            // both loops below.
            ClearLeaderboard();

            LeaderboardRow[] rows = leaderboard.GetLeaderboardRows();

            //Instantiate new leaderboard with temporary avatars and without loading images
            for (int i = 0; i < leaderboard.GetLeaderboardRows().Length; i++)
            {
                // Each entry gets a new row instance under InstantiationTarget. Ranks and scores
                // are formatted with thousands separators.
                LeaderboardRows.Add(Instantiate(LeaderboardRowPrefab, InstantiationTarget));
                rowComponentsTemp = LeaderboardRows[i].GetComponent<LeaderboardRowComponents>();
                rowComponentsTemp.SetTexts(
                        rows[i].rank.ToString("n0"),
                        rows[i].userName,
                        rows[i].score.ToString("n0")
                    );
            }

            //Player avatar
            {
                // Every row avatar below waits behind this one. Until the player's avatar arrives,
                // all rows keep their loading circles.
                yield return new WaitUntil(() => playerRow.userAvatar != null);
                MasterController.instance.UIController.SetLeaderboardPlayerRowAvatar(playerRow);
            }

            //Update entries with the linked avatars and disable loading circles
            for (int i = 0; i < leaderboard.GetLeaderboardRows().Length; i++)
            {
                //Fetch avatar
                {
                    // Avatars are applied in rank order, so one slow avatar holds back every row
                    // after it.
                    yield return new WaitUntil(() => rows[i].userAvatar != null);

                    avatarRect.width = (float)rows[i].userAvatar.width;
                    avatarRect.height = (float)rows[i].userAvatar.height;

                    rowComponentsTemp = LeaderboardRows[i].GetComponent<LeaderboardRowComponents>();
                    // A pivot of Vector2.zero places the sprite's origin at its bottom-left
                    // corner.
                    rowComponentsTemp.SetAvatar(Sprite.Create(rows[i].userAvatar, avatarRect, Vector2.zero));
                    rowComponentsTemp.SetLoadingCircle(false);
                }
            }
        }
    }

    public void FetchAvatar(IUserProfile userProfile, LeaderboardRow row)
    {
        var routine = FetchAvatarRoutine(userProfile, row);
        fetchRoutines.Add(routine);
        StartCoroutine(routine);
    }

    IEnumerator FetchAvatarRoutine(IUserProfile userProfile, LeaderboardRow row)
    {
        yield return new WaitUntil(() => userProfile.image != null);
        row.SetUserAvatar(userProfile.image);
    }

    /// <summary>
    /// Skips null entries, then empties the list so stopped routines aren't stopped again.
    /// </summary>
    void StopAllFetchRoutines()
    {
        foreach (IEnumerator routine in fetchRoutines)
        {
            if (routine != null)
            {
                StopCoroutine(routine);
            }
        }

        fetchRoutines.Clear();
    }

    void ClearLeaderboard()
    {
        // Destroy takes effect at the end of the frame, but the list is emptied right away.
        for (int i = 0, count = LeaderboardRows.Count; i < count; i++)
            Destroy(LeaderboardRows[i]);

        LeaderboardRows.Clear();
    }

    void AddDummyRows(int rowsQuantity)
    {
        // Always adds five placeholder rows.
        for (int i = 0; i < 5; i++)
        {
            LeaderboardRows.Add(Instantiate(LeaderboardRowPrefab, InstantiationTarget));
            // Indexing by i assumes the list was empty beforehand, as ClearLeaderboard leaves it.
            rowComponentsTemp = LeaderboardRows[i].GetComponent<LeaderboardRowComponents>();
            rowComponentsTemp.SetTexts("--", "-----------------", "-----");
        }
    }
    #endregion

    #region Local vars
    /// <summary>
    /// Null until the first InstantiateInterface call.
    /// </summary>
    List<GameObject> LeaderboardRows;
    GameObject LeaderboardRowTemp;

    GrandLeaderboard grandLeaderboard;

    private List<IEnumerator> fetchRoutines = new List<IEnumerator>();

    /// <summary>
    /// Scratch reference reused by every row setup.
    /// </summary>
    LeaderboardRowComponents rowComponentsTemp;
    #endregion
}
