/*
 * Runs one mission session: it tracks lives, shields, score and star thresholds, ammo and reload
 * state, pausing and the continue screen, and analytics for the active scene, and it reaches the
 * rest of the game mostly through MasterController.instance and other singleton instances. Start
 * pulls the mission's values from PlayerLevelController and then calls GameStart, which
 * ResetGameValues also reuses to reset a run. Damage flows from EnemyShot into LoseLife, which
 * spends shields before lives. On the last life, control passes to items, the continue screen, an
 * adrenaline revival or GameOverAfterContinueScreen. Each pause path sets Time.timeScale to 0 and
 * saves previousTimeScale for its matching unpause, and MissionComplete ends the session and
 * settles stars, rewards and saved progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


using DraveZo;

public class GameController : MonoBehaviour {
    public const float defaultFOV = 45f;
    /// <summary>
    /// When set, Awake forces a fixed weapon setup, Start adds the demo controller and UI,
    /// GetBlockShooting always reports shooting as blocked, IncrementScore ignores points, the last
    /// life triggers an instant revival, and ButtonProceedAction returns to the Intro scene.
    /// </summary>
    [SerializeField] private bool demoScene;

    #region CHEAT ZONE
    /// <summary>
    /// These inspector switches do not survive into play: GameStart clears developerInvincibility
    /// and infiniteAmmo, and Awake clears TestMobileOnEditor, so only the public setters can turn
    /// the first two on during a run.
    /// </summary>
    [SerializeField] private bool developerInvincibility = false;
    [SerializeField] private bool infiniteAmmo = false;
    [SerializeField] private bool TestMobileOnEditor = false;
    #endregion

    #region SCORE

    /// <summary>
    /// Star thresholds compared against score in StarStats and CHEAT_CompleteMission; Start
    /// overwrites whatever the inspector holds with the current mission's values.
    /// </summary>
    [Header("SCORE")]
    [SerializeField] private int minimumScore, mediumScore, highScore;

    private bool playerIsDead = false;
    private bool returnValue;
    private bool invincible;
    private bool gamePaused = false;
    private bool saverBatteryFull = false;
    private bool lastBulletSpent = false;
    private bool isReloading = false;

    private bool usedAdrenaline = false;
    private bool playerReloadWeapon = false;
    private bool playerUsedSpecialWeapon = false;
    private bool childsDadIsShooting = false;

    /// <summary>
    /// Guards ContinueScreenPause so that, once adrenaline has been used, a second death reaches
    /// GameOverAfterContinueScreen only one time.
    /// </summary>
    private bool calledGameOver = false;

    private int starsAmount = 0;

    private bool blockPause;

    /// <summary>
    /// Starts from the mission override or from the inventory (see ResetLives); GainLife keeps it
    /// within 0 and InventoryController.maxLivesOnMission, while LoseLife simply decrements it.
    /// </summary>
    private int lives;
    private int shields = 0;

    /// <summary>
    /// Count of fast loaders the player holds; each SpendReloadImmediate uses one, and the UI
    /// indicator is switched off once it reaches zero.
    /// </summary>
    private int reloadImmediates;

    private int i;

    private int quantity;

    /// <summary>
    /// Counts characters still expected in the current wave; RemoveActiveCharacter lets the rail
    /// animation continue once it drops to zero or below.
    /// </summary>
    private int charactersOnScene;

    private int recoverCounter;

    /// <summary>
    /// Holds 1 or 0 rather than the real time scale: each pause stores 1 if time was running at any
    /// speed, so a pause taken during slow motion (for example, a scale of 0.3) resumes at 1.
    /// </summary>
    private float previousTimeScale;
    private float disarmMultiplier;
    private int disarmComboCounter;

    private float headshotMultiplier;
    private int headshotComboCounter;
    private int floorLayerMask;

    /// <summary>
    /// Dry-fire counter and the threshold at which the reload tutorial appears; the threshold
    /// starts at 4 in Start and grows by one each time the tutorial is offered.
    /// </summary>
    private int dryShotAttempts;
    private int dryShotLimit;

    private int objsToDestroyCount;
    /// <summary>
    /// Lives granted by the current mission, capped to InventoryController.maxLives in Start; any
    /// value above zero sets overrideLives and replaces the inventory's lives count.
    /// </summary>
    private int livesNewQuantity;

    private float actIDTemp;
    private float playTimeTemp;
    private string eventIDsTemp;
    private string levelNameTemp;

    /// <summary>
    /// Reference to the pending wait started by RemoveActiveCharacter, kept so
    /// StopWaitThenContinueAnimation can cancel it.
    /// </summary>
    private System.Collections.IEnumerator coroutineWaitThenContinueAnimation;

    private UnityEngine.Camera cameraEnvironmentComponent;
    /// <summary>
    /// Floor hit and look-at point reused by GameOverAnimation to stand the player model on the
    /// floor below the environment camera.
    /// </summary>
    private RaycastHit hitTemp_gameover;
    private Vector3 transformTemp_gameover;

    #endregion

    #region INVENTORY

    [Space(20)]
    [SerializeField] private int selectedWeaponIndex = 0;

    /// <summary>
    /// Starts true, so the player cannot fire until ChangeWeapon (after its first call),
    /// ContinueScreenUnPause or SetBlockShooting clears it.
    /// </summary>
    private bool blockShooting = true;
    private bool blockShootingPause = false;

    private int count;
    private int adrenalineAmountTemp;
    private int newStageIDTemp;
    private int playerTotalStarsTemp;

    private int[] itemSlots = new int[InventoryController.maxSlots];

    private int chapterIDTemp;
    private int missionIDTemp;
    private int difficultyIDTemp;
    private int starsAmountRecord;
    private int timesPlayedThisMission;

    private bool playSessionEnded = false;

    private bool usingAdrenaline = false;
    private bool hasAdrenalineEquipped = false;

    /// <summary>
    /// True when the mission defines its own lives; it makes ResetLives and AdrenalineRevival use
    /// livesNewQuantity and turns GainExtraLife into a no-op.
    /// </summary>
    private bool overrideLives;

    /// <summary>
    /// Seconds of damage immunity that LoseLife grants, through Invoke, when a boss controller is
    /// present.
    /// </summary>
    private float invincibilityDuration = 1.45f;

    #endregion

    #region REFERENCES

    [SerializeField] GameObject CameraDying;

    /// <summary>
    /// Characters currently engaged; GetActiveCharacter returns the first one, and
    /// UnloadEveryReference destroys all of them.
    /// </summary>
    [SerializeField] List<GameObject> activeCharacters = new List<GameObject>();

    /// <summary>
    /// Characters that have announced they will shoot, added through IWillShoot and removed through
    /// IWillShootNoMore; NextTarget stops camera tracking when the list is empty.
    /// </summary>
    [SerializeField] List<GameObject> shootQueue = new List<GameObject>();

    [SerializeField] GameObject PlayerCharacterGameObject;
    [SerializeField] GameObject LoadingAnimation;
    [SerializeField] GameObject CharacterThatWillShoot;
    [SerializeField] GameObject CameraEnvironment;
    [SerializeField] GameObject AnimationCamera;

    private GameObject tempActiveCharacter;

    public int skipQueueEnemiesCount = 0;
    public List<HumanController> skipQueueEnemies = new List<HumanController>();
    /// <summary>
    /// Scans only the first skipQueueEnemiesCount entries and returns the index of the first one
    /// whose GetActive is true, or -1 if none is. The count must not exceed the list's length, or
    /// indexing throws.
    /// </summary>
    public int GetSkipQueueEnemiesActive
    {
        get
        {
            for(int i = 0; i < skipQueueEnemiesCount;i++)
            {
                if(skipQueueEnemies[i].GetActive)
                {
                    return i;
                }
            }

            return -1;
        }
    }

    /// <summary>
    /// Event IDs collected through AddEventToAnalytics, formatted into a bracketed list for the
    /// completion and death reports.
    /// </summary>
    List<int> analytics_eventIDsHistory = new List<int>();

    #endregion

    #region SCORE -OLD

    private int score = 0;

    /// <summary>
    /// Points removed when LoseLife(true) costs a life; EnemyShot always passes true.
    /// IncrementScore floors the result at zero.
    /// </summary>
    [SerializeField] private float loseLifeScore = 1000f;

    private int gangsters = 0;
    private int civillians = 0;
    private int brokenObjects = 0;
    private int totalShots = 0;
    private int mainWeaponShots = 0;
    private int specialWeaponShots = 0;
    private int hits = 0;
    private int disarms = 0;
    private int headshots = 0;

    private int playerSeenTimes = 0;
    private int missionMultiplier = 0;

    private int bossHits = 0;

    public const float const_minEnemyAimTime = 0f;
    public const float const_maxEnemyAimTime = 5f;
    public const float const_bonusEnemyAimTime = 100f;

    public const float const_minDelayBetweenShots = .1f;
    public const float const_maxDelayBetweenShots = 5f;
    public const float const_bonusBetweenShots = 100;

    public const float const_headShotMultiplier = 2f;
    public const float const_explosionMultiplier = 5f;
    public const float const_disarmMultiplier = 5f;

    public const float const_specialAnimationBonus = 0f;
    public const float const_hostageLosePointsQuantity = -2000f;

    public const float const_minLife = 2;
    public const float const_maxLife = 5;

    //  BASE
    public const float const_basePoints = 100f;

    public const float const_bodyShot = 300f;
    public const float const_extraShot = 0f;
    public const float const_headShot = 500f;
    public const float const_disarmShot = 650f;
    public const float const_explosionKill = 650f;
    public const float const_environmentKill = 650f;

    public const float const_breakableObjectBonus = 100f;

    //  BONUS
    public const float const_overkillBonus = 0f;
    public const float const_headShotBonus = 0f;
    public const float const_disarmShotBonus = 20f;
    public const float const_piercingKillBonus = 0f;
    public const float const_spreadKillBonus = 0f;
    public const float const_autoKillBonus = 0f;
    public const float const_spreadMassacreBonus = 0f;
    public const float const_autoCarnageBonus = 0f;

    private int[] levelGrade;
    private string stringTemp;

    /// <summary>
    /// Matched with Contains against the active scene name in ButtonProceedAction, so any scene
    /// whose name includes it takes the post-boss route.
    /// </summary>
    private const string bossSceneName = "C1_A6_M1_D";

    /// <summary>
    /// Static, so the name of the last level started survives scene loads and can be read from the
    /// next scene through GetLastLoadedLevel.
    /// </summary>
    static string lastLoadedLevel;

    #endregion

    #region WEAPONS

    [SerializeField] private int mainWeaponAmmo = 0, specialWeaponAmmo = 0;
    [SerializeField] private int specialWeaponAmmoAvailable = 0;
    [SerializeField] private int bulletsRemainingTemp = 0;
    [SerializeField] private int currentWeaponAmmo = 0;
    private int ammoTemp = 0;

    private AudioClip specialShotFire, mainShotFire;

    private bool gunsControllerFirstSet = false;

    /// <summary>
    /// When true, the special weapon cannot be reloaded: SpendShot switches back to the main weapon
    /// on an empty magazine, and ChangeWeapon passes the block on to ShotController. CollectAmmo
    /// clears it.
    /// </summary>
    private bool specialWeaponBlockReload = false;

    /// <summary>
    /// Set by LoseLife whenever damage is actually processed, including when a shield absorbs it,
    /// and read through GetGotShot; it is only reset in Start.
    /// </summary>
    private bool gotShot = false;
    private bool notAHeadshotKill = false;

    #endregion

    #region SCRIPT REFERENCES

    CameraShake cameraShakeScript;

    PlayerCharacter playerCharacterPC;
    Animator playerCharacterAnimator;

    Animator cameraDyingAnimator;
    private Animator animatorTemp;

    private HumanController humanControllerTemp;
    private System.Collections.IEnumerator enemyShootRoutine;

    #endregion

    #region WEAPONS TIMERS -NEW

    /// <summary>
    /// True while the weapon-usage timer is paused; Pause and Resume check it so that nested pause
    /// paths do not stop or restart the timer twice.
    /// </summary>
    private bool timerSelectedWeaponPaused;

    /// <summary>
    /// Exactly one of these is 1 and the other 0, chosen by AutomaticSetWeaponTimer, so
    /// IncrementTimeWithWeapons adds each frame's time to the weapon held.
    /// </summary>
    private float multiplier_mainWeaponSelected;
    private float multiplier_specialWeaponSelected;

    private float timeWithMainWeapon;
    private float timeWithSpecialWeapon;

    private System.Collections.IEnumerator incrementTimeWithWeaponsCoroutine;

    #endregion

    #region LISTS

    /// <summary>
    /// Objects registered through AddObjToObjsToDestroy and destroyed when the continue screen
    /// unpauses.
    /// </summary>
    List<GameObject> ObjsToDestroy = new List<GameObject>();

    #endregion

    #region INIT

    /// <summary>
    /// Resolves the Floor layer index once, for the raycast mask in GameOverAnimation, and prepares
    /// demo weapon preferences before any Start reads them.
    /// </summary>
    void Awake()
    {
        floorLayerMask = LayerMask.NameToLayer("Floor");

        // Forces the editor mobile test off regardless of the inspector value.
        TestMobileOnEditor = false;

        if (demoScene)
        {
            // The demo writes its weapon choice into player prefs, removes the saved special
            // weapon and disables starting with it, so later weapon setup sees this configuration.
            PlayerPrefsEncrypted.SetInt("PLR_mainWeaponIndex", 9);
            PlayerPrefs.DeleteKey("PLR_specialWeaponIndex");
            PlayerPrefsEncrypted.SetInt("PLR_startWithSpecialWeapon", 0);
        }
    }

    /// <summary>
    /// Order matters here: mission thresholds and lives must be read before GameStart, because
    /// ResetLives uses overrideLives and livesNewQuantity. The scene objects found by name
    /// afterwards must exist under exactly these names, or the GetComponent calls that follow
    /// throw.
    /// </summary>
    void Start()
    {
        minimumScore = PlayerLevelController.instance.GetCurrentMissionScore1Star();
        mediumScore = PlayerLevelController.instance.GetCurrentMissionScore2Stars();
        highScore = PlayerLevelController.instance.GetCurrentMissionScore3Stars();

        livesNewQuantity = PlayerLevelController.instance.GetCurrentMissionLives();
        // For example, if the mission asks for more than InventoryController.maxLives, it gets
        // exactly maxLives; a value of 0 or less leaves the inventory's lives in charge.
        livesNewQuantity = livesNewQuantity > InventoryController.maxLives ? InventoryController.maxLives : livesNewQuantity;
        overrideLives = livesNewQuantity > 0 ? true : false;

        mainShotFire = GunsController.instance.GetWeapon(MasterController.instance.AvailableWeapons.GetMainWeaponIndex()).shotFire;

        // A special weapon index of 0 or less means no special weapon, so its shot sound stays
        // unset.
        if (MasterController.instance.AvailableWeapons.GetSpecialWeaponIndex() > 0)
        {
            specialShotFire = GunsController.instance.GetWeapon(MasterController.instance.AvailableWeapons.GetSpecialWeaponIndex()).shotFire;
        }

        GameStart();

        lastLoadedLevel = SceneManager.GetActiveScene().name;

        cameraShakeScript = GetComponent<CameraShake>();

        CameraEnvironment = GameObject.Find("Camera Environment");
        cameraEnvironmentComponent = CameraEnvironment.GetComponent<Camera>();

        PlayerCharacterGameObject = GameObject.Find("Player");
        MasterController.instance.StarBarController.StartBar();

        playerCharacterPC = PlayerCharacterGameObject.GetComponent<PlayerCharacter>();
        playerCharacterAnimator = PlayerCharacterGameObject.GetComponent<Animator>();

        CameraDying = GameObject.Find("CameraDying");
        cameraDyingAnimator = CameraDying.GetComponent<Animator>();

        dryShotAttempts = 0;
        dryShotLimit = 4;
        gotShot = false;
        notAHeadshotKill = false;
        playerReloadWeapon = false;

        if (demoScene)
        {
            // The demo controller prefab is loaded from Resources by name, renamed without the
            // "(Clone)" suffix, and parented to the UI canvas while keeping its local layout
            // (false).
            GameObject demoSureShotController = (GameObject)GameObject.Instantiate(Resources.Load("DemoSureShotController") as GameObject);
            demoSureShotController.name = "DemoSureShotController";
            demoSureShotController.transform.SetParent(MasterController.instance.UIController.GetCanvasTransform(), false);
            MasterController.instance.UIController.SetDemoUI(true);
        }
    }

    /// <summary>
    /// Destroys the characters held in both lists and the shooter, then drops scene references.
    /// humanControllerTemp is a component, so Destroy removes only that component and not its
    /// GameObject.
    /// </summary>
    public void UnloadEveryReference()
    {
        foreach(GameObject go in activeCharacters)
        {
            GameObject.Destroy(go);
        }

        foreach(GameObject go in shootQueue)
        {
            GameObject.Destroy(go);
        }

        activeCharacters.Clear();
        shootQueue.Clear();

        CameraDying = null;

        PlayerCharacterGameObject = null;
        LoadingAnimation = null;
        GameObject.Destroy(CharacterThatWillShoot);
        CharacterThatWillShoot = null;
        CameraEnvironment = null;
        AnimationCamera = null;

        playerCharacterPC = null;
        playerCharacterAnimator = null;

        cameraDyingAnimator = null;
        animatorTemp = null;

        GameObject.Destroy(humanControllerTemp);
        humanControllerTemp = null;
    }

    /// <summary>
    /// Resets per-run state and is called again by ResetGameValues. ResetLives must run before the
    /// UI update, which shows the new lives and shields counts.
    /// </summary>
    void GameStart()
    {
        ResetLives();
        ResetShields();
        ResetDisarmMultiplier();
        ResetHeadshotMultiplier();

        MasterController.instance.UIController.UpdateLives(lives);
        MasterController.instance.UIController.UpdateShields(shields);

        ResetScore();

        blockShooting = true;
        blockShootingPause = false;
        gamePaused = false;

        usedAdrenaline = false;
        usingAdrenaline = false;

        calledGameOver = false;

        // Stores 1 if time is running at any speed, so a later unpause restores normal speed.
        previousTimeScale = Time.timeScale > 0 ? 1 : 0;

        CheckSaverBatteryFull();

        AnalyticsController.instance.Event_StartedStage(SceneManager.GetActiveScene().name, InventoryController.instance.GetPlayerTotalStars(), InventoryController.instance.GetTokensQuantity());

        // Each GameStart counts as a level played for achievements, including restarts through
        // ResetGameValues.
        CloudSaveController.instance.Achievements_IncrementLevels();

        developerInvincibility = false;
        infiniteAmmo = false;
    }
    #endregion

    #region ANALYTICS
    public void AddEventToAnalytics(int eventID)
    {
        analytics_eventIDsHistory.Add(eventID);
    }
    #endregion

    #region RELOAD IMMEDIATES
    public int GetReloadImmediates()
    {
        return reloadImmediates;
    }

    /// <summary>
    /// Adds fast loaders and shows the indicator unconditionally, unlike CheckFastLoaderIndicator,
    /// which also asks ShotController whether a fast loader can be used now.
    /// </summary>
    public void GainReloadImmediates (int newQuantity)
    {
        reloadImmediates += newQuantity;
        MasterController.instance.UIController.SetFastLoaderIndicator(true);
    }

    /// <summary>
    /// Uses one fast loader only if any are held, and then turns the indicator off once none
    /// remain, so a call with zero left only refreshes the indicator.
    /// </summary>
    public void SpendReloadImmediate()
    {
        if (GetReloadImmediates() > 0)
        {
            reloadImmediates--;
            ReloadWithFastLoader();
            CloudSaveController.instance.Achievements_50fastLoaders();
        }

        if (GetReloadImmediates() <= 0)
        {
            MasterController.instance.UIController.SetFastLoaderIndicator(false);
        }
    }

    public void ReloadWithFastLoader()
    {
        SoundController.instance.playBigHeadGrow();
        MasterController.instance.UIController.ReloadWithFastLoader();
    }
    #endregion

    #region CHARACTERS
    public void IncrementPlayerSeenTimes()
    {
        playerSeenTimes++;
    }

    public int GetPlayerSeenTimes()
    {
        return playerSeenTimes;
    }

    public int GetActiveCharactersCount()
    {
        return activeCharacters.Count;
    }

    /// <summary>
    /// Returns the first engaged character, or null when the list is empty.
    /// </summary>
    public GameObject GetActiveCharacter()
    {
        if(GetActiveCharactersCount() > 0)
        {
            return activeCharacters[0];
        }

        return null;
    }

    public GameObject GetCharacterThatWillShoot()
    {
        return CharacterThatWillShoot;
    }

    public void SetCharacterThatWillShoot(GameObject newGameObject)
    {
        CharacterThatWillShoot = newGameObject;
    }

    public bool GetDemoScene()
    {
        return demoScene;
    }

    public bool GetDeveloperInvincibility()
    {
        return developerInvincibility;
    }

    public void SetDeveloperInvincibility(bool newState)
    {
        developerInvincibility = newState;
    }

    public bool GetInfiniteAmmo()
    {
        return infiniteAmmo;
    }

    public void SetInfiniteAmmo(bool newState)
    {
        infiniteAmmo = newState;
    }

    public GameObject GetShootQueue(int index)
    {
        return shootQueue[index];
    }

    public int GetShootQueueCount()
    {
        return shootQueue.Count;
    }

    public bool GetTestMobileOnEditor()
    {
        return TestMobileOnEditor;
    }

    public int GetBulletsRemainingTemp()
    {
        return bulletsRemainingTemp;
    }

    public void SetBulletsRemainingTemp(int newValue)
    {
        bulletsRemainingTemp = newValue;
    }

    /// <summary>
    /// Both checks rely on Unity's object truthiness, so a missing main camera or destroyed UI
    /// controller is skipped instead of throwing.
    /// </summary>
    public void TurnOffCameras()
    {
        if (Camera.main)
        {
            Camera.main.enabled = false;
        }

        if (MasterController.instance.UIController)
        {
            MasterController.instance.UIController.TurnOffScoreBoard();
        }
    }

    #endregion

    #region BIG HEAD
    /// <summary>
    /// Same state change as SetBigHead but without the grow or shrink sound.
    /// </summary>
    public void SetBigHeadMute (bool newState)
    {
        InventoryController.instance.SetBigHeadMode(newState);
    }

    public void SetBigHead(bool newState)
    {
        InventoryController.instance.SetBigHeadMode(newState);

        if (newState)
        {
            SoundController.instance.playBigHeadGrow();
        }
        else
        {
            SoundController.instance.playBigHeadShrink();
        }
    }

    public bool GetBigHead()
    {
        return InventoryController.instance.GetBigHeadMode();
    }
    #endregion

    #region LIVES HANDLING

    private void ResetScore()
    {
        score = 0;
    }

    /// <summary>
    /// The mission override wins over the inventory; both paths also clear invincibility and the
    /// dead flag, which re-enables shooting as far as GetBlockShooting is concerned.
    /// </summary>
    private void ResetLives()
    {
        if (overrideLives)
        {
            lives = livesNewQuantity;
        }
        else
        {
            lives = InventoryController.instance.GetLives();
        }

        invincible = false;
        SetPlayerIsDead(false);
    }

    private void ResetShields()
    {
        shields = 0;
        MasterController.instance.UIController.UpdateShields();
    }
    
    /// <summary>
    /// Ignored when the mission overrides lives. Otherwise it restarts from the inventory's count,
    /// not the current in-mission lives: with 3 in the inventory and 1 left in the mission,
    /// GainExtraLife(1) sets lives to 4.
    /// </summary>
    public void GainExtraLife(int newAmount)
    {
        if(!overrideLives)
        {
            lives = InventoryController.instance.GetLives();
            lives += newAmount;
            MasterController.instance.UIController.UpdateLives();
        }        
    }

    public int GetShields()
    {
        return shields;
    }

    public bool GetGamePaused()
    {
        return gamePaused;
    }
    #endregion

    #region ACTIVE CHARACTERS
    public void IncrementCharactersOnScene(int quantity)
    {
        charactersOnScene += quantity;
    }

    public void DecrementCharactersOnScene()
    {
        charactersOnScene--;
    }

    public int GetCharactersOnScene()
    {
        return charactersOnScene;
    }

    public void AddActiveCharacter(GameObject character)
    {
        activeCharacters.Add(character);
    }

    /// <summary>
    /// When the last expected character leaves, the rail continues after delaySeconds. The count is
    /// checked again after the wait, so characters added in the meantime keep the animation
    /// waiting.
    /// </summary>
    public void RemoveActiveCharacter(GameObject character, float delaySeconds)
    {
        activeCharacters.Remove(character);
        DecrementCharactersOnScene();

        if(GetCharactersOnScene() <= 0)
        {
            coroutineWaitThenContinueAnimation = WaitThenContinueAnimation(delaySeconds);
            StartCoroutine(coroutineWaitThenContinueAnimation);
        }
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so a pause with timeScale 0 holds this wait until play
    /// resumes.
    /// </summary>
    IEnumerator WaitThenContinueAnimation(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        if (GetCharactersOnScene() <= 0)
        {
            NextTarget();
            MasterController.instance.TimeController.ContinueAnimation();
        }
    }
    public void StopWaitThenContinueAnimation()
    {
        if(coroutineWaitThenContinueAnimation != null)
        {
            StopCoroutine(coroutineWaitThenContinueAnimation);
            coroutineWaitThenContinueAnimation = null;
        }
    }

    /// <summary>
    /// Each active character must carry a HumanController. Switching on uses the dedicated
    /// TurnBodyCollidersOn call, and switching off uses TurnBodyCollidersOnOff(false).
    /// </summary>
    public void SetActiveCharactersBodyColliders(bool condition)
    {
        if (condition)
        {
            foreach (GameObject go in activeCharacters)
            {
                go.GetComponent<HumanController>().TurnBodyCollidersOn();
            }
        }
        else
        {
            foreach (GameObject go in activeCharacters)
            {
                go.GetComponent<HumanController>().TurnBodyCollidersOnOff(false);
            }
        }
    }
    #endregion

    #region WEAPONS

    #region ACESSORS

    public int GetCurrentWeaponIndex()
    {
        return selectedWeaponIndex;
    }

    public int GetLives()
    {
        return lives;
    }

    /// <summary>
    /// With infinite ammo the stored count is left unchanged.
    /// </summary>
    public void SetCurrentAmmo(int quantity)
    {
        if (!infiniteAmmo)
        {
            currentWeaponAmmo = quantity;
        }
    }

    /// <summary>
    /// Setting a magazine count also clears the empty and reloading flags, which lets SpendShot and
    /// Reload work again.
    /// </summary>
    public void SetMainAmmo(int quantity)
    {
        mainWeaponAmmo = quantity;
        lastBulletSpent = false;
        isReloading = false;
    }

    public void SetSpecialAmmo(int quantity)
    {
        specialWeaponAmmo = quantity;
        lastBulletSpent = false;
        isReloading = false;
    }

    public void SpecialWeaponEmpty()
    {
        MasterController.instance.ShotController.ChangeWeapon(false);
        MasterController.instance.UIController.ChangeWeaponButtonActive(false);
    }

    public void OverrideStartMainAmmo(int newAmmo)
    {
        MasterController.instance.UIController.OverrideStartMainAmmo(newAmmo);
        mainWeaponAmmo = newAmmo;
        lastBulletSpent = false;
        isReloading = false;
    }
    #endregion

    #region COLLECTABLES
    public void GainShield()
    {
        GainShields(1);
    }

    public void GainShields(int givenQuantity)
    {
        shields += givenQuantity;
        MasterController.instance.UIController.UpdateShields();
    }

    /// <summary>
    /// Plays one sound when the gain would pass the mission cap and another when it fits, then
    /// clamps. For example, with a cap of 5 and 4 lives, GainLife(2) plays the typing sound and
    /// stores 5.
    /// </summary>
    private void GainLife(int quantity)
    {
        if(lives + quantity > InventoryController.maxLivesOnMission)
        {
            SoundController.instance.playTypingText();
        }
        else
        {
            SoundController.instance.playBigHeadGrow();
        }

        lives = Mathf.Clamp(lives + quantity, 0, InventoryController.maxLivesOnMission);
        MasterController.instance.UIController.UpdateLives(lives);
    }

    public void CollectLife()
    {
        GainLife(1);

        MasterController.instance.UIController.CollectLifeEffect();
    }

    /// <summary>
    /// Clears both reload blocks so that a special weapon whose reload had been blocked can reload
    /// again, then refills through the UI by 100.
    /// </summary>
    public void CollectAmmo()
    {
        SetSpecialWeaponBlockReload(false);
        MasterController.instance.ShotController.SetBlockReload(false);
        SoundController.instance.playReloadSoundIn();
        MasterController.instance.UIController.CollectAmmo(100);
    }

    public void CollectCash()
    {
        InventoryController.instance.BuyCurrencyNormal(150);
    }

    public void CollectFastLoader()
    {
        CheckFastLoaderIndicator();
        SoundController.instance.playGetWeapon();
    }

    public void CollectXPBonus()
    {
        InventoryController.instance.BonusPlayerXP(100);
    }
    #endregion

    /// <summary>
    /// Variant used without a score penalty; enemy fire goes through EnemyShot, which passes true.
    /// </summary>
    public void LoseLife()
    {
        LoseLife(false);
    }

    /// <summary>
    /// Damage is ignored, apart from a camera shake and a UI blink, while developer invincibility,
    /// the timed invincibility or DevDebugger content is active. Otherwise items react to damage
    /// first, then a shield absorbs the hit if any remain; only without a shield is a life lost.
    /// </summary>
    public void LoseLife(bool loseScore)
    {
        if (!developerInvincibility && !invincible && !DevDebugger.instance.contentActive)
        {
            MasterController.instance.AvailableItems.HighlightItems(ItemsProperties.Events.OnDamageTaken);
            MasterController.instance.AvailableItems.UseItemsAtEvents(ItemsProperties.Events.OnDamageTaken);

            if (shields > 0)
            {
                shields--;

                MasterController.instance.UIController.LoseOneShield(shields);
                CloudSaveController.instance.Achievements_KevlarUsage();
            }
            else
            {
                if(loseScore)
                {
                    // The penalty is passed as a negative value, and IncrementScore floors the
                    // score at zero and ignores it during cutscenes or demos.
                    IncrementScore(-loseLifeScore);
                }

                // Taking real damage breaks both combos, unless ShotController asks for them to be
                // kept.
                ResetDisarmMultiplier();
                ResetHeadshotMultiplier();

                SoundController.instance.playPlayerSufferingWoman();

                cameraShakeScript.Use(0.3f, 0.2f);

                lives--;

                // Lives still left only update the UI. Reaching zero (or less) runs the death
                // path: boss attacks cancel, the last-life UI plays, and then the demo revives at
                // once while a normal mission hands off to items registered for the PlayerDied
                // event.
                if (lives > 0)
                {
                    MasterController.instance.UIController.LoseOneLife(lives);
                }
                else
                {
                    PlayerLevelController.howManyTimesAIDied++;

                    if(MasterController.instance.BOSSController != null )
                    {
                        MasterController.instance.BOSSController.CancelEveryAttack();
                    }


                    MasterController.instance.UIController.LoseLastLife();

                    if (childsDadIsShooting)
                    {
                        CloudSaveController.instance.Achievements_BeKilledByDad();
                    }

                    if (demoScene)
                    {
                        // In the demo, the game pauses and adrenaline restores lives immediately,
                        // without the continue screen.
                        AdrenalinePause();
                        AdrenalineRevival();
                    }
                    else
                    {
                        MasterController.instance.UpdateBossProgress();

                        MasterController.instance.AvailableItems.HighlightItems(ItemsProperties.Events.PlayerDied);
                        MasterController.instance.AvailableItems.UseItemsAtEvents(ItemsProperties.Events.PlayerDied);
                    }
                }

                // In boss fights, every lost life, including the last, grants invincibility;
                // TurnOffInvincible is invoked by its name as a string, so renaming that method
                // stops invincibility from ending.
                if(MasterController.instance.BOSSController != null)
                {
                    invincible = true;

                    Invoke("TurnOffInvincible", invincibilityDuration);
                }
            }

            gotShot = true;
        }
        else
        {
            cameraShakeScript.Use(0.3f, 0.2f);

            MasterController.instance.UIController.BlinkTakeDamage();
        }
    }

    /// <summary>
    /// Ends the run after the continue screen is declined or unavailable. Timers and shooting stop,
    /// the player is marked dead, the score is stored under PLR_newScore and analytics are sent.
    /// The pause is then lifted before GameOverAnimation, which itself forces timeScale to 1.
    /// </summary>
    public void GameOverAfterContinueScreen()
    {
        actIDTemp = MasterController.instance.TimeController.GetLevelID();
        playTimeTemp = MasterController.instance.TimeController.GetTimeSpentOnLevel();

        eventIDsTemp = "[";

        foreach (int eventID in analytics_eventIDsHistory)
        {
            eventIDsTemp += eventID.ToString() + ", ";
        }

        // Cuts the trailing ", " before closing the bracket: for IDs 3 and 7, "[3, 7, " (length 7)
        // becomes "[3, 7" and then "[3, 7]". The clamp keeps the Substring length from going
        // negative, which would throw.
        eventIDsTemp = eventIDsTemp.Substring(0, (int)Mathf.Clamp(eventIDsTemp.Length - 2, 0f, Mathf.Infinity));

        eventIDsTemp += "]";

        MasterController.instance.TimeController.StopCountingTimeOnLevel();
        MasterController.instance.TimeController.StopCountingTimeGamePlay();
        MasterController.instance.TimeController.ShotControllerOff();

        SetBlockShooting(true);
        SetPlayerIsDead(true);

        PlayerPrefsEncrypted.SetInt("PLR_newScore", score);

        if (MasterController.instance.GameOverController.IsBossMission())
        {
            // Boss missions report 0 as the killer's event ID. Other missions report the shooter's
            // event ID when one is set, or 0 otherwise.
            AnalyticsController.instance.Event_PlayerDied(actIDTemp, playTimeTemp, score, starsAmount, playerTotalStarsTemp, 0);
        }
        else
        {
            AnalyticsController.instance.Event_PlayerDied(actIDTemp, playTimeTemp, score, starsAmount, playerTotalStarsTemp, GetCharacterThatWillShoot() ? GetCharacterThatWillShoot().GetComponent<HumanController>().GetEventID() : 0);
        }
        

        AnalyticsController.instance.Event_WeaponUsage(SceneManager.GetActiveScene().name, "GameOver", MasterController.instance.AvailableWeapons.GetMainWeaponIndex(), mainWeaponShots, timeWithMainWeapon, MasterController.instance.AvailableWeapons.GetSpecialWeaponIndex(), specialWeaponShots, timeWithSpecialWeapon);

        StopSelectedWeaponTimers();

        // Stops the coroutines of the first queued shooter so it does not keep firing during the
        // death animation.
        if (shootQueue.Count > 0)
            shootQueue[0].GetComponent<HumanController>().StopAllCoroutines();

        ContinueScreenUnPause();
        GameOverAnimation();

        MasterController.instance.AvailableItems.HighlightItems(ItemsProperties.Events.GameOver);
        MasterController.instance.AvailableItems.UseItemsAtEvents(ItemsProperties.Events.GameOver);
    }

    /// <summary>
    /// Freezes the boss and records its remaining life, resets slow motion, stops the rail
    /// animation and targets, and points the follow camera at the player's body. It then places the
    /// player model on the floor below the environment camera, facing the follow target at its own
    /// height, and starts the death animations.
    /// </summary>
    private void GameOverAnimation()
    {
        if(MasterController.instance.BOSSController)
        {
            MasterController.instance.BOSSController.enabled = false;
            MasterController.instance.GameOverController.SetBossProgress( MasterController.instance.BOSSController.GetNormalizedLife() );
        }

        MasterController.instance.SlowMotionController.ResetTimeSettings();

        SoundController.instance.playWomenDying();
        SoundController.instance.BGMFadeOut();

        MasterController.instance.TimeController.PauseAnimation();
        MasterController.instance.TimeController.TurnOffMainAnimation();
        MasterController.instance.TimeController.CloseTarges();
        MasterController.instance.TargetRealtimeFollow.SetAutoZoom(false);

        MasterController.instance.TargetRealtimeFollow.SetTrackedObject(playerCharacterPC.bodyCenter);

        //  LookAtTarget
        MasterController.instance.LookAtTargetPLAY.ResetDefaultFOVToInitial();
        MasterController.instance.LookAtTargetPLAY.ResetFOV();
        MasterController.instance.LookAtTargetPLAY.SetHighSpeedTracking();
        MasterController.instance.LookAtTargetPLAY.SetEnable(true);
        //  Disable the Player TRAIL
        MasterController.instance.UIController.Trail_Stop();

        MasterController.instance.UIController.CallStartDeathAnimation();
        MasterController.instance.UIController.StopReloadWarning();
        MasterController.instance.UIController.HideMagazines();

        // The mask 1 << floorLayerMask limits the cast to the Floor layer, with the maximum
        // distance read from const_disarmShotBonus; the hit point is then raised by 0.05 so the
        // model stands just above the floor.
        Physics.Raycast(CameraEnvironment.transform.position, -Vector3.up, out hitTemp_gameover, const_disarmShotBonus, (1 << floorLayerMask));

        PlayerCharacterGameObject.transform.position = hitTemp_gameover.point + Vector3.up * .05f;

        transformTemp_gameover = MasterController.instance.TargetRealtimeFollow.transform.position;
        // Flattening the target's height to the player's keeps LookAt from tilting the model up or
        // down.
        transformTemp_gameover.y = PlayerCharacterGameObject.transform.position.y;
        PlayerCharacterGameObject.transform.LookAt(transformTemp_gameover);

        PlayerCharacterGameObject.SetActive(true);
        cameraDyingAnimator.SetTrigger(AnimatorStrings.hash_t_ANIMATE);

        // Runs the death animation at normal speed no matter what the earlier pause or slow motion
        // left.
        Time.timeScale = 1f;

        MasterController.instance.PlayerCharacter.AnimateDie();

        if (MasterController.instance.GameOverController)
        {
            MasterController.instance.GameOverController.Animate();
        }
    }

    /// <summary>
    /// Waits 2.7 scaled seconds, stops the controller's coroutines, then loads MissionSelect.
    /// </summary>
    IEnumerator GameOverAnimationLastStep()
    {
        yield return new WaitForSeconds(2.7f);

        MasterController.instance.GIController.StopMyCoroutines();
        FXLoadingAnimationController.instance.LoadNextScene("MissionSelect");
    }
    #endregion

    #region RECOVER
    public void RecoverLives(int quantityToRecover)
    {
        GainLife(quantityToRecover);
    }

    /// <summary>
    /// Restores lives one at a time, using real-time waits because the continue screen has
    /// Time.timeScale at 0.
    /// </summary>
    public void RecoverLivesGradually(int quantityToRecover)
    {
        StartCoroutine(RecoverLivesGraduallyRountine(quantityToRecover));
    }

    /// <summary>
    /// After the whoosh and 0.8 real seconds, this starts one delayed gain per life, spaced 0.25 s
    /// apart, and schedules the unpause for quantity * 0.25 + 0.75 s. For 3 lives, gains land at 0,
    /// 0.25 and 0.5 s; the music fades in at 1.0 s and play resumes at 2.0 s.
    /// </summary>
    IEnumerator RecoverLivesGraduallyRountine(int quantityToRecover)
    {
        SoundController.instance.playShortWhoosh();
        yield return CoroutineUtil.WaitForRealSeconds(0.8f);
        SoundController.instance.playAdrenalineShot();

        recoverCounter = 0;
        // recoverCounter is a field, so a second concurrent recovery would restart this count for
        // both.
        while (recoverCounter < quantityToRecover)
        {
            StartCoroutine(RecoverOneLifeDelayed(recoverCounter * .25f));

            recoverCounter++;
        }

        StartCoroutine(DelayedContinueScreenUnPause((quantityToRecover * .25f) + .75f));
    }

    /// <summary>
    /// Each gain adds to the lives present at that moment, so after a death at 0 lives the total
    /// equals the requested quantity, up to the mission cap.
    /// </summary>
    IEnumerator RecoverOneLifeDelayed(float delaySeconds)
    {
        yield return CoroutineUtil.WaitForRealSeconds(delaySeconds);

        GainLife(1);
    }

    /// <summary>
    /// The half-second subtraction brings the music back before play resumes, and the one-second
    /// wait after it completes the delay. usingAdrenaline stays true until the unpause, which lets
    /// Reload run while shooting is still blocked.
    /// </summary>
    IEnumerator DelayedContinueScreenUnPause(float delaySeconds)
    {
        yield return CoroutineUtil.WaitForRealSeconds(delaySeconds - .5f);

        SoundController.instance.BGMFadeIn();

        yield return CoroutineUtil.WaitForRealSeconds(1f);

        ContinueScreenUnPause();

        usingAdrenaline = false;
    }

    /// <summary>
    /// Revives to the mission's lives when it overrides them, otherwise to the inventory's lives
    /// count.
    /// </summary>
    public void AdrenalineRevival()
    {
        if (overrideLives)
        {
            AdrenalineRevival(livesNewQuantity);
        }
        else
        {
            AdrenalineRevival(InventoryController.instance.GetLives());
        }
    }

    /// <summary>
    /// Marks adrenaline as used, so a later death skips the continue screen and goes straight to
    /// game over. It also forces the main weapon and starts a reload; usingAdrenaline is set before
    /// Reload so the reload is not refused by the pause blocks.
    /// </summary>
    public void AdrenalineRevival(int newLivesQuantity)
    {
        usedAdrenaline = true;

        SoundController.instance.BGMFadeOut();

        RecoverLivesGradually(newLivesQuantity);
        usingAdrenaline = true;

        MasterController.instance.UIController.HideContinueScreen();
        MasterController.instance.UIController.AdrenalineEffect();

        if (MasterController.instance.ShotController.GetUsingSpecialWeapon())
        {
            MasterController.instance.ShotController.ChangeWeapon(false);
        }

        Reload();

        CloudSaveController.instance.Achievements_IncrementAdrenaline();

        MasterController.instance.AvailableItems.HighlightItems(ItemsProperties.Events.Revival);
        MasterController.instance.AvailableItems.UseItemsAtEvents(ItemsProperties.Events.Revival);
    }
    #endregion

    #region MISC DAMAGE

    private void TurnOffInvincible()
    {
        invincible = false;
    }
    #endregion

    #region SHOOTING
    /// <summary>
    /// Returns whether a shot was fired. The magazine controllers hold the loaded ammo, and a false
    /// result marks the last bullet as spent and raises a reload prompt. Unless ammo is infinite,
    /// the UI's SpendShot runs on every call that passes the readiness check, even when no shot was
    /// fired.
    /// </summary>
    public bool SpendShot()
    {
        if (!MasterController.instance.UIController.GetWeaponIsReady())
        {
            return false;
        }

        if (MasterController.instance.ShotController.GetUsingSpecialWeapon())
        {
            if (MasterController.instance.SpecialMagazineController.ammoLoaded > 0)
            {
                playerUsedSpecialWeapon = true;
                SoundController.instance.playCustomFireShot(specialShotFire);
                returnValue = true;
                SoundController.instance.resetReloadIndex();
            }
            else
            {
                lastBulletSpent = true;

                // A special weapon that cannot be reloaded shows out-of-ammo on its button and
                // switches back to the main weapon after 0.5; otherwise the player is prompted to
                // reload.
                if (specialWeaponBlockReload)
                {
                    MasterController.instance.UIController.ButtonSpecialOutOfAmmo();
                    MasterController.instance.ShotController.ChangeWeaponButton(0.5f);
                }
                else
                {
                    MasterController.instance.UIController.ReloadWarning();
                }

                returnValue = false;
            }
        }
        else if (MasterController.instance.MainMagazineController.ammoLoaded > 0)
        {
            SoundController.instance.playCustomFireShot(mainShotFire);
            returnValue = true;
            SoundController.instance.resetReloadIndex();

            if (MasterController.instance.MainMagazineController.ammoLoaded == 0)
            {
                lastBulletSpent = true;
                MasterController.instance.UIController.ReloadWarning();
            }
        }
        else
        {
            lastBulletSpent = true;
            MasterController.instance.UIController.ReloadWarning();
            returnValue = false;
        }

        if (!infiniteAmmo)
        {
            MasterController.instance.UIController.SpendShot();
        }

        return returnValue;
    }

    /// <summary>
    /// Each dry fire counts toward the reload tutorial. When the count equals the limit and a
    /// tutorial repository exists, the tutorial is shown instead of the dry-fire feedback. The
    /// reload prompts are skipped only for a special weapon whose reload is blocked.
    /// </summary>
    public void IncreaseDryShotAttempts()
    {
        dryShotAttempts++;

        if (dryShotAttempts == dryShotLimit && MasterController.instance.TutorialsControllerRepository)
        {
            ShowTutorialReloadAfterDryFires();
        }
        else
        {
            SoundController.instance.playDryFire();
            SoundController.instance.playReloadVoice();

            if (!MasterController.instance.ShotController.GetUsingSpecialWeapon() || !specialWeaponBlockReload)
            {
                MasterController.instance.UIController.ReloadWarning();
                MasterController.instance.UIController.ReloadWarningReforced();
            }
        }
    }

    /// <summary>
    /// Resets the count and raises the limit, so with the starting limit of 4 the tutorial is
    /// offered on the 4th dry shot, then after 5 more, then 6. The game pauses only if rail
    /// tutorials are on and the tutorial state update succeeds.
    /// </summary>
    private void ShowTutorialReloadAfterDryFires()
    {
        dryShotAttempts = 0;
        dryShotLimit++;

        if (MasterController.instance.TutorialsControllerRepository.GetShowRailsTutorials() && TutorialsController.instance.SetPresentedTutorialsCustom(0, true))
        {
            TutorialPause();
            TutorialsController.instance.ExecuteTutorialEvents();
        }
    }

    public void SetBlockShooting(bool newState)
    {
        blockShooting = newState;
    }

    public void SetBlockShootingPause(bool newState)
    {
        blockShootingPause = newState;
    }

    /// <summary>
    /// Combines every reason not to fire: a running cutscene, a pause, demo mode, a reload, a
    /// finished session, a dead player, or the explicit block. blockShootingPause is not part of
    /// this check and is read separately through GetBlockShootingPause.
    /// </summary>
    public bool GetBlockShooting()
    {
        if (MasterController.instance.TimeController.CutsceneRolling() || GetGamePaused() || GetDemoScene() || GetIsReloading() || GetPlaySessionEnded() || GetPlayerIsDead() || blockShooting)
        {
            return true;
        }

        return false;
    }

    public bool GetBlockShootingPause()
    {
        return blockShootingPause;
    }

    public void SetSpecialWeaponBlockReload(bool newState)
    {
        specialWeaponBlockReload = newState;
    }

    public int GetMainWeaponAmmo()
    {
        return mainWeaponAmmo;
    }

    public int GetSpecialWeaponAmmo()
    {
        return specialWeaponAmmo;
    }

    public int GetCurrentWeaponAmmo()
    {
        return currentWeaponAmmo;
    }

    public void SetSpecialWeaponAmmoAvailable(int newAmmo)
    {
        specialWeaponAmmoAvailable = newAmmo;
        MasterController.instance.UIController.RefreshSpecialAmmoAvailableText();
    }

    public int GetSpecialWeaponAmmoAvailable()
    {
        return specialWeaponAmmoAvailable;
    }

    /// <summary>
    /// playerReloadWeapon is set even when the reload is refused. Outside an adrenaline revival,
    /// the shooting blocks refuse it; a reload already in progress, a full magazine or, for the
    /// special weapon, no spare ammo also refuse it. Clip sizes are read with index 0 for the main
    /// weapon and 1 for the special.
    /// </summary>
    public void Reload()
    {
        playerReloadWeapon = true;

        if (!usingAdrenaline)
        {
            if (blockShooting || blockShootingPause)
            {
                return;
            }
        }

        if (isReloading)
        {
            return;
        }

        if (MasterController.instance.ShotController.GetUsingSpecialWeapon())
        {
            if (MasterController.instance.SpecialMagazineController.ammoLoaded >= MasterController.instance.ShotController.GetClipSize(1) || MasterController.instance.SpecialMagazineController.ammoExtra <= 0)
            {
                return;
            }
        }
        else if (MasterController.instance.MainMagazineController.ammoLoaded >= MasterController.instance.ShotController.GetClipSize(0))
        {
            return;
        }

        MasterController.instance.UIController.StopReloadWarning();
        // The UI runs the timed reload for ShotController's reload time; isReloading is cleared
        // elsewhere through SetIsReloading or when the magazine is set.
        MasterController.instance.UIController.Reload(MasterController.instance.ShotController.GetReloadTime());

        dryShotAttempts = 0;
        isReloading = true;
    }

    public bool GetIsReloading()
    {
        return isReloading;
    }

    public void SetIsReloading(bool newState)
    {
        isReloading = newState;
    }

    public bool getLastBulletSpent()
    {
        return lastBulletSpent;
    }

    /// <summary>
    /// The first call only runs the UI's initial setup, without sound and without clearing the
    /// shooting block. Later calls switch the UI, unblock shooting and cancel any reload. Every
    /// call then records the active weapon, applies the special weapon's reload block and re-times
    /// weapon usage.
    /// </summary>
    public void ChangeWeapon()
    {
        if (!gunsControllerFirstSet)
        {
            MasterController.instance.UIController.FirstRun();
            gunsControllerFirstSet = true;
        }
        else
        {
            MasterController.instance.UIController.ChangeWeapon();
            SoundController.instance.playChangeWeaponButton();
            blockShooting = false;
            isReloading = false;
        }

        selectedWeaponIndex = MasterController.instance.ShotController.GetActiveWeaponIndex();

        if (MasterController.instance.ShotController.GetUsingSpecialWeapon() && specialWeaponBlockReload)
        {
            MasterController.instance.ShotController.SetBlockReload(true);
        }
        else
        {
            MasterController.instance.ShotController.SetBlockReload(false);
        }

        CheckFastLoaderIndicator();
        AutomaticSetWeaponTimer();
    }

    /// <summary>
    /// The indicator is lit only when at least one fast loader is held and ShotController allows
    /// one to be used right now.
    /// </summary>
    public void CheckFastLoaderIndicator()
    {
        if (GetReloadImmediates() > 0)
        {
            if (MasterController.instance.ShotController.GetAbledToUseFastLoader())
            {
                MasterController.instance.UIController.SetFastLoaderIndicator(true);
            }
            else
            {
                MasterController.instance.UIController.SetFastLoaderIndicator(false);
            }
        }
        else
        {
            MasterController.instance.UIController.SetFastLoaderIndicator(false);
        }
    }
    #endregion

    #region SCORE HANDLING
    /// <summary>
    /// Points are dropped during cutscenes and in the demo. Otherwise the score is floored at zero:
    /// at 500, IncrementScore(-1000) gives 0, while the UI still receives the raw value together
    /// with the new total.
    /// </summary>
    public void IncrementScore(float value)
    {
        if (!MasterController.instance.TimeController.CutsceneRolling() && !demoScene)
        {
            score = (int)Mathf.Max(0f, score + value);
            MasterController.instance.UIController.UpdateScore(value, score);
            MasterController.instance.StarBarController.UpdateStatus();
        }
    }

    public int GetScore()
    {
        return score;
    }

    public int GetGangsters()
    {
        return gangsters;
    }

    public void IncrementGangsters()
    {
        if (!MasterController.instance.TimeController.CutsceneRolling())
        {
            gangsters++;
            CloudSaveController.instance.Achievements_IncrementEnemyKill();
        }
    }

    public int GetCivillians()
    {
        return civillians;
    }

    public void IncrementCivillians()
    {
        civillians++;
    }

    public int GetShots()
    {
        return totalShots;
    }

    /// <summary>
    /// Splits the total by the weapon held at the moment of the shot, for the weapon-usage
    /// analytics.
    /// </summary>
    public void IncrementShots()
    {
        totalShots++;

        if (MasterController.instance.ShotController.GetUsingSpecialWeapon())
        {
            specialWeaponShots++;
        }
        else
        {
            mainWeaponShots++;
        }
    }

    public int GetHits()
    {
        return hits;
    }

    public void IncrementHits()
    {
        hits++;
    }

    public int GetBossHits()
    {
        return bossHits;
    }

    public void IncrementBossHits()
    {
        bossHits++;
    }

    public int GetDisarms()
    {
        return disarms;
    }

    public void IncrementDisarms()
    {
        disarms++;
    }

    public int GetHeadshots()
    {
        return headshots;
    }

    public void IncrementHeadshots()
    {
        headshots++;
    }
    #endregion

    #region SHOOT QUEUE
    public void NextTarget()
    {
        if (shootQueue.Count < 1)
        {
            MasterController.instance.LookAtTargetPLAY.SetEnable(false);
        }
    }

    public void IWillShoot(GameObject character)
    {
        shootQueue.Add(character);
    }

    public void IWillShootNoMore(GameObject character)
    {
        shootQueue.Remove(character);
    }
    #endregion

    #region PAUSE
    public bool GetBlockPause()
    {
        return blockPause;
    }

    public void SetBlockPause(bool newState)
    {
        blockPause = newState;
    }

    /// <summary>
    /// GamePause and GameUnPause act only on a state change, while GamePauseUnpause toggles. All
    /// three refuse while blockPause is set, and GamePauseFunction sets it until its coroutine
    /// finishes, so presses during a transition are ignored.
    /// </summary>
    public void GamePause()
    {
        if (blockPause || gamePaused)
        {
            return;
        }

        gamePaused = true;
        GamePauseFunction();
    }

    public void GameUnPause()
    {
        if (blockPause || !gamePaused)
        {
            return;
        }

        gamePaused = false;
        GamePauseFunction();
    }

    public void GamePauseUnpause()
    {
        if (blockPause)
        {
            return;
        }

        gamePaused = !gamePaused;
        GamePauseFunction();
    }

    private void GamePauseFunction()
    {
        blockPause = true;

        StopCoroutine(DelayedUnPause());
        StopCoroutine(DelayedPause());

        if (gamePaused)
        {
            StartCoroutine(DelayedPause());
        }
        else
        {
            StartCoroutine(DelayedUnPause());
        }
    }

    /// <summary>
    /// Pauses synchronously, without the settings panel and without touching blockPause, and does
    /// nothing during a cutscene or after the session has ended.
    /// </summary>
    public void GamePauseImmediate()
    {
        if (blockPause || playSessionEnded || MasterController.instance.TimeController.CutsceneRolling())
        {
            return;
        }

        gamePaused = true;
        blockShootingPause = true;

        // While paused, the screen may sleep by system setting and the game leaves fullscreen at
        // the configured resolution; DelayedUnPause reverses both.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        Screen.SetResolution(UserConfigController.instance.GetWidthCurrent(), UserConfigController.instance.GetHeightCurrent(), false);

        previousTimeScale = Time.timeScale > 0 ? 1 : 0;
        Time.timeScale = 0f;

        MasterController.instance.UIController.Trail_Stop();
        MasterController.instance.UIController.PauseAnimationImmediate();
        MasterController.instance.UIController.ChangeWeaponButtonEnabled(false);
        MasterController.instance.TimeController.StopCountingTimeOnLevel();
        MasterController.instance.TimeController.StopCountingTimeGamePlay();
        MasterController.instance.CrosshairUIPooler.PauseAndHide();
        SoundController.instance.SetBGMPauseEffect(true);

        PauseSelectedWeaponTimers();
    }

    /// <summary>
    /// Blocks shooting and reloading, stops time, shows the settings panel and pauses the weapon
    /// timers. It waits 0.3 real seconds, because scaled waits would never end at timeScale 0,
    /// before backing up the cameras and allowing another pause toggle.
    /// </summary>
    IEnumerator DelayedPause()
    {
        blockShootingPause = true;
        MasterController.instance.ShotController.SetBlockReload(true);

        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        Screen.SetResolution(UserConfigController.instance.GetWidthCurrent(), UserConfigController.instance.GetHeightCurrent(), false);

        previousTimeScale = Time.timeScale > 0 ? 1 : 0;
        Time.timeScale = 0f;

        MasterController.instance.UIController.Trail_Stop();
        MasterController.instance.SlowMotionController.SetSlowMotionOn(false);
        MasterController.instance.UIController.PauseAnimation();
        MasterController.instance.UIController.ChangeWeaponButtonEnabled(false);
        MasterController.instance.UIController.SetButtonPauseActive(false);
        MasterController.instance.TimeController.StopCountingTimeOnLevel();
        MasterController.instance.TimeController.StopCountingTimeGamePlay();
        SoundController.instance.SetBGMPauseEffect(true);
        MasterController.instance.MenuSettingsController.SetPanelActive(true);
        MasterController.instance.CrosshairUIPooler.PauseAndHide();

        PauseSelectedWeaponTimers();

        yield return CoroutineUtil.WaitForRealSeconds(0.3f);

        MasterController.instance.MenuSettingsController.BackedUpCamerasInactive();

        blockPause = false;

        yield return null;
    }

    /// <summary>
    /// Restores the screen, music and cameras first, then waits 0.06 real seconds before restoring
    /// the time scale and the rest of play. Shooting stays blocked until the end, so a tap on the
    /// closing menu does not fire.
    /// </summary>
    IEnumerator DelayedUnPause()
    {
        SetBlockShootingPause(true);

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Screen.SetResolution(UserConfigController.instance.GetWidthCurrent(), UserConfigController.instance.GetHeightCurrent(), true);

        SoundController.instance.SetBGMPauseEffect(false);
        MasterController.instance.MenuSettingsController.BackedUpCamerasActive();
        MasterController.instance.MenuSettingsController.SceneSnapshotActive(false);
        MasterController.instance.MenuSettingsController.ShowSettingsMainScreen();
        MasterController.instance.MenuSettingsController.SetPanelActive(false);

        yield return CoroutineUtil.WaitForRealSeconds(0.06f);

        Time.timeScale = previousTimeScale;

        MasterController.instance.UIController.Trail_Start();
        MasterController.instance.UIController.ChangeWeaponButtonEnabled(true);
        MasterController.instance.UIController.SetButtonPauseActive(true);

        CheckSaverBatteryFull();

        MasterController.instance.TimeController.StartCountingTimeOnLevel();
        MasterController.instance.TimeController.StartCountingTimeGamePlay();

        SetBlockShootingPause(false);
        ResumeSelectedWeaponTimers();

        MasterController.instance.UIController.UnPauseMagazines();
        MasterController.instance.CrosshairUIPooler.Resume();

        blockPause = false;
        blockShootingPause = false;
        MasterController.instance.ShotController.SetBlockReload(false);

        yield return null;
    }

    /// <summary>
    /// Pause used by tutorials; unlike the other pauses, it stops only the level time count and not
    /// the gameplay time count, and TutorialUnPause restarts only the level count.
    /// </summary>
    public void TutorialPause()
    {
        gamePaused = true;

        previousTimeScale = Time.timeScale > 0 ? 1 : 0;
        Time.timeScale = 0f;

        MasterController.instance.UIController.Trail_Stop();
        blockShootingPause = true;
        MasterController.instance.TimeController.StopCountingTimeOnLevel();

        PauseSelectedWeaponTimers();
    }

    public void TutorialUnPause()
    {
        gamePaused = false;
        blockShootingPause = false;

        Time.timeScale = previousTimeScale;

        MasterController.instance.UIController.Trail_Start();
        MasterController.instance.TimeController.StartCountingTimeOnLevel();

        ResumeSelectedWeaponTimers();
    }

    /// <summary>
    /// The continue screen is offered only once per run and only when an ad is ready. With no ad,
    /// the game is over at once. After adrenaline has been used, a death goes straight to game
    /// over, guarded so it happens only once.
    /// </summary>
    public void ContinueScreenPause()
    {
        if (!usedAdrenaline)
        {
            MasterController.instance.CrosshairUIPooler.PauseAndHide();

            if (AdsController.instance.AdIsReady())
            {
                PauseSelectedWeaponTimers();
                AdrenalinePause();
                MasterController.instance.UIController.ShowContinueScreen();

                if (PlayerLevelController.artificialIntelligence > 0)
                {
                    MasterController.instance.SureShotIdleController.ContinueScreenInteraction();
                }
            }
            else
            {
                GameOverAfterContinueScreen();
            }
        }
        else if (!calledGameOver)
        {
            calledGameOver = true;
            GameOverAfterContinueScreen();
        }
    }

    /// <summary>
    /// Stops time and blocks both kinds of shooting; ContinueScreenUnPause lifts every one of these
    /// blocks.
    /// </summary>
    public void AdrenalinePause()
    {
        gamePaused = true;

        previousTimeScale = Time.timeScale > 0 ? 1 : 0;
        Time.timeScale = 0f;

        MasterController.instance.UIController.Trail_Stop();
        blockShootingPause = true;
        blockShooting = true;

        MasterController.instance.TimeController.StopCountingTimeOnLevel();
        MasterController.instance.TimeController.StopCountingTimeGamePlay();
    }

    /// <summary>
    /// Shared exit from the continue screen and the adrenaline revival: it destroys registered
    /// objects, clears every pause and shooting block, restores the saved time scale and resumes
    /// timers and crosshairs.
    /// </summary>
    public void ContinueScreenUnPause()
    {
        MasterController.instance.PlayerProgressBarController.HideProgressBar();
        DestroyObjsOfObjsToDestroy();

        gamePaused = false;
        blockShootingPause = false;
        blockShooting = false;

        Time.timeScale = previousTimeScale;

        MasterController.instance.UIController.Trail_Start();
        MasterController.instance.TimeController.StartCountingTimeOnLevel();
        MasterController.instance.TimeController.StartCountingTimeGamePlay();
        MasterController.instance.CrosshairUIPooler.Resume();

        ResumeSelectedWeaponTimers();
    }
    #endregion

    #region SCENES
    /// <summary>
    /// The loading animation runs on unscaled time, so it still plays if the scene is left while
    /// Time.timeScale is 0.
    /// </summary>
    public void LoadScene(string sceneToLoad)
    {
        FXLoadingAnimationController.instance.SetAnimatorUpdateMode(AnimatorUpdateMode.UnscaledTime);
        FXLoadingAnimationController.instance.LoadNextScene(sceneToLoad);
    }

    public void LoadScene(string sceneToLoad, bool fadeBGM)
    {
        if (fadeBGM)
        {
            FXLoadingAnimationController.instance.SetAnimatorUpdateMode(AnimatorUpdateMode.UnscaledTime);
            FXLoadingAnimationController.instance.LoadNextScene(sceneToLoad, SoundController.instance.GetBGMAudioSource());
        }
        else
        {
            LoadScene(sceneToLoad);
        }
    }
    #endregion

    #region MULTIPLIERS
    /// <summary>
    /// ShotController can keep the combo across this reset; otherwise both the multiplier and the
    /// combo count return to zero.
    /// </summary>
    public void ResetDisarmMultiplier()
    {
        if (!MasterController.instance.ShotController.GetDontResetDisarmMultiplier())
        {
            disarmMultiplier = 0f;
            disarmComboCounter = 0;
        }
    }

    /// <summary>
    /// The announcer and animation get the combo count before it rises, so the first disarm plays
    /// step 0. The multiplier is capped at 5 and the counter at 5.
    /// </summary>
    public void RaiseDisarmMultiplier()
    {
        SoundController.instance.playComboAnnouncer(disarmComboCounter);
        MasterController.instance.UIController.ComboAnimation(disarmComboCounter, ComboType.Disarm);

        disarmComboCounter++;
        disarmMultiplier++;

        disarmMultiplier = Mathf.Clamp(disarmMultiplier, 0f, 5f);
        disarmComboCounter = Mathf.Clamp(disarmComboCounter, 0, 5);
    }

    public float GetDisarmMultiplier()
    {
        return disarmMultiplier;
    }

    public void ResetHeadshotMultiplier()
    {
        if (!MasterController.instance.ShotController.GetDontResetHeadshotMultiplier())
        {
            headshotMultiplier = 0f;
            headshotComboCounter = 0;
        }
    }

    /// <summary>
    /// Clamp01 keeps the multiplier at 0 or 1: the first headshot makes it 1 and later ones leave
    /// it there, while the combo counter still climbs to 5 for the animation.
    /// </summary>
    public void RaiseHeadshotMultiplier()
    {
        MasterController.instance.UIController.ComboAnimation(headshotComboCounter, ComboType.Headshot);

        headshotComboCounter++;
        headshotMultiplier++;

        headshotMultiplier = Mathf.Clamp01(headshotMultiplier);
        headshotComboCounter = Mathf.Clamp(headshotComboCounter, 0, 5);
    }

    public float GetHeadshotMultiplier()
    {
        return headshotMultiplier;
    }
    #endregion

    #region MENUS
    public string GetLastLoadedLevel()
    {
        return lastLoadedLevel;
    }

    public void LoadMainMenu()
    {
        FXLoadingAnimationController.instance.SetAnimatorUpdateMode(AnimatorUpdateMode.UnscaledTime);
        FXLoadingAnimationController.instance.LoadNextScene("MissionSelect", SoundController.instance.GetBGMAudioSource());
    }

    public void LoadCustomScene(string newScene)
    {
        FXLoadingAnimationController.instance.SetAnimatorUpdateMode(AnimatorUpdateMode.UnscaledTime);
        FXLoadingAnimationController.instance.LoadNextScene(newScene, SoundController.instance.GetBGMAudioSource());
    }
    #endregion

    #region CONFIG
    public bool getSaverBatteryFull()
    {
        return saverBatteryFull;
    }

    /// <summary>
    /// A missing key leaves the current value, which starts as false; only the exact string "FULL"
    /// turns it on.
    /// </summary>
    public void CheckSaverBatteryFull()
    {
        if (PlayerPrefs.HasKey("CFG_SaverBattery"))
        {
            if (PlayerPrefs.GetString("CFG_SaverBattery") == "FULL")
            {
                saverBatteryFull = true;
            }
            else
            {
                saverBatteryFull = false;
            }
        }
    }

    /// <summary>
    /// When the setting has never been stored, it is written as 0 and vibration is off; only a
    /// stored 1 turns it on.
    /// </summary>
    public bool CheckVibrate()
    {
        if (PlayerPrefs.HasKey("CFG_Vibrate"))
        {
            if (PlayerPrefsEncrypted.GetInt("CFG_Vibrate") == 1)
            {
                return true;
            }

            return false;
        }

        PlayerPrefsEncrypted.SetInt("CFG_Vibrate", 0);
        return false;
    }
    #endregion

    #region MISSION END
    /// <summary>
    /// Checks the highest threshold first: with thresholds 1000, 2000 and 3000, a score of 2500
    /// gives 2 stars. Below the minimum, starsAmount keeps its previous value, and the saved star
    /// count is only ever raised.
    /// </summary>
    private void StarStats()
    {
        if (score >= highScore)
        {
            starsAmount = 3;
        }
        else if (score >= mediumScore)
        {
            starsAmount = 2;
        }
        else if (score >= minimumScore)
        {
            starsAmount = 1;
        }

        if (PlayerLevelController.instance.GetCurrentMissionSave().stars < starsAmount)
        {
            PlayerLevelController.instance.GetCurrentMissionSave().stars = starsAmount;
        }
    }

    public int getStarsAmount()
    {
        return starsAmount;
    }

    public bool GetPlayerIsDead()
    {
        return playerIsDead;
    }

    /// <summary>
    /// Marking the player dead also turns off the idle aim helper, hides all crosshairs and cancels
    /// any reload in progress.
    /// </summary>
    private void SetPlayerIsDead(bool newState)
    {
        playerIsDead = newState;

        if (newState)
        {
            if (MasterController.instance.SureShotIdleController)
            {
                MasterController.instance.SureShotIdleController.SetIdleMode(false);
                MasterController.instance.SureShotIdleController.SetThisActive(false);
            }

            MasterController.instance.CrosshairUIPooler.TurnOffAll();
            MasterController.instance.ReloadProgressController.CancelReload();
        }
    }

    private void SetPlaySessionEnded(bool newState)
    {
        playSessionEnded = newState;

        if (newState)
        {
            if (MasterController.instance.CrosshairUIPooler)
            {
                MasterController.instance.CrosshairUIPooler.TurnOffAll();
            }

            if (MasterController.instance.ReloadProgressController)
            {
                MasterController.instance.ReloadProgressController.CancelReload();
            }
        }
    }

    public bool GetPlaySessionEnded()
    {
        return playSessionEnded;
    }

    /// <summary>
    /// Ends the session, which blocks shooting and the immediate pause, and makes the player
    /// invincible. It then settles stars and the best score, unlocks the next stage, pays rewards,
    /// reports analytics and saves. StarStats must run before starsAmountRecord and analytics read
    /// the stars.
    /// </summary>
    public void MissionComplete()
    {
        SetPlaySessionEnded(true);

        MasterController.instance.TimeController.StopCountingTimeOnLevel();
        StopSelectedWeaponTimers();

        MasterController.instance.UIController.StopReloadWarning();
        MasterController.instance.UIController.Trail_Stop();

        invincible = true;

        StarStats();

        playerTotalStarsTemp = InventoryController.instance.GetPlayerTotalStars();

        // The saved best score is only replaced by a higher one.
        if (PlayerLevelController.instance.GetCurrentMissionSave().score < score)
        {
            PlayerLevelController.instance.GetCurrentMissionSave().score = score;
        }

        // Stage progress is recorded only when the side-mission level ID is 1 or less, and only
        // when the next level is beyond the player's current stage.
        if (MasterController.instance.TimeController.GetSideMissionLevelID() <= 1)
        {
            PlayerPrefsEncrypted.SetInt("PLR_newScore", score);

            if (MasterController.instance.TimeController.GetLevelID() + 1 > InventoryController.instance.GetCurrentStage())
            {
                InventoryController.instance.SetCurrentStage(MasterController.instance.TimeController.GetLevelID() + 1);
                newStageIDTemp = MasterController.instance.TimeController.GetLevelID() + 1;

                AnalyticsController.instance.Event_RaisedProgress(newStageIDTemp, playerTotalStarsTemp);
            }
        }

        CalculateMissionXP();
        CalculateMissionCash();

        levelNameTemp = SceneManager.GetActiveScene().name;
        chapterIDTemp = PlayerLevelController.instance.GetCurrentChapter();
        actIDTemp = PlayerLevelController.instance.GetCurrentAct();
        missionIDTemp = PlayerLevelController.instance.GetCurrentMission();
        difficultyIDTemp = PlayerLevelController.instance.GetCurrentDifficult();

        starsAmountRecord = starsAmount;

        // Reports the better of this run's stars and the saved record.
        if (PlayerLevelController.instance.GetCurrentMissionSave().stars > starsAmount)
        {
            starsAmountRecord = PlayerLevelController.instance.GetCurrentMissionSave().stars;
        }

        timesPlayedThisMission = PlayerLevelController.instance.GetCurrentMissionSave().timesPlayed;
        playTimeTemp = MasterController.instance.TimeController.GetTimeSpentOnLevel();

        eventIDsTemp = "[";

        foreach (int eventID in analytics_eventIDsHistory)
        {
            eventIDsTemp += eventID.ToString() + ", ";
        }

        eventIDsTemp = eventIDsTemp.Substring(0, (int)Mathf.Clamp(eventIDsTemp.Length - 2, 0f, Mathf.Infinity));

        eventIDsTemp += "]";

        PostScoresOnline();

        AnalyticsController.instance.Event_CompletedStage(levelNameTemp, chapterIDTemp, actIDTemp, missionIDTemp, difficultyIDTemp, playTimeTemp, score, starsAmount, starsAmountRecord, playerTotalStarsTemp, timesPlayedThisMission, eventIDsTemp);
        AnalyticsController.instance.Event_WeaponUsage(SceneManager.GetActiveScene().name, "CompletedStage", MasterController.instance.AvailableWeapons.GetMainWeaponIndex(), mainWeaponShots, timeWithMainWeapon, MasterController.instance.AvailableWeapons.GetSpecialWeaponIndex(), specialWeaponShots, timeWithSpecialWeapon);

        MasterController.instance.AvailableItems.HighlightItems(ItemsProperties.Events.MissionComplete);
        MasterController.instance.AvailableItems.UseItemsAtEvents(ItemsProperties.Events.MissionComplete);

        DraveZo.SavedDataController.instance.SaveGameData();
    }

    /// <summary>
    /// Reports the scene's XP reward together with the player's current XP to analytics.
    /// </summary>
    private void CalculateMissionXP()
    {
        AnalyticsController.instance.Event_GainedExperience((uint)GetMissionXP(), InventoryController.instance.GetPlayerXP());
    }

    /// <summary>
    /// Pays the scene's cash reward into the inventory, then reports the amount and the new
    /// balance.
    /// </summary>
    private void CalculateMissionCash()
    {
        InventoryController.instance.BuyCurrencyNormal(GetMissionCash());
        AnalyticsController.instance.Event_GainedCurrencyNormal((uint)GetMissionCash(), InventoryController.instance.GetNormalCurrencyAmount());
    }

    /// <summary>
    /// Breaking objects during cutscenes counts for nothing; otherwise each one adds 100 points.
    /// </summary>
    public void IncreaseBrokenObjects()
    {
        if (!MasterController.instance.TimeController.CutsceneRolling())
        {
            brokenObjects++;
            IncrementScore(100f);
            CloudSaveController.instance.Achievements_IncrementBreakObject();
        }
    }

    public int GetMissionXP()
    {
        return PlayerLevelController.instance.GetActiveSceneRewardXP();
    }

    public int GetMissionCash()
    {
        return PlayerLevelController.instance.GetActiveSceneRewardCash();
    }

    public int GetBrokenObjects()
    {
        return brokenObjects;
    }
    #endregion

    #region ENEMIES
    /// <summary>
    /// Requires a shooter to be set, with a HumanController; shooters flagged iSkipQueue do not
    /// start periodic fire here.
    /// </summary>
    public void EnemyStartShooting()
    {
        if (!GetCharacterThatWillShoot().GetComponent<HumanController>().iSkipQueue)
        {
            GetCharacterThatWillShoot().GetComponent<HumanController>().StartPeriodicShoot();
        }
    }

    /// <summary>
    /// Every enemy hit that gets past invincibility and death costs a life or shield and
    /// loseLifeScore points.
    /// </summary>
    public void EnemyShot(GameObject caller)
    {
        if (!invincible && !playerIsDead)
        {
            LoseLife(true);
        }
    }

    /// <summary>
    /// Sets the score to the requested star threshold, sending the UI the difference; values other
    /// than 1 to 3 keep the current score. StopAllCoroutines also ends pause, revival and
    /// weapon-timer coroutines on this component before play is unpaused and the mission is
    /// completed.
    /// </summary>
    public void CHEAT_CompleteMission(int starsQuantity)
    {
        if (!playSessionEnded)
        {
            if (MasterController.instance.BOSSController)
            {
                MasterController.instance.BOSSController.CHEAT_Die();
            }

            switch (starsQuantity)
            {
                case 1:
                    MasterController.instance.UIController.UpdateScore(minimumScore - score, minimumScore);
                    score = minimumScore;
                    break;

                case 2:
                    MasterController.instance.UIController.UpdateScore(mediumScore - score, mediumScore);
                    score = mediumScore;
                    break;

                case 3:
                    MasterController.instance.UIController.UpdateScore(highScore - score, highScore);
                    score = highScore;
                    break;

                default:
                    break;
            }

            StopAllCoroutines();
            GameUnPause();

            MasterController.instance.TimeController.SetSlowMotionAnimation(false);
            MasterController.instance.TimeController.ShotControllerOff();
            MasterController.instance.TimeController.CompleteMission();
            MasterController.instance.TimeController.CloseTarges();
            MasterController.instance.TimeController.PauseAnimation();
        }
    }

    public void ChangeCameraEnvironmentFarDistance(float farDistance)
    {
        cameraEnvironmentComponent.farClipPlane = farDistance;
    }

    public void PostScoresOnline()
    {
        CloudSaveController.instance.PostScore(score, SceneManager.GetActiveScene().name);
        CloudSaveController.instance.PostAccumulatedHighScore(InventoryController.instance.CalculatePlayerAccumulatedHighScore());
    }
    #endregion

    #region WEAPONS TIMERS
    /// <summary>
    /// Points the usage timer at whichever weapon ShotController currently has selected.
    /// </summary>
    public void AutomaticSetWeaponTimer()
    {
        if (MasterController.instance.ShotController.GetUsingSpecialWeapon())
        {
            SetSpecialWeaponTimer();
        }
        else
        {
            SetMainWeaponTimer();
        }
    }

    private void ResetSelectedWeaponTimers()
    {
        timeWithMainWeapon = 0f;
        timeWithSpecialWeapon = 0f;
    }

    /// <summary>
    /// Clears both totals and starts a fresh counting coroutine, replacing any previous one. Its
    /// only caller is ResumeSelectedWeaponTimers, when no coroutine exists.
    /// </summary>
    private void StartSelectedWeaponTimers()
    {
        ResetSelectedWeaponTimers();
        AutomaticSetWeaponTimer();

        if (incrementTimeWithWeaponsCoroutine != null)
        {
            StopCoroutine(incrementTimeWithWeaponsCoroutine);
            incrementTimeWithWeaponsCoroutine = null;
        }

        incrementTimeWithWeaponsCoroutine = IncrementTimeWithWeapons();
        StartCoroutine(incrementTimeWithWeaponsCoroutine);
    }

    /// <summary>
    /// Dropping the reference means the next resume after a pause starts counting again from zero.
    /// </summary>
    private void StopSelectedWeaponTimers()
    {
        if (incrementTimeWithWeaponsCoroutine != null)
        {
            StopCoroutine(incrementTimeWithWeaponsCoroutine);
            incrementTimeWithWeaponsCoroutine = null;
        }
    }

    private void SetMainWeaponTimer()
    {
        multiplier_mainWeaponSelected = 1f;
        multiplier_specialWeaponSelected = 0f;
    }

    private void SetSpecialWeaponTimer()
    {
        multiplier_mainWeaponSelected = 0f;
        multiplier_specialWeaponSelected = 1f;
    }

    /// <summary>
    /// Stops the counting coroutine but keeps its enumerator, so resuming continues from where it
    /// stopped instead of resetting the totals.
    /// </summary>
    private void PauseSelectedWeaponTimers()
    {
        if (!timerSelectedWeaponPaused)
        {
            timerSelectedWeaponPaused = true;

            if (incrementTimeWithWeaponsCoroutine != null)
            {
                StopCoroutine(incrementTimeWithWeaponsCoroutine);
            }
        }
    }

    /// <summary>
    /// Acts only after a pause. It restarts the kept enumerator, or starts fresh timers when none
    /// exists, which is how counting first begins.
    /// </summary>
    private void ResumeSelectedWeaponTimers()
    {
        if (timerSelectedWeaponPaused)
        {
            timerSelectedWeaponPaused = false;

            if (incrementTimeWithWeaponsCoroutine != null)
            {
                StartCoroutine(incrementTimeWithWeaponsCoroutine);
            }
            else
            {
                StartSelectedWeaponTimers();
            }
        }
    }

    public void PauseTimersOnCutscene()
    {
        PauseSelectedWeaponTimers();
    }

    public void ResumeTimersOnCutscene()
    {
        ResumeSelectedWeaponTimers();
    }

    /// <summary>
    /// Adds real frame time to the selected weapon each frame, so slow motion does not shorten the
    /// recorded usage; it runs until stopped from outside.
    /// </summary>
    IEnumerator IncrementTimeWithWeapons()
    {
        while (true)
        {
            timeWithMainWeapon += Time.unscaledDeltaTime * multiplier_mainWeaponSelected;
            timeWithSpecialWeapon += Time.unscaledDeltaTime * multiplier_specialWeaponSelected;

            yield return null;
        }
    }
    #endregion

    #region BOSS
    public void UpdateBossLife(float actualBossLifePercentage)
    {
        MasterController.instance.UIController.UpdateBossLife(actualBossLifePercentage);
    }

    public void BossKilledAnimation()
    {
        StartCoroutine(BossKilledAnimationRoutine());
    }

    /// <summary>
    /// Stops the rail and shooting, then waits 2 scaled seconds before completing the mission.
    /// </summary>
    IEnumerator BossKilledAnimationRoutine()
    {
        MasterController.instance.TimeControllerHeaders.AnimationPause();
        MasterController.instance.TimeControllerHeaders.BlockShooting();
        MasterController.instance.TimeControllerHeaders.CloseTarges();

        yield return new WaitForSeconds(2f);

        MasterController.instance.TimeControllerHeaders.CompleteMission();
    }
    #endregion

    #region SCENE ASSETS
    /// <summary>
    /// Enabling rail interactions outside the demo starts the settings menu update, and every other
    /// case stops it. Pausing is allowed only while interactions are enabled.
    /// </summary>
    public void SetRailsInteractions(bool newState)
    {
        if (newState && !demoScene)
        {
            MasterController.instance.MenuSettingsController.StartUpdateCoroutine();
        }
        else
        {
            MasterController.instance.MenuSettingsController.StopUpdateCoroutine();
        }

        blockPause = !newState;
    }

    /// <summary>
    /// Rebuilds pooled and scene objects before GameStart resets the run's counters.
    /// </summary>
    public void ResetGameValues()
    {
        DestroySceneAssets();
        InstantiateSceneAssets();
        GameStart();
    }

    /// <summary>
    /// Empties the pools and destroys the object named "Moveable", then makes the follow camera
    /// track itself so it does not keep a destroyed target.
    /// </summary>
    public void DestroySceneAssets()
    {
        MasterController.instance.EnemyWeaponsPooler.DePopulate();
        MasterController.instance.EnemyPooler.DePopulate();
        MasterController.instance.HostagePooler.DePopulate();
        MasterController.instance.ShotController.FXDecalPoolerScript.DePopulate();
        MasterController.instance.NullParentController.ClearBrokenGarbage();

        GameObject.Destroy(GameObject.Find("Moveable"));

        MasterController.instance.TargetRealtimeFollow.SetTrackedObject(MasterController.instance.TargetRealtimeFollow.gameObject);
    }

    public void InstantiateSceneAssets()
    {
        MasterController.instance.EnemyWeaponsPooler.Populate();
        MasterController.instance.EnemyPooler.Populate();
        MasterController.instance.HostagePooler.Populate();
        MasterController.instance.ShotController.FXDecalPoolerScript.Populate();

        // Loads the per-scene prefab from Resources and renames it, removing the "(Clone)" suffix,
        // so a later DestroySceneAssets can find it by name.
        GameObject moveable = GameObject.Instantiate(Resources.Load("TutorialPrefabs/" + PlayerLevelController.instance.GetCurrentScene() + "/Moveable")) as GameObject;
        moveable.name = "Moveable";
    }

    public void InstantiateCutscenePrefab()
    {
        // Requires a "CutsceneObjects" object in the scene and a CutsceneReferences component on
        // the prefab, whose references are passed on to TimeControllerHeaders.
        GameObject introCutscene = GameObject.Instantiate(Resources.Load("TutorialPrefabs/" + PlayerLevelController.instance.GetCurrentScene() + "/IntroCutscene"), GameObject.Find("CutsceneObjects").transform) as GameObject;
        introCutscene.name = "IntroCutscene";

        MasterController.instance.TimeControllerHeaders.SetCutsceneReferences(introCutscene.GetComponent<CutsceneReferences>().GetReferences());
    }

    public void DestroyCutscenePrefab()
    {
        GameObject.Destroy(GameObject.Find("IntroCutscene"));
    }

    public void AddObjToObjsToDestroy(GameObject ObjToAdd)
    {
        ObjsToDestroy.Add(ObjToAdd);
    }

    /// <summary>
    /// Destroys from the last entry to the first; the list itself is left as it is.
    /// </summary>
    private void DestroyObjsOfObjsToDestroy()
    {
        objsToDestroyCount = ObjsToDestroy.Count;

        for (int index = objsToDestroyCount - 1; index >= 0; index--)
        {
            GameObject.Destroy(ObjsToDestroy[index]);
        }
    }

    /// <summary>
    /// After a finished session, the game saves to the cloud and then routes: the demo goes to
    /// Intro with a music fade, boss scenes to the post-boss scene, and others to the main menu. A
    /// dead player goes to the main menu without saving, and any other state does nothing.
    /// </summary>
    public void ButtonProceedAction()
    {
        if (playSessionEnded)
        {
            CloudSaveController.instance.SaveToCloud();

            if (GetDemoScene())
            {
                LoadScene("Intro", true);
            }
            else if (SceneManager.GetActiveScene().name.Contains(bossSceneName))
            {
                FXLoadingAnimationController.instance.LoadPostBossScene();
            }
            else
            {
                FXLoadingAnimationController.instance.LoadMainMenu();
            }
        }
        else if (playerIsDead)
        {
            FXLoadingAnimationController.instance.LoadMainMenu();
        }
    }
    #endregion

    #region RETRY
    /// <summary>
    /// Endless tokens skip SpendToken because of the short-circuit. A successful retry updates the
    /// token UI, locks the buttons and reloads the scene after 2 real seconds; without a token, the
    /// purchase pop-up opens instead.
    /// </summary>
    public void RetryMission()
    {
        if(InventoryController.instance.GetEndlessTokens() || InventoryController.instance.SpendToken())
        {
            MasterController.instance.UIController.UpdateTokenQuantity();
            MasterController.instance.UIController.ButtonsInteractable(false);
            MasterController.instance.UIController.TokenAnimate();
            MasterController.instance.CrosshairUIPooler.TurnOffAll();
            StartCoroutine(DelayRetryMission());

            MasterController.instance.MenuLevelTokensPopUp.ClosePopUp();
        }
        else
        {
            MasterController.instance.MenuLevelTokensPopUp.OpenPopUp();
        }
    }

    IEnumerator DelayRetryMission()
    {
        yield return CoroutineUtil.WaitForRealSeconds(2f);

        LoadScene(SceneManager.GetActiveScene().name, true);
    }

    /// <summary>
    /// Passes MAXACTIVECHARACTERS, which is 10, as the argument, then tries the retry again.
    /// </summary>
    public void RecoverAllTokensByCurrencyPremium()
    {
        InventoryController.instance.RecoverAllTokensByCurrencyPremium(MAXACTIVECHARACTERS);

        RetryMission();
    }

    public int MAXACTIVECHARACTERS
    {
        get
        {
            return _MAXACTIVECHARACTERS;
        }
    }
    private const int _MAXACTIVECHARACTERS = 10;
    #endregion

    #region ANIMATION VALUES

    public bool GetGotShot()
    {
        return gotShot;
    }

    public void SetTrueNotAHeadshotKill()
    {
        notAHeadshotKill = true;
    }

    public bool GetNotAHeadshotKill()
    {
        return notAHeadshotKill;
    }

    public bool GetPlayerReloadWeapon()
    {
        return playerReloadWeapon;
    }

    public bool GetPlayerUsedSpecialWeapon()
    {
        return playerUsedSpecialWeapon;
    }

    public void SetChildsDadIsShooting(bool newState)
    {
        childsDadIsShooting = newState;
    }

    #endregion

    /// <summary>
    /// Tells UIController.ComboAnimation which combo is rising; the disarm and headshot combos keep
    /// separate counters.
    /// </summary>
    public enum ComboType
    {
        Disarm = 0,
        Headshot = 1,
    }
}
