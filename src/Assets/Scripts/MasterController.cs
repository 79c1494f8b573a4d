/*
 * Acts as the scene-wide hub. A single static instance holds cached references to the scene's
 * controllers and popups, creates any missing persistent controllers from Resources prefabs in
 * Awake, and in Start picks a start-up routine by the active scene's name. Scene components are
 * looked up with FindObjectOfType once in Awake and again in Start, and a few are found or built
 * only when their property is first read. Menu scenes queue actions in listEvents and run them one
 * per ExecuteEvents call, while any scene name not listed in Start is treated as a mission and
 * started by a coroutine that first waits for loading to finish. It also wipes saved data, tears
 * down and rebuilds the persistent controllers, caches boss progress and lowers camera render
 * settings.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.Video;
using DraveZo;
/// <summary>
/// Other scripts reach everything through MasterController.instance. Most getters below just return
/// the field filled by CheckScriptsReferences, so they return null in scenes that hold no such
/// component, and callers in menu and mission code rely on the scene actually containing it.
/// </summary>
public class MasterController : MonoBehaviour {
	/// <summary>
	/// Set by the first MasterController whose Awake runs; a later copy never replaces it.
	/// </summary>
	public static MasterController instance;
	/// <summary>
	/// Actions queued by StartMenu and StartMissionSelect; ExecuteEvents runs them in the order
	/// they were added, one per call.
	/// </summary>
	List<System.Action> listEvents = new List<System.Action>();
	/// <summary>
	/// eventIndex is the position in listEvents of the next action to run. It only grows and the
	/// list is never cleared, so an action that has run once is never run again by ExecuteEvents.
	/// </summary>
	int eventIndex = 0, playedCount;
	/// <summary>
	/// Last normalized boss life read by UpdateBossProgress; it holds the float default of 0 until
	/// the first read.
	/// </summary>
	float bossProgressTemp;
	/// <summary>
	/// Parent for the objects built from Resources prefabs. Awake sets it to null, so every
	/// SetParent(myTransform) call leaves the new object at the root of the hierarchy.
	/// </summary>
	Transform myTransform;
	/// <summary>
	/// Each of these holds the prefab loaded from Resources just before it is instantiated; after
	/// that the field is only a scratch holder.
	/// </summary>
	GameObject SoundControllerTemp, GunsControllerTemp, AdsControllerTemp, InternetControllerTemp, TextControllerTemp;
	GameObject StoreControllerTemp, PlayerLevelControllerTemp, LoadingAnimationTemp, TutorialsControllerTemp, InventoryControllerTemp;
	GameObject ErrorMessageControllerTemp, AnalyticsControllerTemp, PushNotificatorTemp, UserConfigControllerTemp, EventSystemTemp;
	GameObject DevDebuggerCanvasTemp, SavedDataControllerTemp, IconGeneratorTemp, MenuManagerTemp;
	bool _isSceneMission;
	/// <summary>
	/// Scratch holder for the EventSystem lookup in Start.
	/// </summary>
	Object objTemp;
	#region Controllers//********************************************
	GameController _GameController;
	public GameController GameController{get{return _GameController;}}
	
	UIController _UIController;
	public UIController UIController{get{return _UIController;}}

	ReloadProgressController _ReloadProgressController;
	/// <summary>
	/// Falls back to a scene search on read when CheckScriptsReferences found nothing. While the
	/// scene has no such component the result stays null and the search is repeated on every read.
	/// </summary>
	public ReloadProgressController ReloadProgressController{get{
		if (_ReloadProgressController != null) {
			return _ReloadProgressController;
		}
		return _ReloadProgressController = FindObjectOfType <ReloadProgressController>();}}

	TimeController _TimeController;
	public TimeController TimeController{get{return _TimeController;}}

	TimeControllerHeaders _TimeControllerHeaders;
	public TimeControllerHeaders TimeControllerHeaders{get{return _TimeControllerHeaders;}}

	ShotController _ShotController;
	public ShotController ShotController{get{return _ShotController;}}

	InputController _InputController;
	public InputController InputController{get{return _InputController;}}

	GIController _GIController;
	public GIController GIController{get{return _GIController;}}

	NullParentController _NullParentController;
	public NullParentController NullParentController{get{return _NullParentController;}}

	SubtitleController _SubtitleController;
	public SubtitleController SubtitleController{get{return _SubtitleController;}}

	StarBarController _StarBarController;
	public StarBarController StarBarController{get{return _StarBarController;}}

	AvailableWeapons _AvailableWeapons;
	public AvailableWeapons AvailableWeapons{get{return _AvailableWeapons;}}

	AvailableItems _AvailableItems;
	public AvailableItems AvailableItems{get{return _AvailableItems;}}

	EnemyWeaponsPooler _EnemyWeaponsPooler;
	public EnemyWeaponsPooler EnemyWeaponsPooler{get{return _EnemyWeaponsPooler;}}

	EnemyPooler _EnemyPooler;
	public EnemyPooler EnemyPooler{get{return _EnemyPooler;}}

	HostagePooler _HostagePooler;
	public HostagePooler HostagePooler{get{return _HostagePooler;}}

	MenuSettingsController _MenuSettingsController;
	public MenuSettingsController MenuSettingsController{get{return _MenuSettingsController;}}

	GameOverController _GameOverController;
	public GameOverController GameOverController{get{return _GameOverController;}}

	PlayerProgressBarController _PlayerProgressBarController;
	public PlayerProgressBarController PlayerProgressBarController{get{return _PlayerProgressBarController;}}

	SoundControllerRepository _SoundControllerRepository;
	public SoundControllerRepository SoundControllerRepository{get{return _SoundControllerRepository;}}

	TutorialsControllerRepository _TutorialsControllerRepository;
	public TutorialsControllerRepository TutorialsControllerRepository{get{return _TutorialsControllerRepository;}}

	SceneEventsController _SceneEventsController;
	public SceneEventsController SceneEventsController{get{return _SceneEventsController;}}

	TargetRealtimeFollow _TargetRealtimeFollow;
	public TargetRealtimeFollow TargetRealtimeFollow{get{return _TargetRealtimeFollow;}}

	SureShotIdleController _SureShotIdleController;
	/// <summary>
	/// Searches the scene first and, if none is there, instantiates and activates the
	/// SureShotIdleController prefab from Resources. Reading this property can therefore create an
	/// object, which StartMenu, StartMenuLevel, StartMissionSelect and StartMissions all depend on
	/// in AI mode.
	/// </summary>
	public SureShotIdleController SureShotIdleController{get{
		if (_SureShotIdleController == null) {
			_SureShotIdleController = FindObjectOfType <SureShotIdleController>();
		}
		if (_SureShotIdleController == null) {
			GameObject prefabTemp = (GameObject)Resources.Load ("SureShotIdleController");
			GameObject instance = Instantiate(prefabTemp);
			instance.SetActive (true);
			_SureShotIdleController = instance.GetComponent <SureShotIdleController> ();
			DebugOnEditor.Log ("sure shot idle controller created");
		}		
		return _SureShotIdleController;
	}}

	SlowMotionController _SlowMotionController;
	public SlowMotionController SlowMotionController{get{return _SlowMotionController;}}

	BOSSController _BOSSController;
	public BOSSController BOSSController{get{return _BOSSController;}}

	CameraShake _CameraShake;
	public CameraShake CameraShake{get{return _CameraShake;}}

	InterfaceBlocker _InterfaceBlocker;
	public InterfaceBlocker InterfaceBlocker{get{return _InterfaceBlocker;}}

	PlayerCharacter _PlayerCharacter;
	public PlayerCharacter PlayerCharacter{get{return _PlayerCharacter;}}

	LookAtTargetPLAY _LookAtTargetPLAY;
	public LookAtTargetPLAY LookAtTargetPLAY{get{return _LookAtTargetPLAY;}}

	AvatarController _AvatarController;
	public AvatarController AvatarController{get{return _AvatarController;}}

	ScoreBoardController _ScoreBoardController;
	public ScoreBoardController ScoreBoardController{get{return _ScoreBoardController;}}

	ItemDropController _ItemDropController;
	public ItemDropController ItemDropController{get{return _ItemDropController;}}

	HumanActionDictionary_BHV _ActionDictionary;
	public HumanActionDictionary_BHV ActionDictionary{get{return _ActionDictionary;}}

	CrosshairUIPooler _CrosshairUIPooler;
	public CrosshairUIPooler CrosshairUIPooler{get{return _CrosshairUIPooler;}}

	MenuButtonBack _MenuButtonBack;
	public MenuButtonBack MenuButtonBack{get{return _MenuButtonBack;}}

	MenuGameController _MenuGameController;
	public MenuGameController MenuGameController{get{return _MenuGameController;}}

	MenuPopUpController _MenuPopUpController;
	public MenuPopUpController MenuPopUpController{get{return _MenuPopUpController;}}

	MenuUIController _MenuUIController;
	public MenuUIController MenuUIController{get{return _MenuUIController;}}

	MenuXpPopUp _MenuXpPopUp;
	/// <summary>
	/// Same on-demand scene search as ReloadProgressController: cached once found, searched again
	/// on each read while missing.
	/// </summary>
	public MenuXpPopUp MenuXpPopUp{get{
		if (_MenuXpPopUp != null) {
			return _MenuXpPopUp;
		}
		return _MenuXpPopUp = FindObjectOfType <MenuXpPopUp> ();
	}}

	StagePointersProgress _StagePointersProgress;
	public StagePointersProgress StagePointersProgress{get{return _StagePointersProgress;}}

	MenuLevelBtHome _MenuLevelBtHome;
	public MenuLevelBtHome MenuLevelBtHome{get{return _MenuLevelBtHome;}}

	MenuLevelPlay _MenuLevelPlay;
	public MenuLevelPlay MenuLevelPlay{get{return _MenuLevelPlay;}}

	LeaderboardController _LeaderboardController;
	public LeaderboardController LeaderboardController{get{return _LeaderboardController;}}

	MagazineController _MainMagazineController;
	/// <summary>
	/// Both magazine references are set from outside through their setters; CheckScriptsReferences
	/// does not look them up.
	/// </summary>
	public MagazineController MainMagazineController{get{return _MainMagazineController;}set{_MainMagazineController = value;}}

	MagazineController _SpecialMagazineController;
	public MagazineController SpecialMagazineController{get{return _SpecialMagazineController;}set{_SpecialMagazineController = value;}}

	IconGenerator _IconGenerator;
	/// <summary>
	/// Set from outside; nothing in this class assigns it.
	/// </summary>
	public IconGenerator IconGenerator{get{return _IconGenerator;}set{_IconGenerator = value;}}

	MenuManager _MenuManager;
	public MenuManager MenuManager{get{return _MenuManager;}}

	#endregion//*****************************************************
	/// <summary>
	/// Decided in Start. It is false for the menu, intro, post-boss, sure-shot, standalone and
	/// trailer scenes, and true for every other scene name.
	/// </summary>
	public bool isSceneMission{get{return _isSceneMission;}set{_isSceneMission = value;}}
	#region MenuLevelTokensPopUp
	MenuLevelTokensPopUp _MenuLevelTokensPopUp;
	/// <summary>
	/// Built on first read from the TokensPopUpPanel prefab. Unity's null check is also true for a
	/// destroyed object, so a read after the popup is destroyed builds a new one.
	/// </summary>
	public MenuLevelTokensPopUp MenuLevelTokensPopUp{get{
		if (_MenuLevelTokensPopUp == null) {
			SetTokensPopUp ();
		}
		return _MenuLevelTokensPopUp;}}

	/// <summary>
	/// Instantiates the prefab and keeps its MenuLevelTokensPopUp component. The object is neither
	/// parented nor activated here, and a prefab without that component leaves the field null.
	/// </summary>
	void SetTokensPopUp () {
		GameObject prefab = (GameObject)Resources.Load ("TokensPopUpPanel", typeof(GameObject));
		GameObject instance = Instantiate (prefab); 
		_MenuLevelTokensPopUp = instance.GetComponent <MenuLevelTokensPopUp> ();
	}
	#endregion
	#region MenuDailyReward
	MenuDailyReward _MenuDailyReward;
	/// <summary>
	/// Built from the DailyRewardPopUp prefab on first read. StartMissionSelect reads it only when
	/// a daily reward is due.
	/// </summary>
	public MenuDailyReward MenuDailyReward{get{
		if (_MenuDailyReward == null) {
			SetMenuDailyReward ();
		}
		return _MenuDailyReward;}}

	/// <summary>
	/// Same build pattern as SetTokensPopUp, keeping the MenuDailyReward component.
	/// </summary>
	void SetMenuDailyReward () {
		GameObject prefab = (GameObject)Resources.Load ("DailyRewardPopUp", typeof(GameObject));
		GameObject instance = Instantiate (prefab); 
		_MenuDailyReward = instance.GetComponent <MenuDailyReward> ();
	}
	#endregion
	#region AdjustWeightPopUp
	AdjustWeightPopUp _AdjustWeightPopUp;
	/// <summary>
	/// Built from the AdjustWeightPopUp prefab on first read, and rebuilt if the previous instance
	/// was destroyed.
	/// </summary>
	public AdjustWeightPopUp AdjustWeightPopUp{get{
		if (_AdjustWeightPopUp == null) {
			SetAdjustWeightPopUp ();
		}
		return _AdjustWeightPopUp;}}

	/// <summary>
	/// Same build pattern, keeping the AdjustWeightPopUp component.
	/// </summary>
	void SetAdjustWeightPopUp () {
		GameObject prefab = (GameObject)Resources.Load ("AdjustWeightPopUp", typeof(GameObject));
		GameObject instance = Instantiate (prefab); 
		_AdjustWeightPopUp = instance.GetComponent <AdjustWeightPopUp> ();
	}
	#endregion
	#region WeaponBuyNotification
	WeaponBuyNotification _WeaponBuyNotification;
	/// <summary>
	/// Built from the WeaponBuyNotificationPopUp prefab on first read. StartMissionSelect reads it
	/// when MenuManager reports a count above 0.
	/// </summary>
	public WeaponBuyNotification WeaponBuyNotification{get{
		if (_WeaponBuyNotification == null) {
			SetWeaponBuyNotification ();
		}
		return _WeaponBuyNotification;}}

	/// <summary>
	/// Same build pattern, keeping the WeaponBuyNotification component.
	/// </summary>
	void SetWeaponBuyNotification () {
		GameObject prefab = (GameObject)Resources.Load ("WeaponBuyNotificationPopUp", typeof(GameObject));
		GameObject instance = Instantiate (prefab); 
		_WeaponBuyNotification = instance.GetComponent <WeaponBuyNotification> ();
	}
	#endregion
	#region RatePopUp
	RatePopUp _RatePopUp;
	/// <summary>
	/// Built from the RatePopUp prefab on first read. StartMissionSelect reads it only after the
	/// daily reward and weapon notice checks fail.
	/// </summary>
	public RatePopUp RatePopUp{get{
		if (_RatePopUp == null) {
			SetRatePopUp ();
		}
		return _RatePopUp;}}

	/// <summary>
	/// Same build pattern, keeping the RatePopUp component.
	/// </summary>
	void SetRatePopUp () {
		GameObject prefab = (GameObject)Resources.Load ("RatePopUp", typeof(GameObject));
		GameObject instance = Instantiate (prefab); 
		_RatePopUp = instance.GetComponent <RatePopUp> ();
	}
	#endregion

	/// <summary>
	/// Runs the singleton check, then creates the missing persistent controllers before scanning
	/// the scene, so anything those prefabs add is already present for the first reference scan.
	/// </summary>
	void Awake () {
		if (instance == null) {
			instance = this;
		} else {
			// Removes only this component from a duplicate. Destroy takes effect at the end of the
			// frame, so the remaining Awake steps still run for it.
			Destroy (this);
		}
		myTransform = null;
		InstantiateEveryController ();
		CheckScriptsReferences ();
	}

	/// <summary>
	/// Runs after every Awake in the scene, so this second reference scan also finds components
	/// that other objects created during their own Awake.
	/// </summary>
	void Start () {
		CheckScriptsReferences ();
		if (NullParentController != null) {
			// Moves the NullParentController object 1000 units below the origin.
			NullParentController.GetTransform ().localPosition = new Vector3 (0f, -1000f, 0f);
		}
		// Time.timeScale is global and survives scene loads, so it is reset here to keep a pause
		// or slow motion from the previous scene from carrying over.
		Time.timeScale = 1f;

		// Chooses the start-up routine by exact scene name. The intro, post-boss, sure-shot,
		// standalone and trailer scenes only start their sounds, and any name not listed falls to
		// the default and starts as a mission.
		switch (SceneManager.GetActiveScene ().name) {
		case "Intro":
			_isSceneMission = false;
			StartIntro ();
			break; 
		case "C1_A6_PostBoss":
			_isSceneMission = false;
			StartIntro ();
			break; 
		case "Menu":
			_isSceneMission = false;
			StartMenu ();
			break; 
		case "MissionSelect":
			_isSceneMission = false;
			StartMissionSelect();
			break;  
		case "MenuLevel":
			_isSceneMission = false;
			StartMenuLevel();
			break; 
		case "MenuLevel_SureShot":
			_isSceneMission = false;
			StartIntro ();
			break; 
		case "MenuLevel_Standalone":
			_isSceneMission = false;
			StartIntro ();
			break; 
		case "Trailer":
			_isSceneMission = false;
			StartIntro ();
			break; 
		default:
			_isSceneMission = true;
			StartCoroutine (StartMissions ());
			break; 
		}
		//When you use contgrol NOT MASTER CONTROLLER to start that scene, the Event system is gonna be create by this code
		objTemp = FindObjectOfType (typeof(EventSystem)); 
		if (!objTemp) {
			EventSystemTemp = (GameObject)Resources.Load ("EventSystem", typeof(GameObject)); 
			Instantiate (EventSystemTemp).transform.SetParent (myTransform);
		}
    }
    //Referances involving some scene components that may not existbt the MasterController, but can be called by another script.
    //CheckScriptsReferences can be called directly to set this references in any script.
    void CheckScriptsReferences() {
        //Menu scripts and other scence buttons scripts
        if (_MenuButtonBack == null) { _MenuButtonBack = FindObjectOfType <MenuButtonBack>(); }
        if (_MenuGameController == null) { _MenuGameController = FindObjectOfType <MenuGameController>(); }
        if (_MenuPopUpController == null) { _MenuPopUpController = FindObjectOfType <MenuPopUpController>(); }
        if (_MenuUIController == null) { _MenuUIController = FindObjectOfType <MenuUIController>(); }
        if (_StagePointersProgress == null) { _StagePointersProgress = FindObjectOfType <StagePointersProgress>(); }
        if (_MenuLevelBtHome == null) { _MenuLevelBtHome = FindObjectOfType <MenuLevelBtHome>(); }
        if (_MenuLevelPlay == null) { _MenuLevelPlay = FindObjectOfType <MenuLevelPlay>(); }
        if (_LeaderboardController == null) { _LeaderboardController = FindObjectOfType <LeaderboardController>(); }
		if (_PlayerCharacter == null) { _PlayerCharacter = FindObjectOfType <PlayerCharacter>(); }
        //Mission scripts and other mission components
        if (_GameController == null) { _GameController = FindObjectOfType <GameController>(); }
        if (_UIController == null) { _UIController = FindObjectOfType <UIController>(); }
        if (_ReloadProgressController == null) { _ReloadProgressController = FindObjectOfType <ReloadProgressController>(); }
        if (_TimeController == null) { _TimeController = FindObjectOfType <TimeController>(); }
        if (_TimeControllerHeaders == null) { _TimeControllerHeaders = FindObjectOfType <TimeControllerHeaders>(); }
        if (_ShotController == null) { _ShotController = FindObjectOfType <ShotController>(); }
		if (_InputController == null) { _InputController = FindObjectOfType <InputController>(); }
		if (_GIController == null) { _GIController = FindObjectOfType <GIController>(); }
        if (_NullParentController == null) { _NullParentController = FindObjectOfType <NullParentController>(); }
        if (_SubtitleController == null) { _SubtitleController = FindObjectOfType <SubtitleController>(); }
        if (_SubtitleController == null) { _SubtitleController = FindObjectOfType <SubtitleController>(); }
        if (_StarBarController == null) { _StarBarController = FindObjectOfType <StarBarController>(); }
        if (_AvailableWeapons == null) { _AvailableWeapons = FindObjectOfType <AvailableWeapons>(); }
        if (_AvailableItems == null) { _AvailableItems = FindObjectOfType <AvailableItems>(); }
        if (_EnemyWeaponsPooler == null) { _EnemyWeaponsPooler = FindObjectOfType <EnemyWeaponsPooler>(); }
        if (_EnemyPooler == null) { _EnemyPooler = FindObjectOfType <EnemyPooler>(); }
        if (_HostagePooler == null) { _HostagePooler = FindObjectOfType <HostagePooler>(); }
        if (_MenuSettingsController == null) { _MenuSettingsController = FindObjectOfType <MenuSettingsController>(); }
        if (_GameOverController == null) { _GameOverController = FindObjectOfType <GameOverController>(); }
        if (_PlayerProgressBarController == null) { _PlayerProgressBarController = FindObjectOfType <PlayerProgressBarController>(); }
        if (_SoundControllerRepository == null) { _SoundControllerRepository = FindObjectOfType <SoundControllerRepository>(); }
        if (_TutorialsControllerRepository == null) { _TutorialsControllerRepository = FindObjectOfType <TutorialsControllerRepository>(); }
        if (_SceneEventsController == null) { _SceneEventsController = FindObjectOfType <SceneEventsController>(); }
        if (_TargetRealtimeFollow == null) { _TargetRealtimeFollow = FindObjectOfType <TargetRealtimeFollow>(); }
        if (_SureShotIdleController == null) { _SureShotIdleController = FindObjectOfType <SureShotIdleController>(); }
        if (_SlowMotionController == null) { _SlowMotionController = FindObjectOfType <SlowMotionController>(); }
        if (_BOSSController == null) { _BOSSController = FindObjectOfType <BOSSController>(); }
        if (_CameraShake == null) { _CameraShake = FindObjectOfType <CameraShake>(); }
        if (_InterfaceBlocker == null) { _InterfaceBlocker = FindObjectOfType <InterfaceBlocker>(); }
        if (_PlayerCharacter == null) { _PlayerCharacter = FindObjectOfType <PlayerCharacter>(); }
        if (_LookAtTargetPLAY == null) { _LookAtTargetPLAY = FindObjectOfType <LookAtTargetPLAY>(); }
        if (_AvatarController == null) { _AvatarController = FindObjectOfType <AvatarController>(); }
        if (_ScoreBoardController == null) { _ScoreBoardController = FindObjectOfType <ScoreBoardController>(); }
        if (_ItemDropController == null) { _ItemDropController = FindObjectOfType <ItemDropController>(); }
        if (_ActionDictionary == null) { _ActionDictionary = FindObjectOfType <HumanActionDictionary_BHV>(); }
        if (_CrosshairUIPooler == null) { _CrosshairUIPooler = FindObjectOfType <CrosshairUIPooler>(); }
    }
    //Controllers that are nof found in the ShootOutGame at the start of any scene.
    //That happens beacuse some scenes dont load a specific character, and this scene doesnt inicialize the missions script that called those controllers 
    void InstantiateEveryController() {
        if (!SavedDataController.instance) {
            SavedDataControllerTemp = (GameObject)Resources.Load ("SavedDataController", typeof(GameObject));
            Instantiate (SavedDataControllerTemp).transform.SetParent (myTransform);
        }
        if (!IconGenerator.instance) {
            IconGeneratorTemp = (GameObject)Resources.Load ("IconGenerator", typeof(GameObject));
            Instantiate (IconGeneratorTemp).transform.SetParent (myTransform);
        }
		if (!SoundController.instance) {
			SoundControllerTemp = (GameObject)Resources.Load ("SoundController", typeof(GameObject));
			Instantiate (SoundControllerTemp).transform.SetParent (myTransform);
		}

		if (!GunsController.instance) {
			GunsControllerTemp = (GameObject)Resources.Load ("GunsController", typeof(GameObject));
			Instantiate (GunsControllerTemp).transform.SetParent (myTransform);
		}
		if (!AdsController.instance) {
			AdsControllerTemp = (GameObject)Resources.Load ("AdsController", typeof(GameObject));
			Instantiate (AdsControllerTemp).transform.SetParent (myTransform);
		}
		if (!InternetController.instance) {
			InternetControllerTemp = (GameObject)Resources.Load ("InternetController", typeof(GameObject));
			Instantiate (InternetControllerTemp).transform.SetParent (myTransform);
		}
		if (!TextController.instance) {
			TextControllerTemp = (GameObject)Resources.Load ("TextController", typeof(GameObject));
			Instantiate (TextControllerTemp).transform.SetParent (myTransform);
		}
		if (!StoreController.instance) {
			StoreControllerTemp = (GameObject)Resources.Load ("StoreController", typeof(GameObject));
			Instantiate (StoreControllerTemp).transform.SetParent (myTransform);
		}
		if (!PlayerLevelController.instance) {
			PlayerLevelControllerTemp = (GameObject)Resources.Load ("PlayerLevelController", typeof(GameObject));
			Instantiate (PlayerLevelControllerTemp).transform.SetParent (myTransform);
		}
		if (!FXLoadingAnimationController.instance) {
			LoadingAnimationTemp = (GameObject)Resources.Load ("LoadingAnimation", typeof(GameObject));
			Instantiate (LoadingAnimationTemp).transform.SetParent (myTransform);
		}
		if (!TutorialsController.instance) {
			TutorialsControllerTemp = (GameObject)Resources.Load ("TutorialsController", typeof(GameObject));
			Instantiate (TutorialsControllerTemp).transform.SetParent (myTransform);
		}
		if (!InventoryController.instance) {
			InventoryControllerTemp = (GameObject)Resources.Load ("InventoryController", typeof(GameObject));
			Instantiate (InventoryControllerTemp).transform.SetParent (myTransform);
		}
		if (!ErrorMessageController.instance) {
			ErrorMessageControllerTemp = (GameObject)Resources.Load ("ErrorMessageController", typeof(GameObject));
			// ErrorMessageController is the one prefab here that gets no SetParent call.
			Instantiate (ErrorMessageControllerTemp);
		}
		if (!AnalyticsController.instance) {
			AnalyticsControllerTemp = (GameObject)Resources.Load ("AnalyticsController", typeof(GameObject));
			Instantiate (AnalyticsControllerTemp).transform.SetParent (myTransform);
		}
		if (!PushNotificator.instance) {
			PushNotificatorTemp = (GameObject)Resources.Load ("PushNotificator", typeof(GameObject));
			Instantiate (PushNotificatorTemp).transform.SetParent (myTransform);
		}
		if (!UserConfigController.instance) {
			UserConfigControllerTemp = (GameObject)Resources.Load ("UserConfigController", typeof(GameObject));
			Instantiate (UserConfigControllerTemp).transform.SetParent (myTransform);
		}
		if (!DevDebugger.instance) {
			DevDebuggerCanvasTemp = (GameObject)Resources.Load ("DevDebuggerCanvas", typeof(GameObject));
			Instantiate (DevDebuggerCanvasTemp).transform.SetParent (myTransform);
		}
	}

	/// <summary>
	/// Intro-type scenes only start the sounds of the scene's SoundControllerRepository.
	/// </summary>
	void StartIntro (){
		SoundControllerRepository.MasterControllerStart ();
	}

	/// <summary>
	/// Builds the menu UI, then queues popups. A new level queues the XP popup first. After that a
	/// daily reward wins over tutorials, and tutorials win over the ad item, special sale and
	/// weapon notice, which can all be queued together. OpenMainScreen is always queued last. For
	/// example, a new level plus a daily reward gives [NewLevelAchieved, ActivateDailyRewardPopUp,
	/// OpenMainScreen], and only NewLevelAchieved runs now.
	/// </summary>
	void StartMenu (){
		//Start necessary SoundControllers for MenuLevel//********************************************
		SoundControllerRepository.MasterControllerStart();
		//Start necessary TutorialsControllers//********************************************
		instance.TutorialsControllerRepository.SetSceneTutorials ();
        InventoryController.instance.StartMenu();
        MenuSettingsController.MainMenuChecks ();
		MenuUIController.InstantiateEquipmentContainers ();
		MenuUIController.FirstUpdateElements ();
		MenuUIController.TurnOffScreensAndModels ();
        // An artificialIntelligence level above 0 hands the menu to the SureShotIdleController
        // getter, which creates that controller if the scene lacks one.
        if (PlayerLevelController.artificialIntelligence > 0) {
			SureShotIdleController.StartMenuInteraction();
		}
		if (PlayerLevelController.instance.CheckNewLevelAchieved ()) {
			MenuPopUpController.InstantiateMenuXpPopUp ();
			listEvents.Add (PlayerLevelController.instance.NewLevelAchieved);
		}
		if (InventoryController.instance.CheckDailyReward()) {
			MenuPopUpController.InstantiateDailyReward ();
			listEvents.Add (MenuUIController.ActivateDailyRewardPopUp);
		} else if (TutorialsController.instance.SetPresentedTutorials()) {
			// Both blockers are raised before the queued tutorial action runs, so the menu cannot
			// be used until the tutorial takes over.
			TutorialsController.instance.SetInterfaceBlocker2DActive (true);
			TutorialsController.instance.SetInterfaceBlocker3DActive (true);
			listEvents.Add (ShowTutorialMenu);
		} else {
			if (InventoryController.instance.CheckItemByAdsRandom()) {
				MenuPopUpController.InstantiateMenuRewardEquippablePopUp ();
				listEvents.Add (ShowItemsByAds);
			}
			if (StoreController.instance.CheckSpecialSale()){
				MenuPopUpController.InstantiateSpecialSale ();
				listEvents.Add (StoreController.instance.SetSpecialSale);
			}
			if (MenuUIController.CheckWeaponBuyNotice ()) {
				MenuPopUpController.InstantiateWeaponBuyNotice ();
				listEvents.Add (MenuUIController.OpenWeaponBuyNotice);
			}
		}
		listEvents.Add (MenuUIController.OpenMainScreen);
		ExecuteEvents ();
	}
	/// <summary>
	/// Sets up the level map. AI mode takes precedence over mission auto-select, and tutorials are
	/// not shown while auto-select is on. Unlike StartMenu it queues nothing and starts the
	/// tutorial directly.
	/// </summary>
	void StartMenuLevel (){
		//Start necessary SoundControllers for MenuLevel//********************************************
		SoundControllerRepository.MasterControllerStart();      
		InventoryController.instance.StartMenuLevel();
		//Start necessary TutorialsControllers//********************************************
		instance.TutorialsControllerRepository.SetSceneTutorials ();
		MenuLevelPlay.CustomStart ();
		MenuLevelPlay.CheckRatePopUp ();
		StagePointersProgress.ActionStart ();
		if (PlayerLevelController.artificialIntelligence > 0) {
			SureShotIdleController.StartMenuLevelInteraction ();
		} else if (PlayerLevelController.instance.missionAutoSelect) {
			SureShotIdleController.StartMenuLevelAutoSelect ();
		}
		// SetPresentedTutorials is evaluated first, so it runs even when auto-select is on; only
		// whether the tutorial is shown depends on missionAutoSelect.
		if (TutorialsController.instance.SetPresentedTutorials() && !PlayerLevelController.instance.missionAutoSelect) {
			InterfaceBlocker.Activate ();
			TutorialsController.instance.SetInterfaceBlocker2DActive (true);
			// The 2D blocker is on and the 3D one off for this scene, and the stage pointers stop
			// updating their colliders while the tutorial shows.
			TutorialsController.instance.SetInterfaceBlocker3DActive (false);
			StagePointersProgress.SetDontUpdateColliders (true);
			ShowTutorialMenuLevel ();
		}		
	}
	/// <summary>
	/// Creates the MenuManager before its checks read MenuManager.instance. At most one popup is
	/// queued, checked in the order daily reward, weapon buy notice count above 0, rate popup.
	/// Reading the matching property builds that popup from Resources.
	/// </summary>
	void StartMissionSelect (){
		//Start necessary SoundControllers for MenuLevel//********************************************
		SoundControllerRepository.MasterControllerStart();
        //MenuManagers
        InstantiateMenuManager ();
		if (PlayerLevelController.artificialIntelligence > 0) {
			SureShotIdleController.StartMissionSelectInteraction ();
		}
		if (InventoryController.instance.CheckDailyReward()) {
			listEvents.Add (MenuDailyReward.OpenPopUp);
		} else if (MenuManager.instance.CheckWeaponBuyNotice () > 0) {
			listEvents.Add (WeaponBuyNotification.OpenPopUp);
		} else if (MenuManager.instance.CheckRatePopUp ()) {
			listEvents.Add (RatePopUp.OpenPopUp);
		}
		ExecuteEvents ();
	}
	/// <summary>
	/// Public so other code can make sure a MenuManager exists; it does nothing when one is already
	/// registered.
	/// </summary>
	public void InstantiateMenuManager () {
		if (!MenuManager.instance) {
			MenuManagerTemp = (GameObject)Resources.Load ("MenuManager", typeof(GameObject));
			Instantiate (MenuManagerTemp).transform.SetParent (myTransform);
		}
	}

	/// <summary>
	/// Runs as a coroutine so it can wait: one frame first, then every frame while the loading
	/// animation still reports a next-scene load. Only then does it count the play, start sound,
	/// tutorials, rails, crosshairs and AI, start the level timer, fire the MissionStarts item
	/// events and lower the camera settings.
	/// </summary>
	IEnumerator StartMissions(){
		yield return null;
		MenuSettingsController.LateChecks (); //This check need to be done after the subtitles are gone
		//WAITING FOR LOAD SCRIPT
		if (FXLoadingAnimationController.instance) {
			while (FXLoadingAnimationController.instance.GetCalledLoadNextScene ()) {
				yield return null;
			}
		}
		// Adds one play to the current mission's save each time a mission scene gets past the
		// loading wait.
		PlayerLevelController.instance.GetCurrentMissionSave ().timesPlayed++;
		InventoryController.instance.StartMissions(); 

		//Start necessary SoundControllers//********************************************
		if (SoundControllerRepository) {
			SoundControllerRepository.MasterControllerStart();
		}

		//Start necessary TutorialsControllers//********************************************
		if (instance.TutorialsControllerRepository) {
			instance.TutorialsControllerRepository.SetSceneTutorials ();
			//tutorial controller is disabling the blockers
			TutorialsController.instance.SetInterfaceBlocker2DActive (true);
			TutorialsController.instance.SetInterfaceBlocker3DActive (true);
		}

		// Rails interactions and demo idle mode need a GameController; without one both are
		// skipped.
		if (GameController != null) {
			GameController.SetRailsInteractions (true);

			// The SureShotIdleController getter builds the controller when it is missing, so in a
			// demo scene idle mode is set on either the found or a new instance.
			if (SureShotIdleController != null && GameController.GetDemoScene ()) {
				SureShotIdleController.SetIdleMode (true);
			}
		}		
		//Ready
		CrosshairUIPooler.Populate ();

		// A flag left by DevDebugger before a restart turns on AI level 1 playing as a real
		// player, then clears itself so that only this mission start sees it.
		if (DevDebugger.instance.aiControlActiveBeforeStartOver) { 
			PlayerLevelController.artificialIntelligence = 1;
			PlayerLevelController.playsAsRealPlayer = true;
			DevDebugger.instance.aiControlActiveBeforeStartOver = false; //Reset for next time
		}
		// In AI mode the player is invincible unless playsAsRealPlayer is set; for example, after
		// the DevDebugger flag above has run, playsAsRealPlayer is true, so invincibility is
		// turned off. Slow motion stays locked for the whole mission.
		if (PlayerLevelController.artificialIntelligence > 0) {
			SureShotIdleController.SetArtificialIntelligenceActive (true, PlayerLevelController.artificialIntelligence);
			GameController.SetDeveloperInvincibility (!PlayerLevelController.playsAsRealPlayer);
			SlowMotionController.SetForceBlockSlowMotion(true); //LOCKING SLOW MOTION
			//pleas for logging how the last player ai played this time
			SureShotIdleController.log_item0_key = PlayerPrefs.GetString ("PLR_Slot_0", string.Empty);
			SureShotIdleController.log_item1_key = PlayerPrefs.GetString ("PLR_Slot_1", string.Empty);
			SureShotIdleController.log_item2_key = PlayerPrefs.GetString ("PLR_Slot_2", string.Empty);
		}
		// The level timer starts only after the loading wait and the setup above, so none of that
		// time happens while the timer is running.
		TimeController.StartCountingTimeOnLevel ();
		// Highlighting runs before the same MissionStarts event is used to apply the items.
		instance.AvailableItems.HighlightItems (ItemsProperties.Events.MissionStarts);//Highlight items that start in mission start
		instance.AvailableItems.UseItemsAtEvents (ItemsProperties.Events.MissionStarts);
		//Cameras Settings
		SetCamerasLowSettings ();
	}
	//Subscribing Voids to this numbered List
	public void ExecuteEvents () {
		if (eventIndex < listEvents.Count) { //verifies if there is anymore events left in the list
			listEvents [eventIndex] ();
			eventIndex++;
		}		
	}
	//List Events on Menu Scene
	void ShowTutorialMenu () {
		//fisrt set the ui to the upgrade screen to justify the pointing in the btBack
		MenuUIController.TabStatsAction();
		//blocker
		MenuPopUpController.SetInterfaceBlockerActive (true);
		StartCoroutine (ShowTutorialDelayed(1f));
	}
	/// <summary>
	/// Called directly by StartMenuLevel; the wait is 1.5 seconds.
	/// </summary>
	void ShowTutorialMenuLevel () {
		StartCoroutine (ShowTutorialDelayed(1.5f));
	}
	/// <summary>
	/// WaitForSeconds counts scaled time. Start set the time scale to 1, so the wait lasts the
	/// given seconds unless the time scale changes in the meantime.
	/// </summary>
	IEnumerator ShowTutorialDelayed (float newTime) {
		yield return new WaitForSeconds (newTime);
		TutorialsController.instance.ExecuteTutorialEvents (true);
	}
	/// <summary>
	/// Stores the current mission play count in encrypted prefs before the popup opens.
	/// </summary>
	void ShowItemsByAds () {
		PlayerPrefsEncrypted.SetInt ("PLR_timesPlayedTemp", InventoryController.instance.GetMissionTimesPlayed());
		MenuUIController.ShowItemByAdsPopUp ();
	}

	//Delete All datacongroller scripts to restart the game
	public void DeleteAllData () {
		CloudSaveController.instance.CloudSaveLogOut (); //Desconected the device from cloud service
		//cleaning every dont destroy controllers from the os folder
		UserConfigController.instance.ResetToDefault();
		PlayerPrefs.DeleteAll();
		SavedDataController.instance.DeleteGameData();
		DeleteAllDontDestroyGameObjects (true);
		SceneManager.LoadScene("SceneLoader");
	}
	//Delete All Controllers scripts in the scene
	public void DeleteAllDontDestroyGameObjects () {
		DeleteAllDontDestroyGameObjects (false);
	}
	/// <summary>
	/// Tears down the persistent controllers through each one's DeleteGameObject. The Ads,
	/// Internet, Store, ErrorMessage, Analytics, PushNotificator and DevDebugger controllers are
	/// not among them. forceDelete also removes SavedDataController and IconGenerator.
	/// </summary>
	public void DeleteAllDontDestroyGameObjects (bool forceDelete) {
		SoundController.instance.DeleteGameObject ();
		GunsController.instance.DeleteGameObject ();
		TextController.instance.DeleteGameObject ();
		PlayerLevelController.instance.DeleteGameObject ();
		FXLoadingAnimationController.instance.DeleteGameObject ();
		TutorialsController.instance.DeleteGameObject ();
		InventoryController.instance.DeleteGameObject ();
		UserConfigController.instance.DeleteGameObject ();

		if (forceDelete) {
			DraveZo.SavedDataController.instance.DeleteGameObject();
			DraveZo.IconGenerator.instance.DeleteGameObject();
		}
	}
	/// <summary>
	/// Deletes the default set, then runs InstantiateEveryController, which recreates each
	/// controller whose static instance now reads as missing.
	/// </summary>
	public void ResetAllDontDestroyGameObjects () { 
		DeleteAllDontDestroyGameObjects ();
		InstantiateEveryController ();
	}
	//Setters and Getters//********************************************
	public void UpdateBossProgress () {
		if (BOSSController != null) {
			bossProgressTemp = BOSSController.GetNormalizedLife();
		}
	}
	public float GetBossProgress () {
		return bossProgressTemp;
	}

	/// <summary>
	/// Gathers every camera under the root objects of all loaded scenes, inactive ones included. It
	/// lifts all depths so that none stays negative, turns on occlusion culling, turns off HDR and
	/// MSAA, and removes GUILayer components. Finally it makes sure a main camera exists and clears
	/// it to the skybox.
	/// </summary>
	void SetCamerasLowSettings () {
		//GET EVERY CAMERA
		List <GameObject> rootGameObjects = new List<GameObject>();
		// Loops over every loaded scene, so cameras in additively loaded scenes are included.
		for (int i = 0; i < SceneManager.sceneCount; i++) {
			rootGameObjects.AddRange(SceneManager.GetSceneAt(i).GetRootGameObjects());
		}
		List <Camera> cameraList = new List <Camera> ();
		Camera camTemp; //Temp var to store a list element to sort to the top the depth list
		Camera[] cams;
		for (int i = 0; i < rootGameObjects.Count; i++) {
			GameObject goTemp = rootGameObjects[i];
			cams = goTemp.GetComponentsInChildren<Camera> (true);//Getting deactivated cameras too
			for (int j = 0; j < cams.Length; j++) {
				Camera cam = cams [j];
				cameraList.Add (cam);
			}
		}

		int cameraListSize = cameraList.Count; //avoid getting the same size over and over
		for (int i = 0; i < cameraListSize; i++) {
			Camera cam = cameraList [i];
			if (cam != null) {
				//Sorting depth for all
				if (cam.depth < 0) {
					float depthToAdd = Mathf.Abs (cam.depth);
					cameraListSize = cameraList.Count;
					for (int j = 0; j < cameraListSize; j++) {
						camTemp = cameraList [j];
						camTemp.depth += depthToAdd;
					}
				}
				//SetSettings
				cam.useOcclusionCulling = true; //do culling of hidden objects (rendering performance gain)
				cam.allowHDR = false; //Rendering system (rendering performance gain)
				cam.allowMSAA = false; //Anty alliasing (performance gain)
									   //SetOtherSettings
				if (cam.GetComponent <GUILayer> () != null) {
					Destroy (cam.GetComponent <GUILayer> ());
				}
			}
		}
		// When no camera is tagged MainCamera, the first entry of Camera.allCameras is tagged so
		// that Camera.main returns it. Either way the main camera ends up clearing to the skybox.
		if (!Camera.main) {
			if (Camera.allCameras [0]) {
				Camera.allCameras [0].tag = "MainCamera";	
				Camera.main.clearFlags = CameraClearFlags.Skybox;
			}
		} else {
			Camera.main.clearFlags = CameraClearFlags.Skybox;
		}
	}
}
