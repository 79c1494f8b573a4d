/*
 * Data for one leaderboard entry. The constructor sets every value and the properties only read
 * them back. The avatar is the one value that can change later.
 */
using UnityEngine;

public class LeaderboardRow
{
    private bool _userIsFriend;
    private int _rank;
    private int _score;

    private string _userID;
    private string _userName;
    private Texture2D _userAvatar;
    public LeaderboardRow(string newUserID, string newUserName, bool newUserIsFriend, Texture2D newUserAvatar, int newRank, int newScore)
    {
        _userID = newUserID;
        _userName = newUserName;
        _userIsFriend = newUserIsFriend;
        _userAvatar = newUserAvatar;
        _rank = newRank;
        _score = newScore;
    }

    public bool userIsFriend { get { return _userIsFriend; } }
    public int rank { get { return _rank; } }
    public int score { get { return _score; } }
    public string userID { get { return _userID; } }
    public string userName { get { return _userName; } }
    public Texture2D userAvatar { get { return _userAvatar; } }

    /// <summary>
    /// Replaces the avatar; the controller's avatar waits end once this stores a non-null texture.
    /// </summary>
    public void SetUserAvatar(Texture2D newAvatar)
    {
        _userAvatar = newAvatar;
    }

    Texture2D textureCache;
}
