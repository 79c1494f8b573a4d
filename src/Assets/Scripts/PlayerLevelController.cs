using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using DraveZo;

/// <summary>
/// The player's progress: the mission being played (scene names C{chapter}_A{act}_M{mission}_D{difficulty}),
/// the missions database and the missions' saves, the player's level from the XP table, and the weight limit per level.
/// </summary>
public class PlayerLevelController : MonoBehaviour
{
	public static PlayerLevelController instance;

	#region Static
	// 0 = a human plays, above 0 = the AI level playing (SureShotIdleController)
	public static int artificialIntelligence;
	public static bool playsAsRealPlayer;
	public static int howManyTimesAIDied;
	public static string missionAIGotStuck = string.Empty;
	#endregion Static

	#region Databases
	public MissionsDatabase missionsDatabase;
	public RewardsDatabase rewardsDatabase;
	#endregion Databases

	#region Levels
	// XP at which each level begins: levelGrade[0] is level 1 (0 XP)
	[SerializeField] private int[] levelGrade = { 0, 100, 250, 450, 700, 1000 };
	// XP span of the last level, which has no next level to reach
	[SerializeField] private int lastLevelXPSpan = 999999;
	// maximum weight of the equipment, indexed by the player level ([0] is below level 1)
	public float[] weightGrade = { 12f, 12f, 13f, 14f, 15f, 16f, 17f };
	#endregion Levels

	#region Release
	// the mission announced for a coming release ("coming soon" until the release date)
	public int releaseYear = 2030;
	public int releaseMonth = 1;
	public int releaseDay = 1;
	public string releaseMissionName = string.Empty;
	public float releaseVersion = 1f;
	#endregion Release

	public bool missionAutoSelect;

	#region Current Scene
	const string firstScene = "C1_A1_M1_D1";
	static readonly Regex sceneNamePattern = new Regex(@"^C(\d+)_A(\d+)_M(\d+)_D(\d+)$");

	string currentScene = string.Empty;
	int currentChapter;
	int currentAct;
	int currentMission;
	int currentDifficult;

	// the current mission's stats for this play (items may raise its rewards)
	MissionsDatabase.Mission currentMissionStats;
	string currentMissionStatsScene;
	int currentMissionStatsSceneHandle;
	#endregion Current Scene

	#region LifeSpan
	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}

		instance = this;
		DontDestroyOnLoad(gameObject);

		if (missionsDatabase == null)
			missionsDatabase = Resources.Load<MissionsDatabase>("MissionsDatabase");
		if (rewardsDatabase == null)
			rewardsDatabase = Resources.Load<RewardsDatabase>("RewardsDatabase");

		missionsDatabase.PopulateDictionary();

		SetCurrentScene(GetFirstSceneName());
	}

	public void DeleteGameObject()
	{
		if (instance == this)
			instance = null;

		Destroy(gameObject);
	}
	#endregion LifeSpan

	#region Current Scene
	public void SetCurrentScene(string sceneFile)
	{
		SplitSceneName(sceneFile);
	}

	public void SetCurrentScene(int chapter, int act, int mission, int difficulty)
	{
		// the old desk counts its chapters from 0 and its acts over the chapters, so the act tells the chapter
		int chapterTemp, actTemp;
		if (GetChapterAndAct(act, out chapterTemp, out actTemp))
		{
			chapter = chapterTemp;
			act = actTemp;
		}
		SetCurrentScene(GetSceneName(Mathf.Max(chapter, 1), Mathf.Max(act, 1), Mathf.Max(mission, 1), Mathf.Max(difficulty, 1)));
	}

	/// <summary>
	/// Makes the given scene the current mission and splits its name into chapter, act, mission and difficulty.
	/// </summary>
	public void SplitSceneName(string sceneFile)
	{
		if (sceneFile == null)
			sceneFile = string.Empty;

		currentScene = sceneFile;
		currentChapter = currentAct = currentMission = currentDifficult = 0;

		Match match = sceneNamePattern.Match(sceneFile);
		if (match.Success)
		{
			currentChapter = int.Parse(match.Groups[1].Value);
			currentAct = int.Parse(match.Groups[2].Value);
			currentMission = int.Parse(match.Groups[3].Value);
			currentDifficult = int.Parse(match.Groups[4].Value);
		}
		else if (IsMissionScene(sceneFile))
		{
			MissionsDatabase.MissionIndexInfo missionInfo = missionsDatabase.GetMissionInfo(sceneFile);
			currentChapter = missionInfo.chapter;
			currentAct = missionInfo.act;
			currentMission = missionInfo.mission;
			currentDifficult = missionInfo.difficulty;
		}
	}

	// While a mission scene of the database is the active scene, it is the current mission.
	void CheckActiveScene()
	{
		string activeScene = SceneManager.GetActiveScene().name;
		if (activeScene != currentScene && IsMissionScene(activeScene))
		{
			SplitSceneName(activeScene);
		}
	}

	public string GetCurrentScene()
	{
		CheckActiveScene();
		return currentScene;
	}

	public string GetCurrentScene_New()
	{
		return GetCurrentScene();
	}

	public int GetCurrentChapter()
	{
		CheckActiveScene();
		return currentChapter;
	}

	public int GetCurrentAct()
	{
		CheckActiveScene();
		return currentAct;
	}

	public int GetCurrentMission()
	{
		CheckActiveScene();
		return currentMission;
	}

	public int GetCurrentDifficult()
	{
		CheckActiveScene();
		return currentDifficult;
	}

	public string GetSceneName(int chapter, int act, int mission, int difficulty)
	{
		return "C" + chapter + "_A" + act + "_M" + mission + "_D" + difficulty;
	}

	public string GetCurrentSceneTranslated(int chapter, int act, int mission, TextController.ChangeCase changeCase)
	{
		// the missions share the title of their normal difficulty
		return TextController.instance.TranslateAndChangeCase("titleNameC" + chapter + "_A" + act + "_M" + mission + "_D1", changeCase);
	}
	#endregion Current Scene

	#region Missions Database
	bool IsMissionScene(string sceneFile)
	{
		if (string.IsNullOrEmpty(sceneFile) || missionsDatabase == null)
			return false;

		// GetMissionInfo answers chapter 0 for a scene it doesn't hold
		return missionsDatabase.GetMissionInfo(sceneFile).chapter > 0;
	}

	MissionsDatabase.Mission GetMissionData(string sceneFile)
	{
		if (!IsMissionScene(sceneFile))
			return null;

		return missionsDatabase.GetMission(sceneFile);
	}

	string GetFirstSceneName()
	{
		if (missionsDatabase != null && missionsDatabase.chapters.Length > 0 && missionsDatabase.chapters[0].acts.Length > 0
			&& missionsDatabase.chapters[0].acts[0].missions.Length > 0)
		{
			return missionsDatabase.chapters[0].acts[0].missions[0].sceneFileName;
		}
		return firstScene;
	}

	MissionsDatabase.Act GetAct(int chapter, int act)
	{
		if (chapter < 1 || chapter > missionsDatabase.chapters.Length)
			return null;
		if (act < 1 || act > missionsDatabase.chapters[chapter - 1].acts.Length)
			return null;

		return missionsDatabase.chapters[chapter - 1].acts[act - 1];
	}

	// The desk numbers its acts one after another over the chapters (chapter 1's acts first).
	bool GetChapterAndAct(int actNumber, out int chapter, out int act)
	{
		chapter = 0;
		act = 0;
		if (actNumber < 1)
			return false;

		int actsBefore = 0;
		for (int c = 0; c < missionsDatabase.chapters.Length; c++)
		{
			int actsInChapter = missionsDatabase.chapters[c].acts.Length;
			if (actNumber <= actsBefore + actsInChapter)
			{
				chapter = c + 1;
				act = actNumber - actsBefore;
				return true;
			}
			actsBefore += actsInChapter;
		}
		return false;
	}

	public int GetActMissionCount(int act)
	{
		int chapterTemp, actTemp;
		if (!GetChapterAndAct(act, out chapterTemp, out actTemp))
			return 0;

		return GetAct(chapterTemp, actTemp).missions.Length;
	}

	public ActStats GetActStats(int act)
	{
		ActStats actStats = new ActStats();

		int chapterTemp, actTemp;
		if (!GetChapterAndAct(act, out chapterTemp, out actTemp))
			return actStats;

		MissionsDatabase.Act actData = GetAct(chapterTemp, actTemp);
		actStats.starsToUnlock = actData.starsToUnlock;

		for (int i = 0; i < actData.missions.Length; i++)
		{
			MissionStats missionStats = new MissionStats();
			missionStats.chapterIndex = chapterTemp;
			missionStats.actIndex = actTemp;
			missionStats.index = i;

			Match match = sceneNamePattern.Match(actData.missions[i].sceneFileName ?? string.Empty);
			if (match.Success)
			{
				missionStats.missionIndex = int.Parse(match.Groups[3].Value);
				missionStats.difficultyIndex = int.Parse(match.Groups[4].Value);
			}
			else
			{
				missionStats.missionIndex = i + 1;
				missionStats.difficultyIndex = (int)actData.missions[i].difficulty + 1;
			}

			missionStats.starsQuantity = GetMissionsSave(actData.missions[i].sceneFileName).stars;
			missionStats.title = actData.missions[i].name;
			actStats.missions.Add(missionStats);
		}

		return actStats;
	}
	#endregion Missions Database

	#region Current Mission
	public int GetCurrentMissionScore1Star()
	{
		MissionsDatabase.Mission mission = GetMissionData(GetCurrentScene());
		return mission != null ? mission.score1Star : 0;
	}

	public int GetCurrentMissionScore2Stars()
	{
		MissionsDatabase.Mission mission = GetMissionData(GetCurrentScene());
		return mission != null ? mission.score2Stars : 0;
	}

	public int GetCurrentMissionScore3Stars()
	{
		MissionsDatabase.Mission mission = GetMissionData(GetCurrentScene());
		return mission != null ? mission.score3Stars : 0;
	}

	// 0 = the mission keeps the player's own lives
	public int GetCurrentMissionLives()
	{
		MissionsDatabase.Mission mission = GetMissionData(GetCurrentScene());
		return mission != null ? mission.lives : 0;
	}

	public List<string> GetCurrentMissionItems()
	{
		MissionsDatabase.Mission mission = GetMissionData(GetCurrentScene());
		if (mission != null && mission.itemsKeys != null)
			return new List<string>(mission.itemsKeys);

		return new List<string>();
	}

	/// <summary>
	/// The current mission's stats for this play of the scene: a copy of the database's mission,
	/// made again each time a scene is loaded, whose rewards the items may raise.
	/// </summary>
	public MissionsDatabase.Mission GetCurrentMissionStatsByIndex()
	{
		string sceneTemp = GetCurrentScene();
		int sceneHandleTemp = SceneManager.GetActiveScene().handle;

		if (currentMissionStats == null || currentMissionStatsScene != sceneTemp || currentMissionStatsSceneHandle != sceneHandleTemp)
		{
			currentMissionStats = CopyMission(GetMissionData(sceneTemp));
			currentMissionStatsScene = sceneTemp;
			currentMissionStatsSceneHandle = sceneHandleTemp;
		}

		return currentMissionStats;
	}

	MissionsDatabase.Mission CopyMission(MissionsDatabase.Mission mission)
	{
		MissionsDatabase.Mission copy = new MissionsDatabase.Mission();
		copy.itemsKeys = new List<string>();
		if (mission == null)
		{
			copy.name = copy.sceneFileName = currentScene;
			copy.mainWeapon = AvailableWeapons.Weapons._NONE;
			copy.specialWeapon = AvailableWeapons.Weapons._NONE;
			return copy;
		}

		copy.name = mission.name;
		copy.sceneFileName = mission.sceneFileName;
		copy.difficulty = mission.difficulty;
		copy.rewardCash = mission.rewardCash;
		copy.rewardXP = mission.rewardXP;
		copy.score1Star = mission.score1Star;
		copy.score2Stars = mission.score2Stars;
		copy.score3Stars = mission.score3Stars;
		copy.lives = mission.lives;
		copy.mainWeapon = mission.mainWeapon;
		copy.specialWeapon = mission.specialWeapon;
		if (mission.itemsKeys != null)
			copy.itemsKeys.AddRange(mission.itemsKeys);
		return copy;
	}

	public int GetActiveSceneRewardXP()
	{
		return GetCurrentMissionStatsByIndex().rewardXP;
	}

	public int GetActiveSceneRewardCash()
	{
		return GetCurrentMissionStatsByIndex().rewardCash;
	}
	#endregion Current Mission

	#region Missions Save
	public SaveDataMissionProgress GetCurrentMissionSave()
	{
		return GetMissionsSave(GetCurrentScene());
	}

	/// <summary>
	/// The saved progress of a mission. A mission of the database missing in the save gets its entry;
	/// any other name gets a blank progress that isn't saved.
	/// </summary>
	public SaveDataMissionProgress GetMissionsSave(string sceneFile)
	{
		List<SaveDataMissionProgress> missionsSave = SavedDataController.instance.saveDataOnJson.missions;

		for (int i = 0; i < missionsSave.Count; i++)
		{
			if (missionsSave[i].name == sceneFile)
				return missionsSave[i];
		}

		SaveDataMissionProgress missionProgress = new SaveDataMissionProgress();
		missionProgress.name = sceneFile;

		if (IsMissionScene(sceneFile))
			missionsSave.Add(missionProgress);

		return missionProgress;
	}

	// act counted over the chapters, as in GetActStats
	public SaveDataMissionProgress GetMissionsSave(int act, int mission, int difficulty)
	{
		int chapterTemp, actTemp;
		if (!GetChapterAndAct(act, out chapterTemp, out actTemp))
		{
			chapterTemp = 1;
			actTemp = act;
		}

		return GetMissionsSave(GetSceneName(chapterTemp, actTemp, mission, difficulty));
	}

	/// <summary>
	/// The save of the mission after the given one in the database's order, or null when it is the last one.
	/// </summary>
	public SaveDataMissionProgress GetNextMissionSave(string sceneFile)
	{
		string nextScene = GetNextMissionScene(sceneFile);
		if (string.IsNullOrEmpty(nextScene))
			return null;

		return GetMissionsSave(nextScene);
	}

	/// <summary>
	/// True when the mission after the given one belongs to the same act.
	/// </summary>
	public bool CompareNextMissionAct(string sceneFile)
	{
		string nextScene = GetNextMissionScene(sceneFile);
		if (string.IsNullOrEmpty(nextScene) || !IsMissionScene(sceneFile))
			return false;

		MissionsDatabase.MissionIndexInfo missionInfo = missionsDatabase.GetMissionInfo(sceneFile);
		MissionsDatabase.MissionIndexInfo nextMissionInfo = missionsDatabase.GetMissionInfo(nextScene);

		return missionInfo.chapter == nextMissionInfo.chapter && missionInfo.act == nextMissionInfo.act;
	}

	string GetNextMissionScene(string sceneFile)
	{
		if (!IsMissionScene(sceneFile))
			return null;

		MissionsDatabase.MissionIndexInfo missionInfo = missionsDatabase.GetMissionInfo(sceneFile);
		int c = missionInfo.chapter - 1;
		int a = missionInfo.act - 1;
		int m = missionInfo.mission;

		while (c < missionsDatabase.chapters.Length)
		{
			while (a < missionsDatabase.chapters[c].acts.Length)
			{
				if (m < missionsDatabase.chapters[c].acts[a].missions.Length)
					return missionsDatabase.chapters[c].acts[a].missions[m].sceneFileName;

				a++;
				m = 0;
			}
			c++;
			a = 0;
		}
		return null;
	}
	#endregion Missions Save

	#region Mission Stage
	string GetMissionStageKey(int chapter, int act)
	{
		return "PLR_currentMissionStage_C" + chapter + "_A" + act;
	}

	/// <summary>
	/// The player's progress in an act: how many of its missions, in the order of the buttons, are open behind
	/// the last completed one (0 to the act's mission count).
	/// </summary>
	public int GetPLRCurrentMissionStage(int chapter, int act)
	{
		MissionsDatabase.Act actData = GetAct(chapter, act);
		if (actData == null)
			return 0;

		int stage = PlayerPrefsEncrypted.GetInt(GetMissionStageKey(chapter, act), 0);

		// a mission with stars or a score was completed
		for (int m = actData.missions.Length - 1; m >= stage; m--)
		{
			SaveDataMissionProgress missionProgress = GetMissionsSave(actData.missions[m].sceneFileName);
			if (missionProgress.stars > 0 || missionProgress.score > 0)
			{
				stage = m + 1;
				break;
			}
		}

		return Mathf.Clamp(stage, 0, actData.missions.Length);
	}

	/// <summary>
	/// The index of the last open mission of an act.
	/// </summary>
	public int GetCurrentMissionStage(int chapter, int act)
	{
		MissionsDatabase.Act actData = GetAct(chapter, act);
		if (actData == null)
			return 0;

		return Mathf.Clamp(GetPLRCurrentMissionStage(chapter, act), 0, Mathf.Max(actData.missions.Length - 1, 0));
	}

	/// <summary>
	/// Called when the current mission is completed: the next mission of its act opens.
	/// </summary>
	public void UpdateCurrentMissionStage()
	{
		string sceneTemp = GetCurrentScene();
		if (!IsMissionScene(sceneTemp))
			return;

		MissionsDatabase.MissionIndexInfo missionInfo = missionsDatabase.GetMissionInfo(sceneTemp);
		string stageKey = GetMissionStageKey(missionInfo.chapter, missionInfo.act);

		// MissionIndexInfo.mission is the mission's place in its act, from 1
		if (missionInfo.mission > PlayerPrefsEncrypted.GetInt(stageKey, 0))
		{
			PlayerPrefsEncrypted.SetInt(stageKey, missionInfo.mission);
		}
	}
	#endregion Mission Stage

	#region Level and XP
	int GetPlayerXP()
	{
		return SavedDataController.instance.saveDataOnJson.playerProgress[0].value;
	}

	// the XP the player has already been shown
	int GetPlayerXPTemp()
	{
		return SavedDataController.instance.saveDataOnJson.playerProgress[1].value;
	}

	void SetPlayerXPTemp(int newValue)
	{
		SavedDataController.instance.saveDataOnJson.playerProgress[1].value = newValue;
	}

	int GetMaxLevel()
	{
		return levelGrade.Length;
	}

	int GetLevelFromXP(int xp)
	{
		int level = 1;
		for (int l = 1; l < levelGrade.Length; l++)
		{
			if (xp >= levelGrade[l])
				level = l + 1;
		}
		return level;
	}

	int GetLevelStartXP(int level)
	{
		return levelGrade[Mathf.Clamp(level - 1, 0, levelGrade.Length - 1)];
	}

	int GetLevelEndXP(int level)
	{
		if (level < 1)
			level = 1;
		if (level < levelGrade.Length)
			return levelGrade[level];

		return levelGrade[levelGrade.Length - 1] + lastLevelXPSpan;
	}

	/// <summary>
	/// The level the player has been shown (from the XP already presented).
	/// </summary>
	public int GetCurrentPlayerLevel()
	{
		return GetLevelFromXP(GetPlayerXPTemp());
	}

	/// <summary>
	/// The level of the player's XP.
	/// </summary>
	public int GetNewPlayerLevel()
	{
		return GetLevelFromXP(GetPlayerXP());
	}

	public int GetPlayerLevel()
	{
		return GetNewPlayerLevel();
	}

	/// <summary>
	/// x: the XP at which the player's level begins, y: the XP of the next level.
	/// </summary>
	public Vector2 GetCurrentXPLimits()
	{
		int level = GetPlayerLevel();
		return new Vector2(GetLevelStartXP(level), GetLevelEndXP(level));
	}

	public float GetNewLevelGradeBeforeXP()
	{
		return GetLevelStartXP(GetNewPlayerLevel());
	}

	public float GetNewLevelGradeAfterXP()
	{
		return GetLevelEndXP(GetNewPlayerLevel());
	}

	/// <summary>
	/// The player has seen the XP gained: it is presented from now on.
	/// </summary>
	public void UpdateCurrentPlayerXp()
	{
		SetPlayerXPTemp(GetPlayerXP());
		SavedDataController.instance.SaveGameData();
	}

	/// <summary>
	/// XP was gained since it was last presented: the Menu's XP pop-up fills the bar up to it (and through the
	/// levels reached). The Menu's level bars (UpdateProgressBars) expect that pop-up whenever XP is left to present.
	/// </summary>
	public bool CheckNewLevelAchieved()
	{
		return GetPlayerXP() > GetPlayerXPTemp();
	}

	/// <summary>
	/// Start-up event of the Menu: shows the level-up pop-up filling the current level's bar.
	/// </summary>
	public void NewLevelAchieved()
	{
		int level = GetCurrentPlayerLevel();

		if (MasterController.instance && MasterController.instance.MenuUIController)
		{
			MasterController.instance.MenuUIController.NewLevelAchieved(GetLevelStartXP(level), GetLevelEndXP(level), GetPlayerXP());
		}
	}

	/// <summary>
	/// The level-up pop-up reached the end of a level: the next level becomes the current one,
	/// the tokens are refilled and the bar goes on with the next level.
	/// </summary>
	public void CompleteNewLevelAchieved()
	{
		int level = Mathf.Min(GetCurrentPlayerLevel() + 1, Mathf.Max(GetNewPlayerLevel(), GetCurrentPlayerLevel()));

		SetPlayerXPTemp(Mathf.Max(GetPlayerXPTemp(), GetLevelStartXP(level)));

		if (InventoryController.instance)
			InventoryController.instance.RecoverAllTokensOnLevelUp();

		if (AnalyticsController.instance)
			AnalyticsController.instance.Event_PlayerLevelUp(level);

		SavedDataController.instance.SaveGameData();

		if (MasterController.instance && MasterController.instance.MenuUIController)
		{
			MasterController.instance.MenuUIController.CompleteNewLevelAchieved(GetLevelStartXP(level), GetLevelEndXP(level),
				Mathf.Min(GetPlayerXP(), GetLevelEndXP(level)));
		}
	}

	/// <summary>
	/// Updates the Menu's level bars: from the XP presented to the player's XP.
	/// </summary>
	public void UpdateProgressBars()
	{
		if (!MasterController.instance || !MasterController.instance.MenuUIController)
			return;

		int currentLevel = GetCurrentPlayerLevel();
		int newLevel = GetNewPlayerLevel();

		MasterController.instance.MenuUIController.UpdateProgressBars(
			GetLevelStartXP(currentLevel), GetLevelEndXP(currentLevel), GetPlayerXPTemp(),
			GetLevelStartXP(newLevel), GetLevelEndXP(newLevel), GetPlayerXP());
	}
	#endregion Level and XP

	#region Release
	/// <summary>
	/// Once the release date has come, the announced mission is no longer "coming soon".
	/// </summary>
	public void ReleaseDateUpdate()
	{
		if (string.IsNullOrEmpty(releaseMissionName))
			return;

		DateTime releaseDate;
		try
		{
			releaseDate = new DateTime(releaseYear, releaseMonth, releaseDay);
		}
		catch (ArgumentOutOfRangeException)
		{
			return;
		}

		if (DateTime.Now >= releaseDate)
		{
			releaseMissionName = string.Empty;
		}
	}
	#endregion Release
}
