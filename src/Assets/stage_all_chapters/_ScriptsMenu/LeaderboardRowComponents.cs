/*
 * UI component on a leaderboard row prefab. It holds the avatar image, the rank, name and score
 * texts, and a loading indicator; the setters write them and the getters read the texts back.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardRowComponents : MonoBehaviour
{
    [SerializeField]
    private Image avatar;

    [SerializeField]
    private Text rank;

    /// <summary>
    /// This field hides the inherited Object.name, so inside this class name means the Text, not
    /// the object's name.
    /// </summary>
    [SerializeField]
    private Text name;

    [SerializeField]
    private Text score;

    [SerializeField]
    private GameObject loadingCircle;

    #region Public Functions
    public void SetAvatar(Sprite newAvatar)
    {
        avatar.sprite = newAvatar;
    }

    public void SetTexts(string newRank, string newName, string newScore)
    {
        rank.text = newRank;
        name.text = newName;
        score.text = newScore;
    }

    public void SetLoadingCircle(bool condition)
    {
        // Hidden by LeaderboardController once the row's avatar is set.
        loadingCircle.SetActive(condition);
    }

    public string GetRank() { return rank.text; }

    public string GetName() { return name.text; }

    public string GetScore() { return score.text; }
    #endregion
}
