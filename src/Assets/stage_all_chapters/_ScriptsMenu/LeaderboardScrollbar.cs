/*
 * Asks UIController to check the leaderboard scrollbar again each time this object is enabled or
 * disabled.
 */
using UnityEngine;

public class LeaderboardScrollbar : MonoBehaviour
{
    void OnEnable()
    {
        MasterController.instance.UIController.Leaderboard_CheckScrollBar();
    }

    void OnDisable()
    {
        MasterController.instance.UIController.Leaderboard_CheckScrollBar();
    }
}
