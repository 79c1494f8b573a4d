using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Back panel of the MenuLevel desk: the mission chosen on the front panel, with its description and stars,
/// and the token slot that starts it.
/// </summary>
public class PanelBackController : MonoBehaviour
{
    #region Variables
    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text descriptionText;
    [SerializeField]
    private Text difficultyText;
    [SerializeField]
    private Image[] starsImages;
    [SerializeField]
    private Sprite starFull;
    [SerializeField]
    private Sprite starEmpty;

    //Starting a mission from this panel spends a token
    [SerializeField]
    private bool useTokenSlot = true;

    private List<MissionStats> missions = new List<MissionStats>();
    #endregion

    #region Public functions
    public bool IsUsingTokenSlot()
    {
        return useTokenSlot;
    }

    public void EnableMyGameobject()
    {
        gameObject.SetActive(true);
    }

    public void DisableMyGameobject()
    {
        gameObject.SetActive(false);
    }

    //Missions of the selected act photo, in the order of the front panel buttons
    public void LoadMissions(List<MissionStats> newMissions)
    {
        missions = new List<MissionStats>(newMissions);
    }

    public void ShowMission(int missionIndex)
    {
        if (missionIndex < 0 || missionIndex >= missions.Count)
        {
            Debug.LogError("[PanelBackController.ShowMission]: Invalid mission index " + missionIndex);
            return;
        }

        MissionStats mission = missions[missionIndex];

        TextController.instance.WriteText(titleText, mission.title, TextController.ChangeCase.Upper);
        TextController.instance.WriteText(descriptionText, mission.description);
        TextController.instance.TranslateAndWriteText(difficultyText, PanelFrontController.GetDifficultyTag(mission.difficultyIndex), TextController.ChangeCase.Upper);

        for (int i = 0; i < starsImages.Length; i++)
        {
            starsImages[i].sprite = (i < mission.starsQuantity) ? starFull : starEmpty;
        }
    }
    #endregion
}
