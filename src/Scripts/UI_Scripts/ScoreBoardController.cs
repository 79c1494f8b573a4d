/*
 * Runs the end-of-mission score board. AnimateContentText drives it: it fills ContextTextsMemory
 * with localized titles and values from the game controller, types them into ContentTexts one
 * character at a time, and in parallel starts a background snapshot on sceneSnapshotCustom and
 * loads the avatar. isReady links the two paths, since the avatar is only instantiated after the
 * snapshot reports ready. Holding the mouse button drops the typing delays to zero; the text is
 * followed by the reward panel, the stars and the level pop-up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using static AvailableWeapons;
using DraveZo;

public class ScoreBoardController : MonoBehaviour
{
	[SerializeField] private GameObject Title;
	[SerializeField] private GameObject Content;
	[SerializeField] private GameObject AddicionalInfo;
	[SerializeField] private GameObject RewardInfo;
	[SerializeField] private GameObject Stars;
	[SerializeField] private GameObject Joan;
	[SerializeField] private GameObject[] ContentTexts;
	[SerializeField] private Image[] ContentTextsBases;
	[SerializeField] private Animator mainInfoAnimator;
	[SerializeField] private Button buttonTokensByDiamonds;
	[SerializeField] private Text[] addicionalInfoTexts;
	[SerializeField] private SceneSnapshotCustom sceneSnapshotCustom;
	[SerializeField] private Image backgroundImage;
	[SerializeField] private Image backgroundImageColored;
	/// <summary>
	/// Seconds given to AnimateColorToBW for the background fade.
	/// </summary>
	private float backgroundTimeToBw = 1f;
	private float delayBetweenBgAndWord = 0.05f;
	/// <summary>
	/// Share of the remaining fill that ContentTextsBasesAnimation covers per second.
	/// </summary>
	private float wordBgSpeed = 20f;
	private float typingDelay = 0.005f;
	private float wordDelay = 0.1f;
	private float touchToContinueDelay = 0.25f;
	private float timeToShowRewardInfo = 0.15f;
	private float timetoShowStars = 0.25f;
	private float timeToShowButtons = 0.75f;
	private bool shootToProceed;
	private bool isReady;
	private int ContentTextsLenght;
	private int stringLenghtTemp;
	private int i;
	private int j;
	private int accuracy;
	private int rewardCoins;
	private int hits;
	private int joanIndex;
	/// <summary>
	/// Copies of the configured delays, taken in Start, that Update restores when the button is
	/// released.
	/// </summary>
	private float typingDelayTemp;
	private float wordDelayTemp;
	private float timeTemp;
	private float timeToShowAddicionalInfo;
	private string accuracyString;
	private string joanPath;
	private string timeMinutes;
	private string timeSeconds;
	/// <summary>
	/// Parallel to ContentTexts: entry i is typed into ContentTexts[i].
	/// </summary>
	private string[] ContextTextsMemory;
	private string[] addicionalInfo;
	private Text textComponentTemp;
	private readonly string[] flyBySceneNames = new string[3] { "Store_screenShot_1", "Store_FeatureGraphic_1", "Store_screenShot_1" };
	private Weapons weapon;
	private GameObject JoanInstantiate;
	private GameObject JoanInstantiateObj;
	private GameObject LevelXpPopUpObj;
	private ResourceRequest resourceTemp;




	private void Awake()
	{
		// Awake still finishes after deactivating, so the texts and objects are reset while the
		// board stays hidden until something activates it.
		gameObject.SetActive(false);

		ContentTextsLenght = ContentTexts.Length;
		ContextTextsMemory = new string[ContentTextsLenght];
		ResetAllTexts();
		HideAllObjects();

		for (i = 0; i < ContentTextsBases.Length; ++i)
		{
			ContentTextsBases[i].fillAmount = 0f;
		}
	}





	private void Start()
	{
		typingDelayTemp = typingDelay;
		wordDelayTemp = wordDelay;
	}






	private void Update()
	{
		// The delays are read on every wait in ContentTextAnimation, so holding the button speeds
		// up typing that is already running.
		if (Input.GetMouseButton(0))
        {
			typingDelay = 0;
			wordDelay = 0;
		}
		if (Input.GetMouseButtonUp(0))
		{
			typingDelay = typingDelayTemp;
			wordDelay = wordDelayTemp;
		}
	}





	private void HideAllObjects()
	{
		Title.SetActive(false);
		Content.SetActive(false);
		Stars.SetActive(false);
		Joan.SetActive(false);
		RewardInfo.SetActive(false);
	}




	public void SetAllTextVariables()
	{
		InventoryController.instance.IncreaseMissionTimesPlayed();
		PlayerLevelController.instance.UpdateCurrentMissionStage();

		// Accuracy is hits over shots, truncated and clamped to 0 to 100; 15 hits from 20 shots
		// give 75 and the text "75% (15/20)".
		hits = MasterController.instance.GameController.GetGangsters() + MasterController.instance.GameController.GetBrokenObjects() + MasterController.instance.GameController.GetBossHits();
		accuracy = (int)(((float)hits / (float)MasterController.instance.GameController.GetShots()) * 100);
		if (accuracy < 0)
		{
			accuracy = 0;
		}
		else if (accuracy > 100)
		{
			accuracy = 100;
		}
		accuracyString = accuracy.ToString() + "%" + " (" + hits.ToString() + "/" + MasterController.instance.GameController.GetShots().ToString() + ")";

		timeTemp = MasterController.instance.TimeController.GetTimeSpentOnLevel();
		// For 125.7 seconds this gives "02" and "05".
		timeMinutes = Mathf.Floor(timeTemp / 60).ToString("00");
		timeSeconds = ((int)timeTemp % 60).ToString("00");

		// Titles and values alternate, so ContentTexts needs at least eight entries; index 3 is
		// the civilian count that ContentTextAnimation may color red.
		ContextTextsMemory[0] = LanguagesController.GetValue("titleHits");
		ContextTextsMemory[1] = hits.ToString();
		ContextTextsMemory[2] = LanguagesController.GetValue("titleCivilians");
		ContextTextsMemory[3] = MasterController.instance.GameController.GetCivillians().ToString();
		ContextTextsMemory[4] = LanguagesController.GetValue("titleAccuracy");
		ContextTextsMemory[5] = accuracyString;
		ContextTextsMemory[6] = LanguagesController.GetValue("titleScore");
		ContextTextsMemory[7] = MasterController.instance.GameController.GetScore().ToString("n0");
	}




	public void ResetAllTexts()
	{
		for (i = 0; i < ContentTextsLenght; ++i)
		{
			ContentTexts[i].GetComponent<Text>().text = string.Empty;
		}
	}




	public void AnimateContentText()
	{
		// Texts are filled before ContentTextAnimation starts because it reads ContextTextsMemory,
		// and StopAllCoroutines ends any earlier run on this component before new ones begin.
		ResetAllTexts();
		SetAllTextVariables();
		StopAllCoroutines();
		StartCoroutine(ContentTextAnimation());
		MasterController.instance.GameController.TutorialPause();
		StartCoroutine(BackgroundSnapshot());
		AchievementsAction();
		MasterController.instance.CrosshairUIPooler.TurnOffAll();
		MasterController.instance.UIController.TurnOffVignette();
		ShowJoan();
	}






	public void StopProcessInputs()
	{
		MasterController.instance.GameController.SetRailsInteractions(false);
	}








	private IEnumerator ContentTextAnimation()
	{
		// For each entry the base bar starts filling, the text is typed after
		// delayBetweenBgAndWord, and wordDelay separates entries.
		for (i = 0; i < ContentTextsLenght; ++i)
		{
			if (i < ContentTextsBases.Length)
			{
				StartCoroutine(ContentTextsBasesAnimation(0, ContentTextsBases[i]));
			}
			yield return CoroutineUtil.WaitForRealSeconds(delayBetweenBgAndWord);
			textComponentTemp = ContentTexts[i].GetComponent<Text>();
			stringLenghtTemp = ContextTextsMemory[i].Length;


			// The civilian count turns red when it is above zero.
			if (i == 3 && MasterController.instance.GameController.GetCivillians() > 0)
			{
				textComponentTemp.color = Color.red;
			}

			for (j = 0; j < stringLenghtTemp; ++j)
			{
				textComponentTemp.text = ContextTextsMemory[i].Substring(0, j + 1);
				SoundController.instance.playDryFire();
				yield return CoroutineUtil.WaitForRealSeconds(typingDelay);
			}
			yield return CoroutineUtil.WaitForRealSeconds(wordDelay);
		}
		yield return CoroutineUtil.WaitForRealSeconds(touchToContinueDelay);
		ShowRewardInfo();
		ShowStars();
		yield return CoroutineUtil.WaitForRealSeconds(2);
		ShowLevelPopUp();

		// With artificialIntelligence above zero the run stops FPS logging, writes the
		// mission-complete log and proceeds by itself.
		if (PlayerLevelController.artificialIntelligence > 0)
		{
			DevDebugger.instance.hudfps.StopLogging();
			yield return new WaitForSecondsRealtime(1);
			MasterController.instance.SureShotIdleController.LogFile_MissionComplete();
			yield return new WaitForSecondsRealtime(2);
			PlayerLevelController.howManyTimesAIDied = 0;
			MasterController.instance.GameController.ButtonProceedAction();
		}
	}
	/// <summary>
	/// Eases the fill toward 1 by wordBgSpeed times the frame time of the remaining gap; at 60 fps
	/// that is a third per frame, so from 0 it passes 0.995 after 14 frames and then snaps to
	/// exactly 1.
	/// </summary>
	private IEnumerator ContentTextsBasesAnimation(float newFill, Image newImage)
	{
		while (newFill < 0.995f)
		{
			newFill += (1 - newFill) * wordBgSpeed * Time.unscaledDeltaTime;
			newImage.fillAmount = newFill;
			yield return null;
		}
		newImage.fillAmount = 1f;
		yield return null;
	}






	/// <summary>
	/// Creates the menu manager first, then instantiates the LevelXpPopUp prefab loaded from
	/// Resources.
	/// </summary>
	private void ShowLevelPopUp()
	{
		MasterController.instance.InstantiateMenuManager();
		DraveZo.LevelXpPopUp newLevelPopUp = Resources.Load<DraveZo.LevelXpPopUp>("LevelXpPopUp");
		LevelXpPopUpObj = Instantiate(newLevelPopUp.gameObject);
	}





	private void SetRewardCoins()
	{
		// Score plus gangsters, minus 5 per civilian, plus 10 per disarm, plus the accuracy itself
		// when it is 75 or more: score 500, 20 gangsters, 2 civilians, 3 disarms and 80% give 620.
		// It reads the accuracy field, so SetAllTextVariables must run first.
		rewardCoins = MasterController.instance.GameController.GetScore() + MasterController.instance.GameController.GetGangsters() - MasterController.instance.GameController.GetCivillians() * 5 + MasterController.instance.GameController.GetDisarms() * 10;
		if (accuracy >= 75)
		{
			rewardCoins += accuracy;
		}
	}


	/// <summary>
	/// Returns the last value computed by SetRewardCoins, 0 before it runs.
	/// </summary>
	public int getRewardCoins()
    {
		return rewardCoins;
    }



	private void ShowAddicionalInfo()
	{
		// Indices 0 to 2 are written directly, so addicionalInfoTexts needs at least three
		// entries; every text is enabled and cleared.
		addicionalInfo = new string[addicionalInfoTexts.Length];
		addicionalInfo[0] = string.Empty;
		addicionalInfo[1] = string.Empty;
		addicionalInfo[2] = string.Empty;
		for (i = 0; i < addicionalInfoTexts.Length; ++i)
		{
			addicionalInfoTexts[i].enabled = true;
			addicionalInfoTexts[i].text = addicionalInfo[i];
		}
	}




	private void ShowRewardInfo()
	{
		RewardInfo.SetActive(true);
	}








	private void ShowStars()
	{
		Stars.SetActive(true);
	}







	public void playMissionComplete()
    {
		SoundController.instance.playMissionComplete();
	}














	private void ShootToProceedActive(bool newState)
	{
		shootToProceed = newState;
	}





	/// <summary>
	/// The first call for a difficulty stores the flag in PlayerPrefs and returns true; later calls
	/// load the main menu and return false. For difficulty 2 the key ends in "_D2".
	/// </summary>
	private bool CheckThanksScenesShow(int checkDifficult)
	{
		if (PlayerPrefs.GetInt("PLR_ThanksScene_C1_A5_M1_D" + checkDifficult.ToString(), 0) == 0)
		{
			PlayerPrefs.SetInt("PLR_ThanksScene_C1_A5_M1_D" + checkDifficult.ToString(), 1);
			return true;
		}
		MasterController.instance.GameController.LoadMainMenu();
		return false;
	}










	public void ShowButtonLeaderboard()
	{
	}

	public void HideButtonLeaderboard()
	{
	}




	private void ShowJoan()
	{
		int skinIndex;
		int weaponIndex;

		// C2 is tested first, so C2 scenes get skin 4 even if their names also contain A1 or A2;
		// other scenes map A1 to 1, A2 to 2 and anything else to 3, so "C1_A2_M1_D1" gives 2.
		if (SceneManager.GetActiveScene().name.Contains("C2"))
		{
			skinIndex = 4;
		}
		else
		{
			if (SceneManager.GetActiveScene().name.Contains("A1"))
			{
				skinIndex = 1;
			}
			else if (SceneManager.GetActiveScene().name.Contains("A2"))
			{
				skinIndex = 2;
			}
			else
			{
				skinIndex = 3;
			}
		}
		weaponIndex = MasterController.instance.ShotController.GetActiveWeaponIndex();

		Joan.SetActive(true);
		StartCoroutine(LoadJoanAsync(skinIndex, weaponIndex));
	}






	private IEnumerator LoadJoanAsync(int skinIndex, int weaponIndex)
	{
		// Skins below 4 are clamped to 1 to 3 to pick the _A1 to _A3 avatar; 4 and above load the
		// C2 avatar.
		if (skinIndex < 4)
		{
			joanPath = "AvatarMissionComplete/AvatarMissionComplete_A" + Mathf.Clamp(skinIndex, 1, 3).ToString();
		}
		else
		{
			joanPath = "AvatarMissionComplete/AvatarMissionComplete_C2_A1";
		}
		resourceTemp = Resources.LoadAsync(joanPath);
		yield return resourceTemp;

		// The avatar is held back until the BackgroundSnapshot callback sets isReady, so it
		// appears only after the backdrop is painted.
		while (!isReady)
		{
			yield return null;
		}
		JoanInstantiateObj = Instantiate((GameObject)resourceTemp.asset);
		// Passing false keeps the prefab's local transform values under Joan.
		JoanInstantiateObj.transform.SetParent(Joan.transform, false);
		JoanInstantiateObj.GetComponent<AvatarMissionCompleteController>().Animate(weaponIndex);
	}






	public IEnumerator BackgroundSnapshot()
	{
		// PaintBG and AnimateColorToBW run on sceneSnapshotCustom, so StopAllCoroutines on this
		// component does not stop them. When the capture is ready the canvas is switched to camera
		// mode and the fade starts; the fade's callback is ignored.
		sceneSnapshotCustom.StartCoroutine
			(
				sceneSnapshotCustom.PaintBG
				(
					(bool ready) =>
					{
						if (ready)
						{
							isReady = true;
							MasterController.instance.UIController.SetCanvasOverlayToCamera();
							sceneSnapshotCustom.StartCoroutine
							(
								sceneSnapshotCustom.AnimateColorToBW
								(
									(bool readyTemp) =>
									{
										return;
									},
									backgroundTimeToBw
								)
							);
						}
						return;
					}
					, backgroundImage, backgroundImageColored, SceneSnapshotCustom.ScreenshotType.Environment
				)
			);
		
		// Waits until the callback above marks the capture ready.
		while (!isReady)
        {
			yield return new WaitForEndOfFrame();
        }
	}


	private void AchievementsAction()
    {
		// Achievements are sent when the game controller's flag for getting shot, a non-headshot
		// kill, reloading or using a special weapon is false; the shot count is always sent, and
		// the special-weapon one only in scenes named with C1_A5_M1.
		if (!MasterController.instance.GameController.GetGotShot())
        {
			CloudSaveController.instance.Achievements_DontGetShot();
		}
		if (!MasterController.instance.GameController.GetNotAHeadshotKill())
		{
			CloudSaveController.instance.Achievements_HeadshotEnemies();
		}
		CloudSaveController.instance.Achievements_10000bullets(MasterController.instance.GameController.GetShots());
		if (!MasterController.instance.GameController.GetPlayerReloadWeapon())
		{
			CloudSaveController.instance.Achievements_FinishWithoutReloading();
		}
		if (!MasterController.instance.GameController.GetPlayerUsedSpecialWeapon())
		{
			if (SceneManager.GetActiveScene().name.Contains("C1_A5_M1"))
			{
				CloudSaveController.instance.Achievements_Act5MainWeaponOnly();
			}
        }
    }
}
