/*
 * One clickable act marker on the level map, identified by numIdentifier. CustomStart loads the
 * act's missions, sorts them, fills their localized texts and saved stars, and draws the progress
 * bar. SetPhotoRevealed then decides whether the marker can be clicked. Action2 switches between
 * focusing the camera on the act with its mission panel and returning to the map. The marker
 * registers itself with MenuLevelBtHome so the home button can undo the focus. CustomStart has to
 * run before the other calls, since they all read myMissions and starsToUnlockAct.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class LevelsPointer : MonoBehaviour
{
    #region Variables
    [SerializeField]
    private int numIdentifier;

    [SerializeField]
	private Image myProgressBar;
    [SerializeField]
    private Image myStarProgressBar;
	[SerializeField]
	private GameObject NotificationObject;
	[SerializeField]
	private Text notificationText;
    [SerializeField]
    private MeshFilter photoMeshFilter;
    [SerializeField]
    private MeshRenderer photoMeshRenderer;
    [SerializeField]
    private Mesh meshPhotoRevealed;
    [SerializeField]
    private Mesh meshPhotoNotRevealed;
    [SerializeField]
    private GameObject PhotoInfo;
    [SerializeField]
    private GameObject LinePhotos;

	[SerializeField]
	private Transform starSlotTransform;

    [SerializeField]
    private Sprite barCompleteSprite;
    [SerializeField]
    private GameObject PhotoCompleteObject;

    [SerializeField]
    private Button myButton;

    [SerializeField]
    private Transform PerlinNoiseCameraTransform;
    [SerializeField]
    private Transform StageSelectPositionTransform;
    [SerializeField]
    private Transform WeaponSelectPositionTransform;

    [SerializeField]
    private GameObject PanelChap2;

    /// <summary>
    /// The most stars one mission can add to the progress bar.
    /// </summary>
    float barStarsPerMission = 3;
    #endregion Variables

    #region Variables
    private bool panelsShown = false;
    
    private bool playerStageProgressMeetsRequirement;
    private bool playerLevelMeetsRequirement;

    private bool pointerIsOn = false;
    private bool pointerActive = false;
    private bool missionConditionsMet;

    /// <summary>
    /// Shared loop counters. UpdateTexts, UpdateProgressBar and ConfigureFrontPanelWithMyLevelData
    /// use this i, while other loops declare their own.
    /// </summary>
    int i, j;

    private int myCurrentSideStage;

    private int notificationQuantity;

    private int verifyNotificationQuantity;

    private int starsToUnlockAct;

    private int currentMissionStage;

    private float barProgress;
    private float barStarsTotal;

    Color textMeshProNeutralColor = Color.gray;
    Color textMeshProMainColor;

    private string checkPlayerPrefsTemp;
    string titleNameTemp, descriptionNameTemp;
    string titleTemp, descriptionTemp;
    string checkPlayedMissionTemp;

    List<MissionStats> myMissions = new List<MissionStats>();

    BoxCollider myBoxCollider;

    PanelFrontController.ButtonType buttonTypeTemp;

    Vector3 cameraFinalPosition;
    #endregion

    #region Public functions
    public bool GetPointerActive { get { return pointerActive; } }
    #endregion
    #region Local functions
    void Awake()
    {
        myBoxCollider = GetComponent<BoxCollider>();
        cameraFinalPosition = gameObject.transform.position;
        // The camera target is the marker's position moved 0.7 units along x.
        cameraFinalPosition.x = gameObject.transform.position.x + 0.7f;
        if (PhotoCompleteObject!=null) PhotoCompleteObject.SetActive(false);
    }

    /// <summary>
    /// Times played for mission 1 at difficulty 1 of this act. It reads myMissions[0], so it needs
    /// OrganizeMissions to have run.
    /// </summary>
    int GetCheckPlayedMission()
    {
        return PlayerLevelController.instance.GetMissionsSave(myMissions[0].actIndex, 1,1).timesPlayed;
    }

    public void CustomStart()
    {
        panelsShown = false;
        pointerIsOn = false;
        // Reset so the first Action2 after setup takes the focusing branch.
        starsToUnlockAct = PlayerLevelController.instance.GetActStats(numIdentifier).starsToUnlock;
        OrganizeMissions();
    }

    void OrganizeMissions()
    {
        for (int i = 0; i < PlayerLevelController.instance.GetActStats(numIdentifier).missions.Count; i++)
        {
            myMissions.Add(new MissionStats());
            // Writing by index i only lines up with this loop when myMissions starts empty.
            myMissions[i] = PlayerLevelController.instance.GetActStats(numIdentifier).missions[i];
        }

        // After sorting by index, myMissions[0] is the lowest-index mission. Its chapter and act
        // indexes are used throughout this class.
        myMissions.Sort((x, y) => x.index.CompareTo(y.index));

        UpdateTexts();
        UpdateStarsFromPlayerPrefs();
        UpdateProgressBar();
    }

    void UpdateTexts()
    {
        // Localization keys, for example chapter 1, act 2, mission 3 gives titleNameC1_A2_M3_D1
        // and messageDescriptionC1_A2_M3_D1.
        titleNameTemp = "titleNameC" + myMissions[0].chapterIndex + "_A" + numIdentifier;
        titleNameTemp += "_M";

        descriptionNameTemp = "messageDescriptionC" + myMissions[0].chapterIndex + "_A" + numIdentifier;
        descriptionNameTemp += "_M";

        for (i = 0; i < myMissions.Count; i++)
        {
            titleTemp = titleNameTemp + myMissions[i].missionIndex + "_D1";
            descriptionTemp = descriptionNameTemp + myMissions[i].missionIndex + "_D1";
            myMissions[i].title = LanguagesController.GetValue(titleTemp);
            myMissions[i].description = LanguagesController.GetValue(descriptionTemp);
        }
    }

    /// <summary>
    /// Fill is stars earned over three per mission; for example, three missions with 3, 2 and 0
    /// stars give 5/9, about 0.56. barProgress and barStarsTotal are fields that are never reset,
    /// so each call adds to the earlier totals.
    /// </summary>
    void UpdateProgressBar()
    {
        myProgressBar.fillAmount = 0;

        for (i = 0; i < myMissions.Count; i++)
        {
            barProgress += myMissions[i].starsQuantity;
            barStarsTotal += barStarsPerMission;
        }

        myProgressBar.fillAmount = barProgress / barStarsTotal;

        // The gold style and the complete marker appear only when every star has been earned.
        if (myProgressBar.fillAmount == 1f)
        {
            myProgressBar.color = Color.yellow;
            myProgressBar.sprite = barCompleteSprite;
            myStarProgressBar.color = Color.yellow;
            PhotoCompleteObject.SetActive(true);
        }
    }

    public void SetPhotoNotRevealed()
    {
        // The not-revealed mesh and the photo line are optional here; PhotoInfo is required.
        if (meshPhotoNotRevealed)	photoMeshFilter.mesh = meshPhotoNotRevealed;
        if (LinePhotos)				LinePhotos.SetActive(false);
        PhotoInfo.SetActive(false);
    }
    public void SetPhotoRevealed()
    {
        photoMeshFilter.mesh = meshPhotoRevealed;
        if (LinePhotos) LinePhotos.SetActive(true);

        // The cheat branch opens the marker whatever the player's star total.
        if (DevDebugger.instance.CanCheat() && (PlayerLevelController.artificialIntelligence == 0))
        {
            PhotoInfo.SetActive(true);
            pointerActive = true;
        }
        else if (starsToUnlockAct > InventoryController.instance.GetPlayerTotalStars() && GetCheckPlayedMission() == 0)
        {
            // Locked only when the player has too few stars and has never played the act's first
            // mission. For example, an act needing 10 stars with the player holding 6 and no plays
            // shows the required count at starSlotTransform. Once mission 1 has been played, the
            // marker stays open even with fewer stars.
            MasterController.instance.MenuLevelPlay.ShowStarsRequiredObject(starSlotTransform, starsToUnlockAct);
            pointerActive = false;
        }
        else
        {
            PhotoInfo.SetActive(true);
            pointerActive = true;
        }
    }

    void ShowPanels()
    {
        // Shows the front panel only once until CustomStart clears panelsShown.
        if (!panelsShown)
        {
            panelsShown = true;
            MasterController.instance.StagePointersProgress.ShowPanelFront();
        }
    }

    public void Action()
    {
        Action2();
    }

    public void OnMouseUpAsButton()
    {

    }

    void UpdateStarsFromPlayerPrefs()
    {
        for (int i = 0; i < myMissions.Count; i++)
        {
            // Stars come from the save entry for this act, this mission index and this mission's
            // difficulty.
            myMissions[i].starsQuantity
                        = PlayerLevelController.instance.GetMissionsSave(numIdentifier, myMissions[i].missionIndex, myMissions[i].difficultyIndex).stars;
        }
    }

    void ConfigureFrontPanelWithMyLevelData()
    {
        MasterController.instance.MenuLevelPlay.PanelFrontController.EnableMyGameobject();
        MasterController.instance.MenuLevelPlay.PanelFrontController.SetActiveLevelsPointer(this);

        MasterController.instance.MenuLevelPlay.PanelBackController.EnableMyGameobject();
        MasterController.instance.MenuLevelPlay.PanelBackController.LoadMissions(myMissions);
        // The back panel is enabled only for the LoadMissions call and disabled again straight
        // after.
        MasterController.instance.MenuLevelPlay.PanelBackController.DisableMyGameobject();

        playerStageProgressMeetsRequirement = false;
        playerLevelMeetsRequirement = false;

        // The stage requirement holds when this act's number is no higher than the player's
        // current stage.
        if (numIdentifier <= MasterController.instance.StagePointersProgress.GetPlayerCurrentStage())
        {
            playerStageProgressMeetsRequirement = true;
        }

        playerLevelMeetsRequirement = false;

        if (starsToUnlockAct <= InventoryController.instance.GetPlayerTotalStars())
        {
            playerLevelMeetsRequirement = true;
        }

        // Having played the act's first mission at least once satisfies both requirements.
        if (GetCheckPlayedMission() >= 1)// act1 ,mission 1,dif 1
        {
            playerStageProgressMeetsRequirement = true;
            playerLevelMeetsRequirement = true;
        }

        if (MasterController.instance.StagePointersProgress.GetDevDebuggerActivated())
        {
            // Debug mode treats every mission as reached; otherwise the saved mission stage for
            // this chapter and act is used.
            currentMissionStage = myMissions.Count - 1;
        }
        else
        {
            currentMissionStage = PlayerLevelController.instance.GetCurrentMissionStage(myMissions[0].chapterIndex, numIdentifier);
        }

        //udpate buttons
        for (i = 0; i < myMissions.Count; i++)
        {
            missionConditionsMet = false;

            if (DevDebugger.instance.CanCheat() && (PlayerLevelController.artificialIntelligence == 0))
            {
                missionConditionsMet = true;
            }
            else if (playerStageProgressMeetsRequirement
                && playerLevelMeetsRequirement
                && i <= currentMissionStage)
            {
                // Mission i unlocks only when both requirements hold and i is within the reached
                // stage. For example, a stage of 1 unlocks buttons 0 and 1 and locks button 2.
                missionConditionsMet = true;
            }

            MasterController.instance.MenuLevelPlay.PanelFrontController.SetMissionButton(myMissions[i].title, i, missionConditionsMet, myMissions[i].starsQuantity,
                                                                                          myMissions[i].difficultyIndex,
                                                                                          PlayerLevelController.instance.GetSceneName(myMissions[i].chapterIndex,
                                                                                                                                      myMissions[i].actIndex,
                                                                                                                                      myMissions[i].missionIndex,
                                                                                                                                      myMissions[i].difficultyIndex));
        }
        // Tells the panel how many mission buttons this act uses.
        MasterController.instance.MenuLevelPlay.PanelFrontController.ActiveMissionButtons(PlayerLevelController.instance.GetActMissionCount(numIdentifier));

    }

    public void Action2()
    {
        // Clicks are ignored until SetPhotoRevealed or ActionChap2 makes the marker active.
        if (pointerActive)
        {
            if (pointerIsOn)
            {
                // Second click: the camera returns to the map view, the world animator resumes and
                // the 2D token slot is hidden.
                MasterController.instance.StagePointersProgress.SetCameraToInitial();
                MasterController.instance.MenuLevelPlay.SetWorldBaseAnimator(true);
                MasterController.instance.StagePointersProgress.SetActiveTokenSlot2D(false);
                pointerIsOn = false;

                if (PanelChap2 != null)
                {
                    PanelChap2.SetActive(false);
                    // When a chapter 2 panel is assigned, closing the focus also steps the menu
                    // back one chapter.
                    MasterController.instance.MenuLevelPlay.PreviousChapter();
                }
            }
            else
            {
                // First click: the camera moves to this marker, the act index is set, and this
                // marker registers with the home button so its back press calls Action2.
                MasterController.instance.StagePointersProgress.SetCameraToFinal(cameraFinalPosition, myBoxCollider);
                MasterController.instance.MenuLevelPlay.SetWorldBaseAnimator(false);
                MasterController.instance.MenuLevelPlay.SetActIndex(numIdentifier);
                MasterController.instance.MenuLevelBtHome.SetActivePointer(this.GetComponent<LevelsPointer>());
                ConfigureFrontPanelWithMyLevelData();
                pointerIsOn = true;
            }

            // Runs after either branch so the level-back state matches the new focus.
            MasterController.instance.StagePointersProgress.CheckLevelBack();
        }
    }

    public void ActionSureShot()
    {
        // With worldPositionStays false, the camera keeps its local position and so jumps to the
        // same offset under the weapon-select anchor.
        PerlinNoiseCameraTransform.SetParent(WeaponSelectPositionTransform, false);

        // Identifiers 1 to 3 pass; any other value logs an error.
        switch (numIdentifier)
        {
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
            default:
                Debug.LogError("Invalid \"numIdentifier\"");
                break;
        }
    }

    public void ActionChap2()
    {
        // Mirrors the focusing branch of Action2, but shows the chapter 2 panel instead of
        // configuring mission buttons.
        PanelChap2.SetActive(true);

        MasterController.instance.StagePointersProgress.SetCameraToFinal(cameraFinalPosition, myBoxCollider);
        MasterController.instance.MenuLevelPlay.SetWorldBaseAnimator(false);
        MasterController.instance.MenuLevelBtHome.SetActivePointer(this.GetComponent<LevelsPointer>());

        // With pointerIsOn set, the next Action2 takes the closing branch, which hides PanelChap2
        // and calls PreviousChapter.
        pointerIsOn = true;

        MasterController.instance.StagePointersProgress.CheckLevelBack();
        // Forced on so that closing Action2 call is accepted.
        pointerActive = true;
    }


    #region Mouse events
    public void BorderSelected_Activate()
    {
        // UpdateProgressBar also turns this object on for a full bar, and deactivating here hides
        // that mark as well.
        PhotoCompleteObject.SetActive(true);
    }
    public void BorderSelected_Deactivate()
    {
        PhotoCompleteObject.SetActive(false);
    }
    #endregion
    #endregion
}
