using UnityEngine;
using UnityEngine.UI;

//The in-mission star bar: the score fills it up to the mission's 3-star score, with a mark at each star's score;
//a star lights up while the score reaches it.
public class StarBarController : MonoBehaviour
{
    private const int starsQuantity = 3;

    [SerializeField]
    private Image barFill;
    //The three stars, shown while achieved
    [SerializeField]
    private GameObject[] starsOn;
    //The three marks along the bar
    [SerializeField]
    private RectTransform[] starMarkers;

    private int[] starScores = new int[starsQuantity];
    private bool[] starsAchieved = new bool[starsQuantity];
    private float barMaxScore;
    private int i;

    //Reads the mission's star scores and empties the bar
    public void StartBar()
    {
        starScores[0] = PlayerLevelController.instance.GetCurrentMissionScore1Star();
        starScores[1] = PlayerLevelController.instance.GetCurrentMissionScore2Stars();
        starScores[2] = PlayerLevelController.instance.GetCurrentMissionScore3Stars();
        barMaxScore = Mathf.Max(starScores[0], starScores[1], starScores[2]);

        for (i = 0; i < starsQuantity; i++)
        {
            if (i < starMarkers.Length && starMarkers[i] != null)
            {
                PlaceMarker(starMarkers[i], GetBarRatio(starScores[i]));
            }
        }

        Refresh(MasterController.instance.GameController.GetScore(), false);
    }

    //Called whenever the score changes
    public void UpdateStatus()
    {
        Refresh(MasterController.instance.GameController.GetScore(), true);
    }

    private void Refresh(int score, bool playSounds)
    {
        if (barFill != null)
        {
            barFill.fillAmount = GetBarRatio(score);
        }

        for (i = 0; i < starsQuantity; i++)
        {
            bool achieved = score >= starScores[i];

            if (achieved != starsAchieved[i] || !playSounds)
            {
                if (playSounds)
                {
                    if (achieved)
                    {
                        SoundController.instance.PlayStarScoreBarAchieved();
                    }
                    else
                    {
                        SoundController.instance.PlayStarScoreBarLost();
                    }
                }

                starsAchieved[i] = achieved;
                if (i < starsOn.Length && starsOn[i] != null)
                {
                    starsOn[i].SetActive(achieved);
                }
            }
        }
    }

    private float GetBarRatio(int score)
    {
        if (barMaxScore <= 0f)
        {
            return 1f;
        }
        return Mathf.Clamp01(score / barMaxScore);
    }

    private void PlaceMarker(RectTransform marker, float ratio)
    {
        Vector2 anchor = marker.anchorMin;
        anchor.x = ratio;
        marker.anchorMin = anchor;

        anchor = marker.anchorMax;
        anchor.x = ratio;
        marker.anchorMax = anchor;

        marker.anchoredPosition = new Vector2(0f, marker.anchoredPosition.y);
    }
}
