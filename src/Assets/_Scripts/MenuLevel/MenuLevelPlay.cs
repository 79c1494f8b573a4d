/*
 * Controls the level-select menu: it starts the level pointers and chapter view, records the
 * chosen act, mission and difficulty, and launches a mission through the scene loader. Launching
 * goes through ButtonStartAction's coroutine, which spends a token when the back panel reports a
 * token slot in use, plays the token animation and waits before loading. With no token left it
 * opens the tokens pop-up, whose ad and purchase callbacks call ButtonStartAction again. The token
 * bar runs one of two countdown coroutines, refill time or endless-token time, and the endless one
 * hands back to the refill one when its period ends.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class MenuLevelPlay : MonoBehaviour
{
	[SerializeField] private GameObject StarsRequiredPrefab;
	[SerializeField] private GameObject CameraPopUps;

	[SerializeField] private Text totalStarsText;
	[SerializeField] private Text timeNumber;
	[SerializeField] private Text worldBaseText;
	[SerializeField] private Image tokensFill;
	[SerializeField] private Image tokensFillBg;
	[SerializeField] private Image tokensBase;

	[SerializeField] private Sprite tokensFillSprite;
	[SerializeField] private Sprite endlessTokensSprite;

	[SerializeField] private Color endlessTokensColor;
	[SerializeField] private Color tokensNormal;
	[SerializeField] private Color tokensBaseNormal;
	[SerializeField] private Color tokensBaseEndless;

	[SerializeField] private Animator tokenAnimator;
	[SerializeField] private Animator worldBaseAnimator;

	[SerializeField] private Button[] switchChaptersButtons;

	[SerializeField] private GameObject[] Boards;

	[SerializeField] private List<LevelsPointer> levelsPointers = new List<LevelsPointer>();

	[SerializeField] private MenuLevelEndlessTokensPopUp endlessTokensPopUp;
	[SerializeField] private MenuLevelRatePopUp ratePopUp;

	[SerializeField] private PanelBackController panelBackController;
	[SerializeField] private PanelFrontController panelFrontController;

	[Header("Next Mission Panel")] 
	[SerializeField] private GameObject NextMissionPanel;
	[SerializeField] private Text nextMissionText;

	private int i;
	private int chapterIndex;
	private int actIndex;
	private int missionIndex;
	private int difficultIndex;
	
	/// <summary>
	/// Set once a launch has begun; DelayWaitTokenAnimation does nothing while it is true, so a
	/// second press cannot spend another token or load twice. Only Awake sets it back to false.
	/// </summary>
	private bool starting;
	private bool useToken;

	/// <summary>
	/// Scene name handed to the loader; refreshed from PlayerLevelController each time an index
	/// setter runs.
	/// </summary>
	private string nextScene;

	private string seconds;
	private string minutes;
	private string hours;

	/// <summary>
	/// Written by both countdown coroutines.
	/// </summary>
	private float timeLeftInSeconds;

    private GameObject StarsRequiredTemp;

	private GameObject TokensPopUpObj;
	private GameObject TokensPopUpObjTemp;

	private TextMesh starsRequiredTextMesh;

	private Outline tokensFillOutline;
	
	private MenuLevelTokensPopUp tokensPopUp;

	public PanelBackController PanelBackController
	{
		get
		{
			return panelBackController;
		}
	}

	public PanelFrontController PanelFrontController
	{
		get
		{
			return panelFrontController;
		}
	}

	private void Awake()
	{
		// Act and mission start at 1 while chapter and difficulty keep 0, so
		// GetNextSceneWithoutDifficult gives "C1_A1_M1_D" before any selection.
		actIndex = 1;
		missionIndex = 1;
		starting = false;
		
		SetCameraPopUpsActive(false);
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// ResetOpenedPopUp returns false, so Escape closes the tokens pop-up when it is
			// showing and otherwise runs the home button action.
			if (ResetOpenedPopUp())
			{

			}
			else
			{
				if (tokensPopUp != null && tokensPopUp.GetPopUpActive())
				{
					if (tokensPopUp != null)
					{
						tokensPopUp.AnimationClosePopUp();
					}
				}
				else
				{
					MasterController.instance.MenuLevelBtHome.Action();
				}
			}
		}
	}

	public void CheckRatePopUp()
	{
		ratePopUp.CheckRating();
	}

    /// <summary>
    /// Every level pointer is started before the front panel is populated; then the first chapter
    /// view is shown and the endless-token button is offered only when no endless period is active.
    /// </summary>
    public void CustomStart()
	{
		for (i = 0; i < levelsPointers.Count; i++)
		{
			levelsPointers[i].CustomStart();
		}
        MasterController.instance.MenuLevelPlay.PanelFrontController.Populate();

		ChangeChapterPanel(0);
		
		endlessTokensPopUp.ActivateButton((InventoryController.instance.GetEndlessTokens() == false));
	}

	public void SetActIndex(int newIndex)
	{
		actIndex = newIndex;
		SetNextScene();
	}

	public void SetMissionIndex(int newIndex)
	{
		missionIndex = newIndex;
		SetNextScene();
	}

	public void SetDifficultyIndex(int newIndex)
	{
		difficultIndex = newIndex;
		SetNextScene();
	}

	/// <summary>
	/// The index setters store their value, but the scene name comes only from
	/// PlayerLevelController's current scene; without that controller nextScene keeps its previous
	/// value.
	/// </summary>
	public void SetNextScene()
	{
		if (PlayerLevelController.instance)
		{
			nextScene = PlayerLevelController.instance.GetCurrentScene();
		}
	}

	public int GetActIndex()
	{
		return actIndex;
	}

	public string GetNextScene()
	{
		return nextScene;
	}

	/// <summary>
	/// Chapter is fixed at 1 and the string ends before any difficulty value, e.g. act 2 and
	/// mission 3 give "C1_A2_M3_D".
	/// </summary>
	public string GetNextSceneWithoutDifficult()
	{
		return "C1_A" + actIndex + "_M"+missionIndex +"_D";
	}

	public void SetUseToken(bool condition)
	{
		useToken = condition;
	}

	/// <summary>
	/// Both success callbacks hide the pop-up camera, start the tokens pop-up exit animation and
	/// rerun the start from the top, so the token check is made again.
	/// </summary>
	public void SuccessfullyAdShown()
	{
		SetCameraPopUpsActive(false);
		if (tokensPopUp != null)
		{
			tokensPopUp.AnimationClosePopUp();
		}

		ButtonStartAction();
	}
	
	public void SuccessfullyBoughtTokens()
	{
		SetCameraPopUpsActive(false);
		if (tokensPopUp != null)
		{
			tokensPopUp.AnimationClosePopUp();
		}

		ButtonStartAction();
	}

	public void ButtonStartAction()
	{
		StartCoroutine(DelayWaitTokenAnimation());
	}
	
	/// <summary>
	/// Three paths: with the token slot in use and a token spent, it blocks the interface, animates
	/// and loads after 2.5 seconds; with no token it finds or creates the tokens pop-up and opens
	/// it; with the slot unused it loads at once without spending.
	/// </summary>
	IEnumerator DelayWaitTokenAnimation()
	{
		if (starting == false)
		{
			if (MasterController.instance.MenuLevelPlay.PanelBackController.IsUsingTokenSlot())
			{
				if (InventoryController.instance.SpendToken())
				{
					UpdateTokenQuantityBar();
					
					// starting is set before the wait, so presses during the 2.5 seconds cannot
					// start a second launch.
					starting = true;
					MasterController.instance.InterfaceBlocker.Activate();

					tokenAnimator.SetTrigger(AnimatorStrings.hash_t_ANIMATE);

					yield return new WaitForSeconds(2.5f);

					// The scene is resolved after the wait, from the indices held at that moment.
					PlayerLevelController.instance.SetCurrentScene(chapterIndex, actIndex, missionIndex, difficultIndex);

					if (PlayerLevelController.instance)
					{
						nextScene = PlayerLevelController.instance.GetCurrentScene();
					}

					FXLoadingAnimationController.instance.LoadNextScene(nextScene);
				}
				else
				{
					// Lookup order: cached reference, then any instance already in the scene, then
					// a new copy of the TokensPopUpPanel resource.
					if (tokensPopUp == null)
					{
						tokensPopUp = FindObjectOfType<MenuLevelTokensPopUp>();
					}

					if (tokensPopUp == null)
					{
						TokensPopUpObj = (GameObject) Resources.Load("TokensPopUpPanel");
						TokensPopUpObjTemp = Instantiate(TokensPopUpObj);
						tokensPopUp = TokensPopUpObjTemp.GetComponent<MenuLevelTokensPopUp>();
					}

					if(tokensPopUp != null)
					{
						tokensPopUp.OpenPopUp();
					}
				}
			}
			else
			{
				starting = true;
				FXLoadingAnimationController.instance.LoadNextScene(nextScene);
			}
		}
	}

	public void UpdatePlayerTotalStarsText()
	{
		if (totalStarsText != null)
		{
			TextController.instance.WriteText(totalStarsText, InventoryController.instance.GetPlayerTotalStars().ToString());
		}
	}
	
	public void UpdateTokenQuantityBar()
	{
		if (tokensFill != null)
		{
			// Fraction of a full bar, e.g. 3 of 5 tokens gives 0.6; the float casts keep integer
			// division from rounding it to 0.
			tokensFill.fillAmount = (float)InventoryController.instance.GetTokensQuantity() / (float)InventoryController.instance.GetMaxTokens();
		}
	}
	
	public void NextChapter()
	{
		// Only chapter indices 0 and 1 are handled; presses past either end are ignored.
		if (chapterIndex < 1)
		{
			chapterIndex++;
			ChangeChapterPanel();
		}
	}

	public void PreviousChapter()
	{
		if (chapterIndex > 0)
		{
			chapterIndex--;

			ChangeChapterPanel();
		}
	}

	void ChangeChapterPanel()
	{
		ChangeChapterPanel(chapterIndex);
	}

	void ChangeChapterPanel(int customIndex)
	{
		TextController.instance.TranslateAndWriteText(worldBaseText, "titleChapter", TextController.ChangeCase.Upper);
		switch (customIndex)
		{
			// Any index other than 1, including 0, shows chapter 1 with the initial camera; index
			// 1 moves the camera to the second board, so Boards needs at least two entries.
			default:
				TextController.instance.WriteText(worldBaseText, worldBaseText.text + " 1");
				MasterController.instance.StagePointersProgress.SetCameraToInitial();
				break;

			case 1:
				TextController.instance.WriteText(worldBaseText, worldBaseText.text + " 2");
				MasterController.instance.StagePointersProgress.SetCameraToBoardChap2(Boards[1].transform.position);
				break;
		}
	}

	public void SetWorldBaseAnimator(bool newState)
	{
		// true resets the world-base animator and enables the chapter buttons; false plays its
		// animation and disables them.
		if (newState)
		{
			worldBaseAnimator.SetTrigger(AnimatorStrings.hash_t_RESET);
		}
		else
		{
			worldBaseAnimator.SetTrigger(AnimatorStrings.hash_t_ANIMATE);
		}

		foreach (Button button in switchChaptersButtons)
		{
			button.interactable = newState;
		}
	}

	public void CallUpdateTokenFilledRoutine()
	{
		// Restores the normal bar look that CallUpdateEndlessTokensRoutine replaced, disabling the
		// outline it added when one is referenced.
		tokensFill.sprite = tokensFillSprite;
		tokensFill.color = tokensNormal;
		timeNumber.color = Color.black;
		tokensFillBg.enabled = true;
		if (tokensFillOutline)
		{
			tokensFillOutline.enabled = false;
		}
		tokensBase.color = tokensBaseNormal;

		StartCoroutine(UpdateTokenFilledRoutine());
	}

	IEnumerator UpdateTokenFilledRoutine()
	{
		timeNumber.fontSize = 25;
		timeLeftInSeconds = Mathf.Abs(InventoryController.instance.GetTimeForNextToken());

		// Example: 125 seconds gives "02:05"; the absolute value keeps a negative time from
		// showing a minus sign.
		minutes = Mathf.Floor(((int) timeLeftInSeconds / 60)).ToString("00");
		seconds = ((int) timeLeftInSeconds % 60).ToString("00");
		
		timeNumber.text = minutes + ":" + seconds;
		
		// Runs until the token count reaches the maximum, waiting two half-seconds per pass, so
		// the display changes about once a second.
		while (InventoryController.instance.GetTokensQuantity() < InventoryController.maxTokens)
		{
			yield return CoroutineUtil.WaitForRealSeconds(0.5f);

			timeLeftInSeconds = Mathf.Abs(InventoryController.instance.GetTimeForNextToken());

			minutes = Mathf.Floor(((int)timeLeftInSeconds / 60)).ToString("00");
			seconds = ((int)timeLeftInSeconds % 60).ToString("00");

			timeNumber.text = minutes + ":" + seconds;

			yield return CoroutineUtil.WaitForRealSeconds(0.5f);

			timeNumber.text = minutes + ":" + seconds;
		}

		// Once the bar is full the timer shows zero.
		timeNumber.text = "00:00";
		
		yield return null;
	}
	
	public void StartEndlessTokens(int newHours)
	{
		InventoryController.instance.StartEndlessTokens(newHours);
	}
	
	public void CallUpdateEndlessTokensRoutine()
	{
		tokensFill.sprite = endlessTokensSprite;
		tokensFillBg.enabled = false;
		tokensFill.color = endlessTokensColor;
		timeNumber.color = endlessTokensColor;

		// The added Outline is kept in tokensFillOutline so CallUpdateTokenFilledRoutine can
		// disable it later.
		tokensFillOutline = tokensFill.gameObject.AddComponent<Outline>();
		tokensFillOutline.effectColor = Color.white;
		tokensFillOutline.useGraphicAlpha = false;
		
		tokensBase.color = tokensBaseEndless;
		
		// The endless-token offer is hidden for the period and shown again when the countdown
		// ends.
		endlessTokensPopUp.ActivateButton(false);
		StartCoroutine(UpdateEndlessTokensRoutine());
	}

	IEnumerator UpdateEndlessTokensRoutine()
	{
		timeNumber.fontSize = 22;
		timeLeftInSeconds = Mathf.Abs(InventoryController.instance.GetEndlessTokensTimeLeft());

		// Example: 3725 seconds gives hours "01", minutes (3725 - 3600) / 60 = "02" and seconds
		// "05", shown as "01:02:05"; under an hour the hours field is "00".
		if (timeLeftInSeconds >= 3600)
		{
			hours = Mathf.Floor(((int) timeLeftInSeconds / 3600)).ToString("00");
			minutes = Mathf.Floor(((int)(timeLeftInSeconds - (3600 * (int)(timeLeftInSeconds / 3600))) / 60)).ToString("00");
		}
		else
		{
			hours = "00";
			minutes = Mathf.Floor(((int) timeLeftInSeconds / 60)).ToString("00");
		}

		seconds = ((int) timeLeftInSeconds % 60).ToString("00");
		
		timeNumber.text = hours + ":" + minutes + ":";
		timeNumber.text += seconds;
		
		// Loops while the endless period is active; afterwards it restores the offer button and
		// starts the refill countdown itself, so the two displays hand over without another
		// caller.
		while (InventoryController.instance.GetEndlessTokens())
		{
			yield return CoroutineUtil.WaitForRealSeconds(0.5f);

			timeLeftInSeconds = Mathf.Abs(InventoryController.instance.GetEndlessTokensTimeLeft());

			if (timeLeftInSeconds >= 3600)
			{
				hours = Mathf.Floor(((int) timeLeftInSeconds / 3600)).ToString("00");
				minutes = Mathf.Floor(((int)(timeLeftInSeconds - (3600 * (int)(timeLeftInSeconds / 3600))) / 60)).ToString("00");
			}
			else
			{
				hours = "00";
				minutes = Mathf.Floor(((int) timeLeftInSeconds / 60)).ToString("00");
			}

			seconds = ((int) timeLeftInSeconds % 60).ToString("00");
			
			timeNumber.text = hours + ":" + minutes + ":";
			timeNumber.text += seconds;

			yield return CoroutineUtil.WaitForRealSeconds(0.5f);

			timeNumber.text = hours + ":" + minutes + ":";
			timeNumber.text += seconds;
		}

		timeNumber.text = "00:00:00";

		endlessTokensPopUp.ActivateButton(true);
		CallUpdateTokenFilledRoutine();
		
		yield return null;
	}
	
	/// <summary>
	/// Places a new marker under newFather at its local origin with no rotation and unit scale,
	/// then writes the required star count into its TextMesh; only the latest marker is referenced.
	/// </summary>
	public void ShowStarsRequiredObject(Transform newFather, int newRequiredStars)
	{
		StarsRequiredTemp = Instantiate(StarsRequiredPrefab);
		StarsRequiredTemp.transform.parent = newFather;
		StarsRequiredTemp.transform.localPosition = Vector3.zero;
		StarsRequiredTemp.transform.localRotation = Quaternion.identity;
		StarsRequiredTemp.transform.localScale = Vector3.one;

		starsRequiredTextMesh = StarsRequiredTemp.GetComponentInChildren<TextMesh>();
		TextController.instance.WriteText(starsRequiredTextMesh,newRequiredStars.ToString());
	}

	/// <summary>
	/// Returns false in every case, so Update's Escape handling always goes on to the next check.
	/// </summary>
	public bool ResetOpenedPopUp()
	{
		return false;
	}

	public void OpenEndlessTokensPopUp()
	{
		SetCameraPopUpsActive(true);
		endlessTokensPopUp.OpenPopUp();
	}

	public void OpenTokensPopUp()
	{
		SetCameraPopUpsActive(true);
		// Falls back to MasterController's tokens pop-up only when no reference was cached
		// earlier, for example by DelayWaitTokenAnimation.
		if (tokensPopUp == null) tokensPopUp = MasterController.instance.MenuLevelTokensPopUp;
		tokensPopUp.OpenPopUp();
	}

	public void SetCameraPopUpsActive(bool newState)
	{
		CameraPopUps.SetActive(newState);
	}

	public bool GetCameraPopUpsActive()
	{
		return CameraPopUps.activeSelf;
	}

	public string GetTimeNumberText()
	{
		return timeNumber.text;
	}
	
	public void TurnOnNextMissionPanel(string newNextScene)
	{
		NextMissionPanel.SetActive(true);
		TextController.instance.WriteText(nextMissionText, newNextScene);

		// The panel and its text appear at once and the animation starts one second later; Invoke
		// finds the method by name, so renaming TurnOnNextMissionPanelProcedure stops it without a
		// compile error.
		Invoke("TurnOnNextMissionPanelProcedure", 1f);
	}
	
	void TurnOnNextMissionPanelProcedure()
	{
		NextMissionPanel.SetActive(true);
		NextMissionPanel.GetComponent<Animator>().SetTrigger(AnimatorStrings.hash_t_ANIMATE);
	}
}
