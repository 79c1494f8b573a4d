/*
 * Drives the in-game HUD: the score with its pop-up increments, life and shield icons, the two
 * magazine displays and the weapon switch button, reload warnings, combo titles, the boss life
 * bar, the continue-after-death screen with its countdown, and the end-of-session scoreboard with
 * its leaderboard and token area. Awake caches components from the serialized objects and builds
 * the score pop-up ring, and Start binds the main camera and the translated titles. Callers drive
 * it through public methods, and it reads game state back from the controllers on
 * MasterController.instance and from the two MagazineHeader scripts. State shared across calls
 * includes the change-weapon gate, the last shown life and shield counts, the stored countdown
 * enumerator and the animator speeds saved while paused.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityStandardAssets.ImageEffects;
using ArabicSupport;
using UnityEngine.SceneManagement;


/// <summary>
/// The UIController class is responsible for maintaining and regulating all interface elements, specially: 
/// score, missions progress, player health, magazine and end of mission screen.
/// </summary>
public class UIController : MonoBehaviour
{
    [SerializeField]
    //When it's time to change weapons, two magazines (scenes) appear
    private GameObject CanvasUI; //Composed of both magazine/ammunitions scenes
    private delegate void CustomUpdate();
    /// <summary>
    /// Handlers run once per frame from LateUpdate. Awake subscribes the empty Return method first,
    /// so the event is never null when LateUpdate invokes it. Trail_Start and Trail_Stop add and
    /// remove the crosshair follower.
    /// </summary>
    private event CustomUpdate customUpdate;


    [SerializeField]
    private bool enableCrosshair;
    private bool onMobile;

    

    #region MagazineScene
    //Magazine Environment - scene between two magazines, with the same camera as the characters viewer
    [SerializeField]
    private GameObject Magazines;
    [SerializeField]
    private GameObject CameraEnvironment;
    private Camera cameraEnvironmentC;

    [SerializeField]
    private GameObject magazineMain;
    [SerializeField]
    private GameObject magazineSpecial;
    [SerializeField]
    private GameObject weaponButtonCollider;

    //Magazine script of each scene
    private MagazineHeader magazineMainHeader;
    private MagazineHeader magazineSpecialHeader;

    [SerializeField]
    private AnimUIChangeWeapon weaponButtonAUICW;

    /// <summary>
    /// The attribute adds an Inspector context-menu entry on this field that runs ShowScoreBoard in
    /// the editor. Awake sets the field to true, and the first ChangeWeapon that passes its gate
    /// sets it to false.
    /// </summary>
    [ContextMenuItem("ShowScoreBoard", "ShowScoreBoard")]
    public bool firstChangeWeapon = false;
    private Animator magazinesAnimator;

    /// <summary>
    /// Gate for ChangeWeapon. ShowMagazinesAnimation sets it and HideMagazines clears it, so weapon
    /// switches are ignored while the magazines are hidden.
    /// </summary>
    private bool allowChangeWeapon = false;

    [SerializeField]
    private UnityEngine.UI.Text maxWeaponAmmoText;
 
    #endregion


    //In order to keep the UI animation working - Pause, unpause
    [SerializeField]
    private float[] previousAnimatorSpeeds;
    //This element can't have the clicks on any element interpreted - Pause, unpause
    [SerializeField]
    private GameObject UICantClick;
    private Animator uiCantClickAnimator;
    //Avoid the view to view the cinematic pressing on the hud elements
    [SerializeField]
    private GameObject CinematicTarges;
    private Animator cinematicTargesAnimator;

    //Camera center of UI, here is the magazine, score, lifes, etc
    [SerializeField]
    private GameObject CameraUI;
    //Animator of camera center. At the end of the stage
    private Animator cameraUIAnimator;
    private Grayscale cameraUIGrayscaleComponent;
    /// <summary>
    /// Noise effect on the main camera, fetched in Start and toggled together with the fast-forward
    /// icon by SetFastForwardEffect.
    /// </summary>
    private NoiseAndScratches noiseAndStratchesCE;

    //Element used to indicate that is time to shoot
    [SerializeField]
    private GameObject ReloadWarningText;
    [SerializeField]
    //Element used to indicate that must return an ammo to magazine
    private GameObject ReloadWarningReforcedAnimation;
    private Animator reloadWarningReforcedAnimationAnimator;


    [SerializeField]
    private GameObject UIBrokenGlassVFX;
    //Score in display, in this element you can view your total points
    [SerializeField]
    private GameObject ScoreBoard;
    //Vignette in display, in this element you see when the character is close to be killed
    [SerializeField]
    private GameObject Vignette;

    [SerializeField]
    private GameObject fastForwardText;
    [SerializeField]
    private GameObject fastForwardIcon;
    
    /// <summary>
    /// Updates the score text and shows the animated increment.
    /// </summary>
    public void UpdateScore(float incrementValue, float totalValue)
    {
        // The total is truncated to an int and formatted with "n0", which adds culture group
        // separators. For example, 12345.9 shows as 12,345 in an English locale.
        TextController.instance.WriteText(scoreText, ((int)totalValue).ToString("n0"));

        // Any increment that is not positive, including zero, takes the else branch and gets a
        // minus sign and red text.
        signal = "+";
        if(incrementValue > 0)
        {
            colorTemp = Color.green;
        }
        else
        {
            signal = "-";
            colorTemp = Color.red;
        }

        // incrementScoreGameObjects works as a ring of pop-ups. The cursor wraps to 0 after the
        // last slot, so with three objects the fourth and fifth calls reuse slots 0 and 1. An
        // empty array leaves no slot, so the indexing below would throw.
        if (incrementScoreIndex >= incrementScoreGameObjects.Length)
        {
            incrementScoreIndex = 0;
        }

        incrementScoreGameObjects[incrementScoreIndex].SetActive(true);
        incrementScoreAnimators[incrementScoreIndex].SetTrigger(AnimatorStrings.hash_t_RESET);

        // The sign is added by hand and the magnitude is the truncated absolute value. For
        // example, -12.7 becomes (int)-12, then 12, shown as "-12".
        TextController.instance.WriteText(incrementScoreTexts[incrementScoreIndex], signal + (Mathf.Abs((int)incrementValue)).ToString("n0"));
        incrementScoreTexts[incrementScoreIndex].color = colorTemp;

        // The cursor advances after use and the wrap check runs on the next call, so between calls
        // it may equal the array length.
        incrementScoreIndex++;
    }

    #region FatherReloadArea
    //Fast loader icon within charging canon, a prize for completing the mission withtout any miss
    [SerializeField]
    private GameObject FastLoaderIndicator;
    [SerializeField]
    private Text FastLoaderIndicatorText;
    [SerializeField]
    private Animator FastLoaderAnimatedIcon;
    [SerializeField]
    //A royal animation pointing out when the adrenaline is activated
    private Animator FilterShieldProtection;
    [SerializeField]
    private ReloadAnimation reloadAnimation;
    //This GameObject is the container for all magazine reload animations
    [SerializeField]
    private GameObject FatherReloadArea;
 
    #endregion


    #region Camera Canvas
    /// <summary>
    /// Created on first use by SetCanvasOverlayToCamera and reused by later calls.
    /// </summary>
    private Camera cameraCanvas;
    private GameObject CameraCanvasObj;
    #endregion


    //Filter of blood on screen, retractible when some life was lost
    [SerializeField]
    private GameObject FilterBloodOnScreen;
    private Animator filterBloodOnScreenAnimator;
    //Child text on UI - Instantiated in game mode Level
    [SerializeField]
    private GameObject ComboText;
    private Animator comboTextAnimator;
    
    [Header("SESSION ENDED")]
    [SerializeField]
    private Transform componentsSessionEndedTransform;

    //Element that comes into view when the player received damage
    [SerializeField]
    private GameObject FilterTakeDamage;
    private ObjectBlinking filterTakeDamageOB;




    #region bossLifebar
    [SerializeField]
    private GameObject BOSSLife;
    [SerializeField]
    private RectTransform bossLifeBar;
    [SerializeField]
    private RectTransform bossLifeBarBg;
    /// <summary>
    /// Gap in canvas units kept at the right end of the boss life bar. UpdateBossLife subtracts it
    /// from the bar's right offset.
    /// </summary>
    private float bossLifeBarMargin = 2.5f;
    /// <summary>
    /// Width of the bar's background, read once in Awake. Later layout changes to the background
    /// are not seen by UpdateBossLife.
    /// </summary>
    private float bossLifeBarBGWidth = 0f;
    #endregion

    #region Adrenaline

    [SerializeField]
    private GameObject TimerAdrenaline; //Timer elements at the hud
    [SerializeField]
    private GameObject TimerAdrenalineFill;
    private Image TimerAdrenalineFillImage;
    private Animator TimerAdrenalineFillAnimator;
    /// <summary>
    /// Holds the countdown enumerator so that StopCoroutine stops the same instance StartCoroutine
    /// began. CancelDiamondsButtonAction replaces it with a fresh one.
    /// </summary>
    private IEnumerator continueCountdownRoutine;
    /// <summary>
    /// Seconds the continue screen waits before game over. ContinueCountdown also uses it to run
    /// the fill animator at 1/10 of its normal speed.
    /// </summary>
    private float defaultTimerAdrenalineSeconds = 10f;
    [SerializeField]
    private GameObject PanelPurchaseConfirmation;
    [SerializeField]
    private GameObject PanelAdrenalineShot;
    #endregion


    
    #region PlayerShotVFX
    [SerializeField]
    private GameObject PlayerShot;
    private Image playerShotImage;

    /// <summary>
    /// Handle to the running flash routine, so PlayerShotVFX can stop it before starting a new one.
    /// </summary>
    private IEnumerator playerShotVFXAnimationRoutine;
    private RectTransform playerShotRectTransform;
    private RectTransform canvasRectTransform;
    private Canvas canvasUI;
    #endregion


    private GameObject FXBodyShot; //An animated UI object, used to show a blood stain on UI
    private GameObject AdrenalineInjectionObj;


    private GameObject Player; //Reference to the current user player

    //The two arrows shown at the borders of the screen, it indicates a direction to shoot
    private GameObject FeedbackDirection;


    //The object which indicates how many 'consecutive headshots' you have on the current level
    [SerializeField]
    private GameObject StarBar;
    private Animator animatorTemp;
    /// <summary>
    /// Filled by RefreshAnimators with the active animators under FatherReloadArea. Its indexes
    /// line up with previousAnimatorSpeeds, which PauseMagazines fills and UnPauseMagazines reads
    /// back.
    /// </summary>
    public Animator[] childrenAnimator;

    //Some animators
    private Animator playerAnimator;
    private Animator feedbackDirectionAnimator;

    private PlayerCharacter playerPC;
    private AnimFXTiroCorpo fxBodyShotAFTC;


    private Text comboText;


    private Color colorTemp;
    private Vector3 v3Temp;
    private Vector3 mousePositionTemp;
    private Vector3 positionTemp;
    private Vector3 trailPosition;
    private Vector2 v2Temp;
    private Quaternion tempRotation;
    /// <summary>
    /// Controls the retry button and the token area on the session-ended screen. When false, the
    /// retry button is hidden and not interactable and the token area stays off.
    /// </summary>
    [SerializeField]
    bool retryAllowed = false;



    #region Leaderboard
    /// <summary>
    /// Components of the highlighted player row, fetched in Awake. It shows dashes until
    /// SetLeaderboardPlayerRowTexts and SetLeaderboardPlayerRowAvatar fill it.
    /// </summary>
    private LeaderboardRowComponents lbPlayerRowComponents;

    [SerializeField]
    private GameObject Leaderboard;
    [SerializeField]
    private Image lbFriendsTabImage;
    [SerializeField]
    private Image lbGlobalTabImage;
    [SerializeField]
    private Image lbFadeUp;
    [SerializeField]
    private Image lbFadeBottom;
    [SerializeField]
    private Text lbFriendsTabText;
    [SerializeField]
    private Text lbGlobalTabText;
    [SerializeField]
    private GameObject lbPlayerRowObj;
    [SerializeField]
    private Scrollbar lbScrollBar;
    #endregion


    #region SKIP
    [SerializeField]
    private GameObject SKIPProgress;
    [SerializeField]
    private Image SKIPImageFill;
    #endregion


    [SerializeField]
    private HudLivesShields hudLives;
    [SerializeField]
    private HudLivesShields hudShields;
    [SerializeField]
    private GameObject ButtonPause;
    [SerializeField]
    private Transform adrenalineInjectionParent;



    [SerializeField]
    private Transform trail_P1_Transform;
    [SerializeField]
    private TrailRenderer trail_P1;
    [SerializeField]
    private Camera cameraMagazines;


    [SerializeField]
    private RectTransform joanMissionCompleteRT = null;


    #region ReloadPowerUps
    //Fast loader icon within charging canon, a prize for completing the mission withtout any miss
    [SerializeField]
    private GameObject FastLoaderIcon;
    #endregion


    // Use this for initialization
    void Awake ()
    {
        CameraUI.SetActive(true);


        // Components are looked up once here from the serialized objects, and every later call
        // uses these cached references. Each serialized object must carry the component asked for;
        // otherwise the lookup returns null and the first use throws.
        reloadWarningReforcedAnimationAnimator = ReloadWarningReforcedAnimation.GetComponent<Animator>();
        uIBrokenGlassVFXAnimator = UIBrokenGlassVFX.GetComponent<Animator>();
        cameraUIAnimator = CameraUI.GetComponent<Animator>();
        cinematicTargesAnimator = CinematicTarges.GetComponent<Animator>();
        uiCantClickAnimator = UICantClick.GetComponent<Animator>();
        filterBloodOnScreenAnimator = FilterBloodOnScreen.GetComponent<Animator>();
        comboTextAnimator = ComboText.GetComponent<Animator>();
        comboText = ComboText.GetComponent<Text>();
        filterTakeDamageOB = FilterTakeDamage.GetComponent<ObjectBlinking>();
        magazinesAnimator = Magazines.GetComponent<Animator>();

        ContinueMenuButtonVideoComponent = ContinueMenuButtonVideo.GetComponent<Button>();


        // Captures the reload-area animators and sizes previousAnimatorSpeeds to match.
        // PauseMagazines repeats this, so animators activated later are included there.
        RefreshAnimators();
        magazineMainHeader = magazineMain.GetComponent<MagazineHeader>();
        magazineSpecialHeader = magazineSpecial.GetComponent<MagazineHeader>();

        cameraUIGrayscaleComponent = CameraUI.GetComponent<Grayscale>();
        TimerAdrenalineFillImage = TimerAdrenalineFill.GetComponent<Image>();
        TimerAdrenalineFillAnimator = TimerAdrenalineFill.GetComponent<Animator>();
        // Only the enumerator is created here; it runs once ShowContinueScreen passes it to
        // StartCoroutine. The HideContinueScreen call at the end of Awake stops it before it has
        // ever started.
        continueCountdownRoutine = ContinueCountdown();
        // Both fast loader widgets start hidden.
        SetFastLoaderIndicator(false);

        bossLifeBarBGWidth = bossLifeBarBg.rect.width;

        playerShotRectTransform = PlayerShot.GetComponent<RectTransform>();
        playerShotImage = PlayerShot.GetComponent<Image>();
        // The shot flash image starts hidden. The enumerator built next gives PlayerShotVFX
        // something to pass to StopCoroutine on its first call.
        playerShotImage.enabled = false;
        playerShotVFXAnimationRoutine = PlayerShotVFXAnimation();

        canvasRectTransform = CanvasUI.GetComponent<RectTransform>();
        canvasUI = CanvasUI.GetComponent<Canvas>();


        lbPlayerRowComponents = lbPlayerRowObj.GetComponent<LeaderboardRowComponents>();


        // Both HUD strips are populated before UpdateLives and UpdateShields index their elements
        // through GetElement.
        hudLives.Populate();
        hudShields.Populate();

        firstChangeWeapon = true;


        // These are parallel arrays: the animator and Text of each pop-up object share its index,
        // which UpdateScore's ring cursor walks through.
        incrementScoreAnimators = new Animator[incrementScoreGameObjects.Length];
        incrementScoreTexts = new UnityEngine.UI.Text[incrementScoreGameObjects.Length];
        for (int i=0; i<incrementScoreGameObjects.Length; i++)
        {
            incrementScoreAnimators[i] = incrementScoreGameObjects[i].GetComponent<Animator>();
            incrementScoreTexts[i] = incrementScoreGameObjects[i].GetComponent<Text>();
        }
        // Finds the session-ended buttons and token widgets by child path and hides them.
        // ButtonsInteractable, ShowButtonsSessionEnded and the token methods use the fields it
        // sets.
        SetReferences();

        // The continue screen starts hidden. This also hides the player progress bar when
        // PlayerProgressBarController exists.
        HideContinueScreen();
        

        customUpdate += Return;


        if (onMobile == true) enableCrosshair = false;

        // With the crosshair off, the cursor texture is reset to the system default (a null
        // texture). With it on, the trail follows the pointer each LateUpdate.
        if (enableCrosshair == false)
        {
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            Trail_Stop();
        }
        else
        {
            Trail_Start();
        }
    }

    /// <summary>
    /// Runs every subscribed handler after all Update calls of the frame, so the trail uses the
    /// pointer position of this frame.
    /// </summary>
    private void LateUpdate()
    {
        customUpdate();
    }

    /// <summary>
    /// Return.
    /// </summary>
    void Return()
    {
    }

    /// <summary>
    /// Trail_Start and Trail_Stop both do nothing while enableCrosshair is false. Calls are not
    /// counted: two Trail_Start calls subscribe UpdateTrailPosition twice, and one Trail_Stop
    /// removes only one of them. PauseMagazines and UnPauseMagazines call them in pairs.
    /// </summary>
    public void Trail_Start()
    {
        if(enableCrosshair == true) 
        {
            customUpdate += UpdateTrailPosition;
            trail_P1.enabled = true;
        }
    }

    public void Trail_Stop()
    {
        if (enableCrosshair == true)
        {
            customUpdate -= UpdateTrailPosition;
            // Clear drops the points already recorded, so the trail starts with no points when it
            // is enabled again.
            trail_P1.Clear();
            trail_P1.enabled = false;
        }
    }

    void UpdateTrailPosition()
    {
        // Maps the pointer's screen position into world space through cameraMagazines. The trail's
        // current z is passed as the depth, which ScreenToWorldPoint takes as the distance in
        // front of that camera. For example, with z 10 the trail lands 10 units ahead, under the
        // cursor.
        trailPosition.x = Input.mousePosition.x;
        trailPosition.y = Input.mousePosition.y;
        trailPosition.z = trail_P1_Transform.position.z;
        trail_P1_Transform.position = cameraMagazines.ScreenToWorldPoint(trailPosition);
    }


    private void SetReferences()
    {
        // Runs only when componentsSessionEndedTransform is assigned; otherwise every field below
        // stays null. Names and paths such as "Tokens/Token" must match the hierarchy, because
        // Transform.Find returns null for a missing child and the chained GetComponent or
        // gameObject then throws.
        if (componentsSessionEndedTransform)
        {
            ButtonsSessionEnded = componentsSessionEndedTransform.Find("ButtonsSessionEnded").gameObject;
            buttonRetry = ButtonsSessionEnded.transform.Find("ButtonRetry").GetComponent<Button>();
            buttonProceed = ButtonsSessionEnded.transform.Find("ButtonProceed").GetComponent<Button>();

            TokensArea = ButtonsSessionEnded.transform.Find("TokenArea").gameObject;
            tokenAreaRT = TokensArea.GetComponent<RectTransform>();
            tokensQuantity = TokensArea.transform.Find("TokensQuantity").GetComponent<Text>();
            tokensTimer = TokensArea.transform.Find("Timer").GetComponent<Text>();
            tokensBase = TokensArea.transform.Find("TokenBg").GetComponent<Image>();
            iconEndlessTokens = TokensArea.transform.Find("IconEndlessTokens").GetComponent<Image>();

            tokenAnimator = TokensArea.transform.Find("Tokens/Token").GetComponent<Animator>();
            tokenSlotAnimator = TokensArea.transform.Find("Tokens/TokenSlot").GetComponent<Animator>();

            ButtonsSocial = componentsSessionEndedTransform.Find("SocialButtons").gameObject;
            buttonLeaderboard = ButtonsSocial.transform.Find("SocialLeaderBoards").GetComponent<Button>();
            buttonAchievements = ButtonsSocial.transform.Find("SocialAchievements").GetComponent<Button>();

            // Both groups start hidden; ShowButtonsSessionEnded and ShowButtonsSocial turn them
            // on.
            HideButtonsSessionEnded();
            HideButtonsSocial();
        }
    }


    /// <summary>
    /// Translated, upper-cased combo titles, filled by CacheStrings when Start runs. They stay null
    /// until then.
    /// </summary>
    private string cached_titleDisarm;
    private string cached_titleDisarmCombo;
    private string cached_titleSuperCombo;
    private string cached_titleMegaCombo;
    private string cached_titleUltraCombo;
    private string cached_titleMonsterCombo;
    private string cached_titleHeadshot;
    private string cached_titleHeadshotCombo;
    private string cached_titleMissLife;

    /// <summary>
    /// Translating once here reduces ComboAnimation to plain field reads. The titles reflect the
    /// language active when Start ran.
    /// </summary>
    private void CacheStrings()
    {
        cached_titleDisarm = TextController.instance.TranslateAndChangeCase("titleDisarm", TextController.ChangeCase.Upper);
        cached_titleDisarmCombo = TextController.instance.TranslateAndChangeCase("titleDisarmCombo", TextController.ChangeCase.Upper);
        cached_titleSuperCombo = TextController.instance.TranslateAndChangeCase("titleSuperCombo", TextController.ChangeCase.Upper);
        cached_titleMegaCombo = TextController.instance.TranslateAndChangeCase("titleMegaCombo", TextController.ChangeCase.Upper);
        cached_titleUltraCombo = TextController.instance.TranslateAndChangeCase("titleUltraCombo", TextController.ChangeCase.Upper);
        cached_titleMonsterCombo = TextController.instance.TranslateAndChangeCase("titleMonsterCombo", TextController.ChangeCase.Upper);
        cached_titleHeadshot = TextController.instance.TranslateAndChangeCase("titleHeadshot", TextController.ChangeCase.Upper);
        cached_titleHeadshotCombo = TextController.instance.TranslateAndChangeCase("titleHeadshotCombo", TextController.ChangeCase.Upper);
        cached_titleMissLife = TextController.instance.TranslateAndChangeCase("titleMissLife", TextController.ChangeCase.Upper);
    }


    void Start()
    {
        // Camera.main is resolved once. Pause, unpause and EnableCameraEnvironment act on
        // whichever MainCamera-tagged camera was found at Start, and the noise effect comes from
        // that same camera.
        cameraEnvironmentC = Camera.main;
        noiseAndStratchesCE = Camera.main.GetComponent<NoiseAndScratches>();
        if (false == MasterController.instance.GameController.GetTestMobileOnEditor())
        {
            onMobile = true;
        }
        else
        {
            onMobile = true;
        }

        // Writes an initial total of 0 and uses the first pop-up slot.
        UpdateScore(0, 0);
        // Sets every animator under the reload area, including inactive ones, to unscaled time.
        // Reload animations then keep their pace whatever Time.timeScale is.
        SetAllChildrenAnimatorsUnscaledTime(FatherReloadArea);
        CacheStrings();

    }

    public void ShowMagazinesAnimation()
    {
        magazinesAnimator.speed = 1f; //Get a chance to reset in the case of a HideMagazines triggered before

        // The LOAD integer selects the magazines animator state: 2 while the special weapon is in
        // use, 1 for the main weapon. HideMagazines sets it to 0.
        if (MasterController.instance.ShotController.GetUsingSpecialWeapon() == true)
        {
            magazinesAnimator.SetInteger(AnimatorStrings.hash_b_LOAD, 2);
        }
        else
        {
            magazinesAnimator.SetInteger(AnimatorStrings.hash_b_LOAD, 1);
        }

        // Re-opens the ChangeWeapon gate. ChangeWeapon calls this through UpdateMagazines, so a
        // switch leaves the gate open.
        allowChangeWeapon = true;
    }

    public void SetCanvasUI(bool newState)
    {
        CanvasUI.SetActive(newState);
    }

    public void SetCanvasUIComponent(bool newState)
    {
        // Toggles only the Canvas component and leaves the object and its scripts active.
        // SetCanvasUI, by contrast, deactivates the whole object.
        canvasUI.enabled = newState;
    }

    public GameObject GetCameraUI()
    {
        return CameraUI;
    }

    public Transform GetCanvasTransform()
    {
        return CanvasUI.transform;
    }

    //This widget is a 'reward' for getting a perfect mission without a miss, it advises in the reload time on this mission
    public void SetFastLoaderIndicator(bool condition)
    {
        // The indicator and the reload-area icon switch together. The count text is refreshed only
        // when they are turned on.
        FastLoaderIndicator.SetActive(condition);

        FastLoaderIcon.SetActive(condition);

        if (condition == true)
        {
            UpdateFastLoaderAmount();
        }
        
    }

    public void SetFastLoaderProgress(bool condition)
    {
    }

    public void UpdateFastLoaderAmount()
    {
        // Shows the number of immediate reloads GameController reports, as a plain integer.
        TextController.instance.WriteText(FastLoaderIndicatorText, (MasterController.instance.GameController.GetReloadImmediates()).ToString());
    }
    void SetAllChildrenAnimatorsUnscaledTime(GameObject fatherObject)
    {
        // Passing true includes inactive children, so animators that are enabled later also run on
        // unscaled time.
        Animator[] allAnimators = fatherObject.GetComponentsInChildren<Animator>(true);
        for (int i = 0; i < allAnimators.Length; i++)
        {
            allAnimators[i].updateMode = AnimatorUpdateMode.UnscaledTime;
        }
    }

    void RefreshAnimators()
    {
        //Animators used to pause and after to unpause animations to work again properly
        childrenAnimator = FatherReloadArea.GetComponentsInChildren<Animator>();
        // GetComponentsInChildren without the include-inactive flag returns only animators on
        // active objects, so the set can change between calls. The speed array is reallocated to
        // the new length, which discards any speeds saved before.
        previousAnimatorSpeeds = new float[childrenAnimator.Length];
    }

    public Transform GetFatherReloadAreaTransform()
    {
        return FatherReloadArea.transform;
    }

    public void TurnOffScoreBoard()
    {
        // Does nothing when no ScoreBoard is assigned.
        if (ScoreBoard != null)
            ScoreBoard.SetActive(false);

    }

    public void OverrideStartMainAmmo(int newAmmo)
    {
        // Always goes to the main magazine, whatever weapon is in use.
        magazineMainHeader.OverrideActiveBullets(newAmmo);
    }


    /// <summary>
    /// Call a magazine method, to remove an ammo. There are two magazines: the special magazine (auto-magazine) and the primary magazine (the one with a javelin like icon).
    /// The active magazine will be determined here with a call of GetUsingSpecialWeapon
    /// </summary>
    public void SpendShot()
    {
        if (MasterController.instance.ShotController.GetUsingSpecialWeapon() == true)
        {
            magazineSpecialHeader.SpendShot();
        }
        else
        {
            magazineMainHeader.SpendShot();
        }
    }

    /// <summary>
    /// Returns if the current magazine is loaded, useful to know if we can reload the weapon
    /// </summary>
    public bool GetWeaponIsReady()
    {
        if (MasterController.instance.ShotController.GetUsingSpecialWeapon() == true)
        {
            return magazineSpecialHeader.GetWeaponIsReady();
        }
        else
        {
            return magazineMainHeader.GetWeaponIsReady();
        }
    }

    /// <summary>
    /// This method normally is called when a reward is obtained, but the rest of the ammo will be put on the special weapon (auto-magazine)
    /// </summary>
    public void CollectAmmo(int amount)
    {
        magazineSpecialHeader.CollectAmmo(amount);
    }

    /// <summary>
    /// Reloads the current weapon.
    /// </summary>
    /// <param name="reloadTime">Reload time. The process to load another ammo.</param>
    public void Reload(float reloadTime)
    {
        // Only the magazine of the weapon in use reloads. The progress animation runs for
        // reloadTime only when ReloadProgressController exists; Unity's object truth test also
        // treats a destroyed controller as absent.
        if (MasterController.instance.ShotController.GetUsingSpecialWeapon() == true)
        {
            magazineSpecialHeader.Reload();
        }
        else
        {
            magazineMainHeader.Reload();
        }

        if (MasterController.instance.ReloadProgressController)
        {
            MasterController.instance.ReloadProgressController.Animate(reloadTime);
        }
    }

    /// <summary>
    /// Clear the reload process on the magazines.
    /// </summary>
    public void ReloadImmediate()
    {
        // Mirrors Reload, but cancels the progress animation instead of starting it.
        if (MasterController.instance.ShotController.GetUsingSpecialWeapon() == true)
        {
            magazineSpecialHeader.ReloadImmediate();
        }
        else
        {
            magazineMainHeader.ReloadImmediate();
        }

        if (MasterController.instance.ReloadProgressController)
        {
            MasterController.instance.ReloadProgressController.CancelReload();
        }

    }

    //Put a cartridge on the canon
    public void ReloadWarningReforced()
    {
        // Record-mode guard shared by several HUD effects: while blockUIElementsRecordMode is set,
        // the warning is not shown.
        if (blockUIElementsRecordMode == true) return;

        reloadWarningReforcedAnimationAnimator.SetTrigger(AnimatorStrings.hash_t_ANIMATE);

    }

    //Animated sign when the time get's out to spend an ammo
    public void ReloadWarning()
    {
        if (blockUIElementsRecordMode == true) return;

        // SendMessage calls an Animate method on any component of the warning object.
        // DontRequireReceiver means no error is logged when no component has one.
        ReloadWarningText.SendMessage("Animate", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Cancel the 'reload now' animated warning
    /// </summary>
    public void StopReloadWarning()
    {
        // Stops both warnings and the reload animation. ChangeWeapon calls this first, so the
        // previous weapon's warning does not carry over.
        ReloadWarningText.SendMessage("StopAnimation", SendMessageOptions.DontRequireReceiver);
        reloadWarningReforcedAnimationAnimator.SetTrigger(AnimatorStrings.hash_t_RESET);
        reloadAnimation.StopAnimation();
    }

    public void FirstRun()
    {
        // Turns both magazine objects on, then shows only the child for the current weapon and the
        // "/max" text only for the special weapon. Unlike UpdateMagazines, it neither plays the
        // magazine animation nor opens the ChangeWeapon gate.
        ShowMagazines();
        maxWeaponAmmoText.enabled = MasterController.instance.ShotController.GetUsingSpecialWeapon();
        magazineMainHeader.SetActiveChild(!MasterController.instance.ShotController.GetUsingSpecialWeapon());
        magazineSpecialHeader.SetActiveChild(MasterController.instance.ShotController.GetUsingSpecialWeapon());
    }

    private void UpdateMagazines()
    {
        bool usingSpecial = MasterController.instance.ShotController.GetUsingSpecialWeapon();
        maxWeaponAmmoText.enabled = usingSpecial;
        magazineMainHeader.SetActiveChild(!MasterController.instance.ShotController.GetUsingSpecialWeapon());
        magazineSpecialHeader.SetActiveChild(MasterController.instance.ShotController.GetUsingSpecialWeapon());
        ShowMagazinesAnimation();
    }

    public void SetMaxWeaponAmmoText(string newMaxValue)
    {
        // For example, "30" is written as "/30".
        TextController.instance.WriteText(maxWeaponAmmoText, "/" + newMaxValue);
    }

    #region Magazine
    public void ChangeWeapon()
    {
        // Ignored while the magazines are hidden; see allowChangeWeapon.
        if (allowChangeWeapon == false) return;

        StopReloadWarning();

        // Refreshes which magazine child is visible and replays the show animation for the weapon
        // ShotController now reports.
        UpdateMagazines();

        weaponButtonAUICW.Animate();

        // The branches treat the weapon ShotController reports now as the one switched to, and
        // cancel the pending reload on the other magazine.
        if (MasterController.instance.ShotController.GetUsingSpecialWeapon() == true)
        { //If change to the special weapon
            magazineMainHeader.CancelReload();

            // With no extra special ammo (0 or less), reloading is blocked. Otherwise, a loaded
            // count of exactly 0 raises the reload warning.
            if (MasterController.instance.SpecialMagazineController.ammoExtra <= 0)
            {
                MasterController.instance.ShotController.SetBlockReload(true);
            }
            else if (MasterController.instance.SpecialMagazineController.ammoLoaded == 0)
            {
                ReloadWarning();
            }
        }
        else
        { //If change to the main weapon
            magazineSpecialHeader.CancelReload();

            if (MasterController.instance.MainMagazineController.ammoLoaded == 0)
            {
                ReloadWarning();
            }
        }

        firstChangeWeapon = false;
    }
    public void ButtonSpecialOutOfAmmo()
    {
        weaponButtonAUICW.ButtonSpecialOutOfAmmo();
    }
    //Change weapon icon set by the Weapon Controller
    public void SetChangeWeaponButtons(Sprite activeIcon, Sprite previousIcon)
    {
        
        weaponButtonAUICW.SetSprites(activeIcon, previousIcon);
    }
    public void ChangeWeaponButtonActive(bool newState)
    {
        
        // The button is shown only when AvailableWeapons reports a special weapon index above 0.
        // At 0 or below, both the button and its optional collider are forced inactive, whatever
        // newState is.
        if (MasterController.instance.AvailableWeapons.GetSpecialWeaponIndex() > 0)
        {
            weaponButtonAUICW.ButtonActive(newState);

            if (weaponButtonCollider)
            {
                weaponButtonCollider.SetActive(newState);
            }
        }
        else
        {
            weaponButtonAUICW.ButtonActive(false);

            if (weaponButtonCollider)
            {
                weaponButtonCollider.SetActive(false);
            }
        }
    }

    public void ChangeWeaponButtonEnabled(bool newState)
    {
        weaponButtonAUICW.ButtonEnabled(newState);
    }

    private void ShowMagazines()
    {
        magazineMain.SetActive(true);
        magazineSpecial.SetActive(true);
    }
    private void ShowMainMagazine()
    {
        magazineMain.SetActive(true);
        magazinesAnimator.speed = 1f;
        magazinesAnimator.SetInteger(AnimatorStrings.hash_b_LOAD, 1);
    }

    public void HideMagazines()
    {
        // Speed is halved rather than set, so repeated calls compound: 1, then 0.5, then 0.25.
        // ShowMagazinesAnimation and ShowMainMagazine set it back to 1.
        magazinesAnimator.speed *= 0.5f;
        magazinesAnimator.SetInteger(AnimatorStrings.hash_b_LOAD, 0);

        allowChangeWeapon = false;
    }
    #endregion
    public void RefreshSpecialAmmoAvailableText()
    {
        weaponButtonAUICW.RefreshAmmoText();
    }
    public void ReloadWithFastLoader()
    {
        // Does the same immediate reload as ReloadImmediate, then plays the fast loader icon and
        // refreshes its count from GameController.
        ReloadImmediate();
        FastLoaderAnimatedIcon.SetTrigger(AnimatorStrings.hash_t_ANIMATE);
        UpdateFastLoaderAmount();
    }

    public void UpdateLives()
    {
        UpdateLives(MasterController.instance.GameController.GetLives());
    }

    /// <summary>
    /// -1 means UpdateLives or UpdateShields has not run yet, so the first call takes the setup
    /// branch with no animations.
    /// </summary>
    private int actualLives = -1;
    private int actualShields = -1;
    /// <summary>
    /// Updates the lives remaining.
    /// </summary>
    /// <param name="livesQuantity">Lives quantity to set.</param>
    public void UpdateLives(int livesQuantity)
    {
        if (blockUIElementsRecordMode == true) return;

        // After the first call, only the difference is animated. Going from 3 to 1 sends LOSE to
        // elements 1 and 2; going from 1 to 3 activates elements 1 and 2 and sends them GAIN. An
        // unchanged count takes the gain branch with an empty loop and still calls
        // hudLives.Animate.
        if (actualLives >= 0)
        {
            if (livesQuantity < actualLives)
            {
                for (int i = livesQuantity; i < actualLives; i++)
                {
                    hudLives.GetElement(i).GetComponent<Animator>().SetTrigger(AnimatorStrings.hash_t_LOSE);
                }
            }
            else
            {
                for (int i = actualLives; i < livesQuantity; i++)
                {
                    hudLives.GetElement(i).SetActive(true);
                    hudLives.GetElement(i).GetComponent<Animator>().SetTrigger(AnimatorStrings.hash_t_GAIN);
                }
                hudLives.Animate();
            }
            // Exactly one life left makes the blood filter pulse. Any other count, including 0,
            // resets it.
            if (livesQuantity == 1)
            {
                filterBloodOnScreenAnimator.SetTrigger(AnimatorStrings.hash_t_PULSEHARD);
            }
            else
            {
                filterBloodOnScreenAnimator.SetTrigger(AnimatorStrings.hash_t_RESET);
            }
        }
        else
        {
            // First call: every slot below InventoryController.maxLivesOnMission is hidden, then
            // the first livesQuantity slots are shown, with no LOSE or GAIN triggers. GetElement
            // must accept every index below both of those counts.
            for (int i=0; i<InventoryController.maxLivesOnMission; i++)
            {
                hudLives.GetElement(i).SetActive(false);
            }
            for (int i = 0; i < livesQuantity; i++)
            {
                hudLives.GetElement(i).SetActive(true);
            }
            filterBloodOnScreenAnimator.SetTrigger(AnimatorStrings.hash_t_RESET);
        }
        // Stored so the next call can work out the difference.
        actualLives = livesQuantity;
    }

    public void AdrenalineEffect()
    {
        // Runs as a coroutine because the animator trigger is set one frame after the camera is
        // created.
        StartCoroutine(AdrenalineEffectProcedure());
    }


    /// <summary>
    /// Cursor into the score pop-up ring; see UpdateScore.
    /// </summary>
    private int incrementScoreIndex = 0;
    [SerializeField]
    private GameObject[] incrementScoreGameObjects;
    private Animator[] incrementScoreAnimators;
    private UnityEngine.UI.Text[] incrementScoreTexts;



    IEnumerator AdrenalineEffectProcedure()
    {

        // Loads the "Adrenaline" prefab from Resources on every call. Each call creates a new
        // instance and a new camera, and both are handed to GameController.AddObjToObjsToDestroy.
        AdrenalineInjectionObj = Instantiate(Resources.Load("Adrenaline")) as GameObject;
        AdrenalineInjectionObj.name = "Adrenaline";
        AdrenalineInjectionObj.transform.SetParent(adrenalineInjectionParent);
        AdrenalineInjectionObj.transform.localPosition = Vector3.zero;

        // The parent is scaled up 100 times. Every transform of the instance, including its root
        // (GetComponentsInChildren returns it too), gets scale 1 and the UIEvents layer. The whole
        // instance therefore takes its size from the parent and is drawn only by cameras that
        // include that layer.
        adrenalineInjectionParent.transform.localScale = Vector3.one * 100;


        Transform[] adrenalineTransformsTemp = AdrenalineInjectionObj.GetComponentsInChildren<Transform>();
        for (int i = 0; i < adrenalineTransformsTemp.Length; i++)
        {
            adrenalineTransformsTemp[i].gameObject.layer = LayerMask.NameToLayer("UIEvents");
            adrenalineTransformsTemp[i].localScale = Vector3.one;
        }


        MasterController.instance.GameController.AddObjToObjsToDestroy(AdrenalineInjectionObj);
      
        var adrenalineCameraObj = new GameObject("Adrenaline_Camera", typeof(RectTransform));
        // GameObject.Find finds only active objects. With no active object of that name, Find
        // returns null and the .transform access throws.
        adrenalineCameraObj.transform.SetParent(GameObject.Find("FilterShieldProtection").transform);

        MasterController.instance.GameController.AddObjToObjsToDestroy(adrenalineCameraObj);

        RectTransform adrenalineCameraRT = adrenalineCameraObj.GetComponent<RectTransform>();
        // Anchors stretch over the parent, and the camera sits 333 units back on z.
        adrenalineCameraRT.anchorMin = Vector2.zero;
        adrenalineCameraRT.anchorMax = Vector2.one;
        adrenalineCameraRT.anchoredPosition3D = new Vector3(0, 0, -333);
        adrenalineCameraRT.localScale = Vector3.one;
        // The camera is kept disabled while it is configured and enabled afterwards. It clears
        // only depth, renders only the UIEvents layer and has depth 2, so it draws the instance
        // over cameras of lower depth.
        Camera adrenalineCamera = adrenalineCameraObj.AddComponent<Camera>();
        adrenalineCamera.enabled = false;
        adrenalineCamera.fieldOfView = 60;
        adrenalineCamera.allowHDR = false;
        adrenalineCamera.allowMSAA = false;
        adrenalineCamera.clearFlags = CameraClearFlags.Depth;
        adrenalineCamera.cullingMask = 1 << LayerMask.NameToLayer("UIEvents");
        adrenalineCamera.enabled = true;
        adrenalineCamera.depth = 2;
        adrenalineCamera.farClipPlane = 1000;
        // Waiting one frame lets the new camera and instance exist before the animator is rebound
        // to its default state and given the ADRENALINE trigger.
        yield return null;
        FilterShieldProtection.Rebind();
        FilterShieldProtection.SetTrigger(AnimatorStrings.hash_t_ADRENALINE);
    }

    public void UpdateShields(int shieldsQuantity)
    {
        if (blockUIElementsRecordMode == true) return;

        if (actualShields >= 0)
        {
            // Uses the same difference rule as UpdateLives, and each lost shield also sets ANIMATE
            // on FilterShieldProtection. An Animator trigger stays set until it is consumed, so
            // losing two shields at once acts as one trigger.
            if (shieldsQuantity < actualShields)
            {
                for(int i=shieldsQuantity; i<actualShields; i++)
                {
                    hudShields.GetElement(i).GetComponent<Animator>().SetTrigger(AnimatorStrings.hash_t_LOSE);
                    FilterShieldProtection.SetTrigger(AnimatorStrings.hash_t_ANIMATE);
                }
            }
            else
            {
                for (int i = actualShields; i < shieldsQuantity; i++)
                {
                    hudShields.GetElement(i).SetActive(true);
                    hudShields.GetElement(i).GetComponent<Animator>().SetTrigger(AnimatorStrings.hash_t_GAIN);
                }
                hudShields.Animate();
            }
        }
        else
        {
            // First call: the slots below InventoryController.maxShields are hidden, then the
            // first shieldsQuantity are shown. Unlike lives, the blood filter is left untouched.
            for (int i=0; i<InventoryController.maxShields; i++)
            {
                hudShields.GetElement(i).SetActive(false);
            }
            for (int i=0; i<shieldsQuantity; i++)
            {
                hudShields.GetElement(i).SetActive(true);
            }
        }
        actualShields = shieldsQuantity;
    }
    public void UpdateShields()
    {
        UpdateShields(MasterController.instance.GameController.GetShields());
    }

    public void CollectLifeEffect()
    {
        FilterShieldProtection.SetTrigger(AnimatorStrings.hash_t_LIFE);
    }

    [SerializeField]
    private Text scoreText;
    [SerializeField]
    private Text reviveCostText;

    string signal = "+";
    /// <summary>
    /// Decrement the shields
    /// </summary>
    /// 
    public void LoseOneShield(int shieldsLeft)
    {
        // The loss branch of UpdateShields does not call hudShields.Animate, so it is called here.
        // On a gain, the strip is animated twice.
        UpdateShields(shieldsLeft);
        hudShields.Animate();
    }

    Animator uIBrokenGlassVFXAnimator;

    /// <summary>
    /// Decrement current player lifes. This method calls only after lifes check.
    /// Shows the element filter take damage and the broken glass effect.
    /// </summary>
    public void LoseOneLife(int livesLeft)
    {
        // UpdateLives animates the lost icons; this adds the strip animation, the damage blink and
        // a broken glass effect.
        UpdateLives(livesLeft);
        hudLives.Animate();
        filterTakeDamageOB.Blink();

        // The glass effect moves to a random spot, with x in [-200, 200] and y in [-60, 60] canvas
        // units from its anchors. The z copied into v3Temp is dropped, because anchoredPosition
        // takes a Vector2.
        v3Temp.x = UnityEngine.Random.Range(-1f, 1f) * 200;
        v3Temp.y = UnityEngine.Random.Range(-0.4f, 0.4f) * 150;
        v3Temp.z = UIBrokenGlassVFX.transform.localPosition.z;
        UIBrokenGlassVFX.GetComponent<RectTransform>().anchoredPosition = v3Temp;
        tempRotation.x = 0;
        tempRotation.y = 0;
        tempRotation.z = UnityEngine.Random.Range(0f, 719f);
        tempRotation.w = UnityEngine.Random.Range(0f, 359f);
        UIBrokenGlassVFX.transform.localRotation = tempRotation;


        uIBrokenGlassVFXAnimator.SetTrigger(AnimatorStrings.hash_t_ANIMATE);

    }

    public void BlinkTakeDamage()
    {
        filterTakeDamageOB.Blink();
    }
    public void LoseLastLife()
    {
        // Shows zero lives through UpdateLives, so the icons get LOSE triggers and the blood
        // filter is reset rather than pulsed.
        UpdateLives(0);
    }

    /// <summary>
    /// Starts the death animation on the UI camera.
    /// </summary>
    public void CallStartDeathAnimation()
    {
        StartCoroutine(StartDeathAnimation());
    }


    /// <summary>
    /// Resets the filter blood on screen, the filter that appears when player is near of death.
    /// </summary>
    public void ResetFilterBloodOnScreen()
    {
        filterBloodOnScreenAnimator.SetTrigger(AnimatorStrings.hash_t_RESET);
    }


    public IEnumerator StartDeathAnimation()
    {
        // Sends GOOUT to the UI camera animator as a trigger, and the routine ends after one
        // frame.
        cameraUIAnimator.SetTrigger(AnimatorStrings.hash_b_GOOUT);
        yield return null;
    }


    [SerializeField]
    private GameObject CameraContinue;
    
    public void SetCameraGrayscale(bool condition)
    {
        cameraUIGrayscaleComponent.enabled = condition;
    }


    public void ShowContinueScreen()
    {
        
        CameraContinue.SetActive(true);
        TimerAdrenalineFill.SetActive(true);
        MasterController.instance.PlayerProgressBarController.FillProgressBar(1f, 25f, true);

        // Ad readiness is checked once, when the screen opens. The video button is not enabled
        // later if an ad becomes ready while the screen is showing.
        if (AdsController.instance.AdIsReady() == true)
        {
            ContinueMenuButtonVideoComponent.interactable = true;
        }
        else
        {
            ContinueMenuButtonVideoComponent.interactable = false;
        }

        // Starts the stored enumerator. If it already ran to its end, starting the same instance
        // again does not repeat the wait.
        StartCoroutine(continueCountdownRoutine);
    }

    public void HideContinueScreen()
    {
        // Stopping the countdown here means hiding the screen by any path prevents the automatic
        // game over.
        StopCoroutine(continueCountdownRoutine);
        CameraContinue.SetActive(false);

        // The progress bar controller may be absent, as when this runs from Awake.
        if (MasterController.instance.PlayerProgressBarController != null)
        {
            MasterController.instance.PlayerProgressBarController.HideProgressBar();
        }
        
    }
    /// <summary>
    /// True while the continue screen's camera object is active in the hierarchy.
    /// </summary>
    public bool GetContinueScreenActive()
    {
        return CameraContinue.activeInHierarchy;
    }
    [SerializeField]
    private GameObject ContinueMenuButtonVideo;
    private Button ContinueMenuButtonVideoComponent;

    private IEnumerator ContinueCountdown()
    {
        
        // Animator speed 1/10 plays the fill animation ten times slower than authored, matching
        // the 10 s wait. The wait adds 0.25 s before CancelContinueScreen runs.
        TimerAdrenalineFillAnimator.speed = (1f / defaultTimerAdrenalineSeconds);
        yield return CoroutineUtil.WaitForRealSeconds(defaultTimerAdrenalineSeconds + 0.25f);
        CancelContinueScreen();
    }

    public void CancelContinueScreen()
    {
        // Hiding first stops the countdown; GameController is then told the continue screen ended
        // in game over.
        HideContinueScreen();
        MasterController.instance.GameController.GameOverAfterContinueScreen();
    }

    //Button action, wired on CameraContinue.Continue and Continue/Menu
    public void WatchVideoButtonAction()
    {
        // Requests a rewarded ad for an inventory item and stops the countdown. The fill is hidden
        // rather than frozen, and nothing here resumes the countdown or revives the player.
        AdsController.instance.ShowRewardedAd(InventoryController.instance.GetItem("eawEeVATxPA8"));
        StopCoroutine(continueCountdownRoutine);
        TimerAdrenalineFill.SetActive(false);
    }
    //We can only continue one time in the stage, so giving up means that we will have a GameOver
    public void GiveUpButtonAction()
    {
        CancelContinueScreen();
    }
    //Button action, wired on continueDiamondIcon
    public void UseDiamondsButtonAction()
    {
        // Costs one unit of premium currency. On success, the screen is hidden and GameController
        // revives the player. On failure, the countdown stops, the fill animator freezes at speed
        // 0 and the purchase confirmation panel replaces the adrenaline panel.
        if (InventoryController.instance.SpendCurrencyPremium(1) == true)
        {
            HideContinueScreen();
            MasterController.instance.GameController.AdrenalineRevival();
        }
        else
        {
            StopCoroutine(continueCountdownRoutine);
            TimerAdrenalineFillAnimator.speed = 0;
            PanelPurchaseConfirmation.SetActive(true);
            PanelAdrenalineShot.SetActive(false);
        }
    }

    public void CancelDiamondsButtonAction()
    {
        // A new enumerator is built because the stopped one keeps its position. The fresh one
        // waits the full 10.25 s again, and the fill animation is reset to match.
        continueCountdownRoutine = ContinueCountdown();
        StartCoroutine(continueCountdownRoutine);
        TimerAdrenalineFillAnimator.SetTrigger(AnimatorStrings.hash_t_RESET);
        TimerAdrenalineFillAnimator.speed = (1f / defaultTimerAdrenalineSeconds);
        PanelPurchaseConfirmation.SetActive(false);
        PanelAdrenalineShot.SetActive(true);

    }
    //Purchase diamonds, wired on button:Confirmation.PurchaseDiamonds
    public void BoughtDiamonds()
    {
        
        StoreController.instance.BuyCurrencyPremiumPack0();
    }
    //IAP success wire
    public void BoughtDiamondsSucess()
    {
        // Spends the bought unit through the same path as the button, reviving on success. If the
        // currency has not been credited yet, the confirmation panel is shown again.
        UseDiamondsButtonAction();
    }

    /// <summary>
    /// Particular to Mode Level. This method shows the appropriately combo text on a hud element, in case of sequential disarm or headshot shots.
    /// This method tells how sequential perfect shots happened and chages the texts accordantly.
    /// </summary>
    /// <param name="comboCounter">Perfect shots in a row.</param>
    public void ComboAnimation(int comboCounter, GameController.ComboType comboType)
    {

        if (blockUIElementsRecordMode == true) return;

        // Titles and sizes by counter: 0 gives the plain disarm or headshot title at 35, and 1 the
        // matching combo title at 37. Counters 2 to 5 share the Super, Mega, Ultra and Monster
        // titles for both types at 39, 41, 43 and 45; for example, Headshot with 3 shows the Mega
        // title at 41. Any other counter clears the text at size 35.
        switch (comboType)
        {
            case GameController.ComboType.Disarm:
                switch (comboCounter)
                {
                    case 0:
                        comboText.fontSize = 35;
                        comboText.text = cached_titleDisarm;
                        break;
                    case 1:
                        comboText.fontSize = 37;
                        comboText.text = cached_titleDisarmCombo;
                        break;
                    case 2:
                        comboText.fontSize = 39;
                        comboText.text = cached_titleSuperCombo;
                        break;
                    case 3:
                        comboText.fontSize = 41;
                        comboText.text = cached_titleMegaCombo;
                        break;
                    case 4:
                        comboText.fontSize = 43;
                        comboText.text = cached_titleUltraCombo;
                        break;
                    case 5:
                        comboText.fontSize = 45;
                        comboText.text = cached_titleMonsterCombo;
                        break;
                    default:
                        comboText.fontSize = 35;
                        comboText.text = System.String.Empty;
                        break;

                }
                break;
            case GameController.ComboType.Headshot:
                switch (comboCounter)
                {
                    case 0:
                        comboText.fontSize = 35;
                        comboText.text = cached_titleHeadshot;            
                        break;
                    case 1:
                        comboText.fontSize = 37;
                        comboText.text = cached_titleHeadshotCombo;
                        break;
                    case 2:
                        comboText.fontSize = 39;
                        comboText.text = cached_titleSuperCombo;
                        break;
                    case 3:
                        comboText.fontSize = 41;
                        comboText.text = cached_titleMegaCombo;
                        break;
                    case 4:
                        comboText.fontSize = 43;
                        comboText.text = cached_titleUltraCombo;
                        break;
                    case 5:
                        comboText.fontSize = 45;
                        comboText.text = cached_titleMonsterCombo;
                        break;
                    default:
                        comboText.fontSize = 35;
                        comboText.text = System.String.Empty;
                        break;
                }
                break;
        }

        // Negative counters clear the text without animating, while counters above 5 still trigger
        // the animation on the cleared text. Demo scenes never animate.
        if ((comboCounter >= 0) && (MasterController.instance.GameController.GetDemoScene() == false))
        {
            comboTextAnimator.SetTrigger(AnimatorStrings.hash_t_ANIMATE);
        }
    }
    public void MissLifeAnimation()
    {
        if ((blockUIElementsRecordMode == true) || MasterController.instance.GameController.GetDemoScene() == true) return;

        // Shows the translated miss-life title at the base size of 35.
        comboText.fontSize = 35;
        comboText.text = cached_titleMissLife;
        comboTextAnimator.SetTrigger(AnimatorStrings.hash_t_ANIMATE);
    }

    /// <summary>
    /// Call the MenuSettingsController class and set to true it's main object - what shows the pause panel.
    /// </summary>
    public void PauseAnimation()
    {
        MasterController.instance.MenuSettingsController.SetPanelActive(true);

        // The snapshot coroutine is started on MenuSettingsController, so it is bound to that
        // component's lifetime rather than this one's.
        MasterController.instance.MenuSettingsController.StartCoroutine(MasterController.instance.MenuSettingsController.BackgroundSnapshot());
        
        // Magazine animators and the crosshair trail are paused after the menu panel is turned on.
        PauseMagazines();
    }
    public void PauseAnimationImmediate()
    {
        MasterController.instance.MenuSettingsController.SetPanelActive(true);
        MasterController.instance.MenuSettingsController.StartCoroutine(MasterController.instance.MenuSettingsController.ShowMenuImmediate());
        PauseMagazines();
    }

    /// <summary>
    /// Turn off the pause panel
    /// </summary>
    public void UnPauseAnimation()
    {
        // Re-enables the environment camera before the menu plays GOOUT. The magazines resume
        // separately, through UnPauseMagazines.
        cameraEnvironmentC.enabled = true;
        MasterController.instance.MenuSettingsController.Animate(AnimatorStrings.hash_b_GOOUT);
    }

    public void PauseCharacterViewer()
    {
        MasterController.instance.MenuSettingsController.SetPanelActive(true);
        MasterController.instance.MenuSettingsController.Animate(AnimatorStrings.hash_b_GOIN);
    }

    /// <summary>
    /// This method puts magazine animators on pause and also stops the crosshair trail
    /// </summary>
    public void PauseMagazines()
    {
        // Speeds are saved before being zeroed. Calling this twice without UnPauseMagazines in
        // between saves the zeros the second time, and the later restore would leave the animators
        // stopped.
        RefreshAnimators();
        for (int i = 0; i < childrenAnimator.Length; i++)
        {
            previousAnimatorSpeeds[i] = childrenAnimator[i].speed;
            childrenAnimator[i].speed = 0f;

        }

        Trail_Stop();
    }


    /// <summary>
    /// Restore all magazine - reload animations speeds and makes the game start animations again.This method is the oposite of PauseMagazines.
    /// </summary>
    public void UnPauseMagazines()
    {
        // Restores by index from the arrays filled by the last PauseMagazines. Before any
        // PauseMagazines, the array from Awake holds zeros, so the restore would set every speed
        // to 0.
        for (int i = 0; i < childrenAnimator.Length; i++)
        {
            childrenAnimator[i].speed = previousAnimatorSpeeds[i];
        }
        Trail_Start();
    }




    public void StealthMissionComplete()
    {
        DebugOnEditor.Log("StealthMissionComplete() should not be called!");
    }
    public void StealthMissionFailed()
    {
        DebugOnEditor.Log("StealthMissionFailed() should not be called!");
    }

    public bool getStealthMissionEnd()
    {
        DebugOnEditor.Log("getStealthMissionEnd() should not be called!");
        return false;
    }


    IEnumerator DelayCallMainMenu(float seconds)
    {
        // WaitForSeconds counts scaled time, so this delay stretches or stops with Time.timeScale.
        yield return new WaitForSeconds(seconds);
        MasterController.instance.GameController.LoadMainMenu();
    }

    IEnumerator DelayCallStealthScene(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        DebugOnEditor.Log("DelayCallStealthScene() should not be called!");

        MasterController.instance.GameController.LoadScene("Stealth");
    }


    public void ShowScoreBoard()
    {
        // Hides the magazines the same way HideMagazines does (halved speed, LOAD 0), but leaves
        // allowChangeWeapon as it is.
        ScoreBoard.SetActive(true);
        magazinesAnimator.speed *= 0.5f;
        magazinesAnimator.SetInteger(AnimatorStrings.hash_b_LOAD, 0);

        // The leaderboard appears only for an authenticated social user or in the editor, and only
        // while PlayerLevelController reports chapter 1 or lower. In every other case it is
        // deactivated.
        if (Social.localUser.authenticated || UnityEngine.Application.isEditor)
        {
            if (PlayerLevelController.instance.GetCurrentChapter() <= 1)
            {
                Leaderboard.SetActive(true);
                // The scroll fade listener is set up once the scrollbar becomes active. The player
                // row shows dashes until leaderboard data arrives, and the board opens on the
                // global tab.
                StartCoroutine(ActivateScrollBarFadeCheck());
                lbPlayerRowComponents.SetTexts("--", "--------------------", "--------");
                LoadGlobalLeaderboard();
                AnimateLeaderboardAppearing();
            }
            else
            {
                Leaderboard.SetActive(false);
            }
        }
        else
        {
            Leaderboard.SetActive(false);
        }
    }

    [SerializeField]
    private Animator panelGeneralOverAnim;
    private void AnimateLeaderboardAppearing()
    {
        panelGeneralOverAnim.SetTrigger(AnimatorStrings.hash_t_ANIMATE);
    }

    public void SetLeaderboardPlayerRowTexts(LeaderboardRow playerRow)
    {
        // Rank and score use "n0" grouping; for example, rank 1234 becomes 1,234 in an English
        // locale.
        lbPlayerRowComponents.SetTexts(playerRow.rank.ToString("n0"), playerRow.userName, playerRow.score.ToString("n0"));
    }

    public void SetLeaderboardPlayerRowAvatar(LeaderboardRow playerRow)
    {
        // The sprite covers the whole avatar texture, with its pivot at the bottom-left corner
        // (Vector2.zero). userAvatar must be set, or reading its width throws. The loading circle
        // is hidden once the avatar is in place.
        Rect r = new Rect(0, 0, playerRow.userAvatar.width, playerRow.userAvatar.height);
        lbPlayerRowComponents.SetAvatar(Sprite.Create(playerRow.userAvatar, r, Vector2.zero));
        lbPlayerRowComponents.SetLoadingCircle(false);
    }

    public void LoadGlobalLeaderboard()
    {
        // The selected tab gets a white image with black text and the other a gray image with
        // white text; LoadFriendsLeaderboard swaps them.
        lbFriendsTabImage.color = Color.gray;
        lbGlobalTabImage.color = Color.white;
        lbFriendsTabText.color = Color.white;
        lbGlobalTabText.color = Color.black;

        // Resets the scrollbar to 1 before the rows load; Leaderboard_CheckScrollBar maps that
        // value to the bottom fade only.
        lbScrollBar.value = 1;

        // Keeps the current name and score but resets the rank to "--" and shows the loading
        // circle until SetLeaderboardPlayerRowAvatar hides it.
        lbPlayerRowComponents.SetTexts("--", lbPlayerRowComponents.GetName(), lbPlayerRowComponents.GetScore());
        lbPlayerRowComponents.SetLoadingCircle(true);

        // The leaderboard ID is looked up from CloudSaveController by the active scene's name.
        MasterController.instance.LeaderboardController.InstantiateInterface(CloudSaveController.instance.GetLeaderboardID(SceneManager.GetActiveScene().name), GrandLeaderboard.UserScope.Global);

        Leaderboard_CheckScrollBar();

    }

    public void LoadFriendsLeaderboard()
    {
        lbFriendsTabImage.color = Color.white;
        lbGlobalTabImage.color = Color.gray;
        lbFriendsTabText.color = Color.black;
        lbGlobalTabText.color = Color.white;

        lbScrollBar.value = 1;


        lbPlayerRowComponents.SetTexts("--", lbPlayerRowComponents.GetName(), lbPlayerRowComponents.GetScore());
        lbPlayerRowComponents.SetLoadingCircle(true);

        MasterController.instance.LeaderboardController.InstantiateInterface(CloudSaveController.instance.GetLeaderboardID(SceneManager.GetActiveScene().name), GrandLeaderboard.UserScope.Friends);

        Leaderboard_CheckScrollBar();

    }

    public void TurnOnVignette()
    {
        Vignette.SetActive(true);
    }

    public void TurnOffVignette()
    {
        Vignette.SetActive(false);
    }

    public void SetFastForwardText(bool newState)
    {
        if(blockUIElementsRecordMode == true)
        {
            // Record mode forces the text off, whatever newState asks.
            newState = false;
        }

        fastForwardText.SetActive(newState);
    }

    public void SetFastForwardEffect(bool newState)
    {
        if (blockUIElementsRecordMode == true)
        {
            newState = false;
        }

        // Turns the icon and the main camera's noise effect on or off together.
        fastForwardIcon.SetActive(newState);
        noiseAndStratchesCE.enabled = newState;
    }

    /// <summary>
    /// Cameras switched off by TurnOffAllEnabledCameras, and their count, kept for
    /// TurnOnAllEnabledCameras.
    /// </summary>
    List<Camera> allEnabledCameras;
    int count;
    private int i;
    private int touchCountValue;

    public void TurnOffAllEnabledCameras()
    {
        // FindObjectsOfType returns cameras on active objects only. Cameras whose component is
        // disabled are then removed, iterating backwards so RemoveAt does not shift entries not
        // yet visited, which leaves only cameras that are on.
        allEnabledCameras = (FindObjectsOfType<Camera>()).ToList<Camera>();

        count = allEnabledCameras.Count;
        for (int i = count - 1; i >= 0; i--)
        {


            if (allEnabledCameras[i].enabled == false)
            {
                allEnabledCameras.RemoveAt(i);
            }
        }

        count = allEnabledCameras.Count;
        // Only these cameras are remembered, so TurnOnAllEnabledCameras restores exactly the set
        // that was on. A second call before restoring finds none enabled and replaces the list
        // with an empty one.
        for (int i = 0; i < count; i++)
        {
            allEnabledCameras[i].enabled = false;
        }


    }

    public void TurnOnAllEnabledCameras()
    {
        // Before any TurnOffAllEnabledCameras call, count is 0 and the loop does nothing.
        for (int i = 0; i < count; i++)
        {
            allEnabledCameras[i].enabled = true;
        }
    }

    public void SKIPProgressShow()
    {
        SKIPProgress.SetActive(true);
    }

    public void SKIPProgressHide()
    {
        SKIPProgress.SetActive(false);
        // Hiding also resets the fill to 0, so the next show starts empty.
        SkipProgressFillSet(0f);
    }

    public void SkipProgressFillSet(float amount)
    {
        // Unity's Image clamps fillAmount to the range 0 to 1.
        SKIPImageFill.fillAmount = amount;
    }

    public void EnableCameraEnvironment()
    {
        cameraEnvironmentC.enabled = true;
    }

    public void DisableCameraEnvironment()
    {
        cameraEnvironmentC.enabled = false;
    }

    public void ShowBossLife()
    {
        if (blockUIElementsRecordMode == true) return;

        BOSSLife.SetActive(true);
    }
    public void UpdateBossLife(float actualBossLifePercentage)
    {
        v2Temp = bossLifeBar.offsetMax;
        // Moves the bar's right edge: x = -W + W·p - margin. With a 200-wide background and p =
        // 0.5, x = -200 + 100 - 2.5 = -102.5. p = 1 gives -2.5 and p = 0 gives -202.5, and p
        // outside 0 to 1 is not clamped.
        v2Temp.x = (-bossLifeBarBGWidth + bossLifeBarBGWidth * actualBossLifePercentage) - bossLifeBarMargin;
        bossLifeBar.offsetMax = v2Temp;
    }

    public void RefreshMagazineAnimatorSpeed()
    {
        // Both magazines refresh their animator speed, and the progress animation gets the reload
        // time from ShotController when that controller exists.
        magazineMainHeader.RefreshMagazineAnimatorSpeed();
        magazineSpecialHeader.RefreshMagazineAnimatorSpeed();
        if (MasterController.instance.ReloadProgressController)
        {
            MasterController.instance.ReloadProgressController.RefreshAnimatorSpeed(MasterController.instance.ShotController.GetReloadTime());
        }
    }

    /// <summary>
    /// Checked by the HUD effect methods, which return early or force their element off while it is
    /// set.
    /// </summary>
    bool blockUIElementsRecordMode = false;
    public void SetBlockUIElementsRecordMode(bool newState)
    {
        newState = false; // disabled
        blockUIElementsRecordMode = newState;
        if (newState == true)
        {
            hudLives.gameObject.SetActive(false);
            hudShields.gameObject.SetActive(false);
            CinematicTarges.SetActive(false);
            maxWeaponAmmoText.gameObject.SetActive(false);
        }
    }

    public void SetDemoUI(bool condition)
    {
        // Demo mode shows the vignette and hides the star bar and combo text; false reverses all
        // three.
        Vignette.SetActive(condition);
        StarBar.SetActive(!condition);
        ComboText.SetActive(!condition);
    }

    public void HideMagazineAndLives()
    {
        // Hides the magazines by disabling their camera, and hides the life icons' images rather
        // than their objects.
        cameraMagazines.enabled = false;
        hudLives.HideImages();
    }
    public void ShowMagazineAndLives()
    {
        cameraMagazines.enabled = true;
        hudLives.ShowImages();

    }

    public void PlayerShotVFX(Vector2 newScreenPosition)
    {
        // newScreenPosition is read as a fraction of the canvas size. For example, (0.5, 0.25) on
        // a 1920×1080 canvas becomes anchored position (960, 270) from the flash's anchors.
        newScreenPosition.x = newScreenPosition.x * canvasRectTransform.sizeDelta.x;
        newScreenPosition.y = newScreenPosition.y * canvasRectTransform.sizeDelta.y;
        playerShotRectTransform.anchoredPosition = newScreenPosition;
        // Each new shot stops the previous flash routine before starting a fresh one, so an
        // earlier routine cannot hide the image while the new flash is showing.
        StopCoroutine(playerShotVFXAnimationRoutine);
        playerShotVFXAnimationRoutine = PlayerShotVFXAnimation();
        StartCoroutine(playerShotVFXAnimationRoutine);
    }

    IEnumerator PlayerShotVFXAnimation()
    {
        // The image stays on across two end-of-frame waits, so it is visible for about two
        // rendered frames.
        playerShotImage.enabled = true;
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        playerShotImage.enabled = false;
    }


    public void SetCanvasOverlayToCamera()
    {
        // The canvas camera is created once and reused on later calls.
        if(cameraCanvas == null)
        {
            CameraCanvasObj = new GameObject();
            CameraCanvasObj.name = "CameraCanvas";
            CameraCanvasObj.transform.position = Vector3.zero;
            CameraCanvasObj.transform.rotation = Quaternion.identity;
            CameraCanvasObj.transform.localScale = Vector3.one;

            cameraCanvas = CameraCanvasObj.AddComponent<Camera>();
        }

        if (cameraCanvas != null)
        {
            // The camera is disabled while it is configured, then enabled. It renders only the UI
            // and UIEvents layers and clears only depth, so it draws over earlier cameras. Its far
            // plane of 2 keeps only elements close to it.
            cameraCanvas.enabled = false;
            canvasUI.renderMode = RenderMode.ScreenSpaceCamera;
            canvasUI.worldCamera = cameraCanvas;
            cameraCanvas.cullingMask = 1 << LayerMask.NameToLayer("UI") | 1 << LayerMask.NameToLayer("UIEvents");
            cameraCanvas.fieldOfView = 45f;
            cameraCanvas.clearFlags = CameraClearFlags.Depth;
            cameraCanvas.farClipPlane = 2;
            cameraCanvas.enabled = true;

            

        }
    }

    public void SetCanvasCameraToOverlay()
    {

        // An overlay canvas does not render through worldCamera, so the camera assigned earlier is
        // left in place for a later switch back.
        canvasUI.renderMode = RenderMode.ScreenSpaceOverlay;
        if (cameraCanvas != null)
        {
            cameraCanvas.enabled = true;
        }

    }

    public void SetButtonPauseActive(bool newState)
    {
        ButtonPause.SetActive(newState);
    }

    Button buttonRetry;
    Button buttonProceed;
    Button buttonLeaderboard;
    Button buttonAchievements;

    GameObject ButtonsSessionEnded;
    GameObject ButtonsSocial;

    GameObject TokensArea;
    public void ButtonsInteractable(bool newState)
    {
        // The social and proceed buttons follow newState. Retry follows it only when retryAllowed,
        // and is hidden otherwise.
        buttonLeaderboard.interactable = newState;
        buttonAchievements.interactable = newState;

        buttonRetry.interactable = (retryAllowed == true) ? newState : false;
        buttonRetry.gameObject.SetActive(retryAllowed);
        buttonProceed.interactable = newState;
    }

    public void UpdateTokenQuantity()
    {
        // For example, 3 tokens show as "3×".
        TextController.instance.WriteText(tokensQuantity,InventoryController.instance.GetTokensQuantity() + "×");
    }


    GameObject TokensPopUpObj;
    private GameObject TokensPopUpObjTemp;
    private Animator tokenAnimator;
    private Animator tokenSlotAnimator;
    private RectTransform tokenAreaRT;
    private MenuLevelTokensPopUp tokensPopUp;

    public void TokenAnimate()
    {
        tokenAnimator.SetTrigger(AnimatorStrings.hash_t_ANIMATE);
    }
    public void TokensPopUpClose()
    {
        if (tokensPopUp != null)
        {
            tokensPopUp.AnimationClosePopUp();
        }
    }
    public void TokensPopUpOpen()
    {
        // Reuses the cached popup, or else one already in the scene, or else instantiates the
        // TokensPopUpPanel prefab from Resources, then opens whichever was found.
        if (tokensPopUp == null)
        tokensPopUp = FindObjectOfType<MenuLevelTokensPopUp>();

    

        if (tokensPopUp == null)
        {
            TokensPopUpObj = (GameObject)Resources.Load("TokensPopUpPanel");
            TokensPopUpObjTemp = (GameObject)Instantiate(TokensPopUpObj);
            tokensPopUp = TokensPopUpObjTemp.GetComponent<MenuLevelTokensPopUp>();

        }

        if (tokensPopUp != null)
        {
            tokensPopUp.OpenPopUp();
        }

    }
    private Text tokensQuantity;
    private Text tokensTimer;
    /// <summary>
    /// Token area widths: 100 for the plain count and 160 (below) for the endless timer.
    /// </summary>
    private const float tokenAreaNormalWidth = 100f;
    [SerializeField]
    private Color tokenBaseNormal;
    [SerializeField]
    private Color tokenBaseEndless;
    private const float tokenAreaEndlessWidth = 160f;
    private Image iconEndlessTokens;
    private Image tokensBase;

    private float tokensTimeLeftInSeconds;
    private string tokenHours;
    private string tokenMinutes;
    private string tokenSeconds;

    private IEnumerator UpdateEndlessTokensRoutine()
    {
        // Switches the token area to the endless layout: a wider area, the endless base color, the
        // timer and endless icon on, and the count hidden.
        tokensTimer.fontSize = 16;
        tokenAreaRT.sizeDelta = new Vector2(tokenAreaEndlessWidth, tokenAreaRT.rect.height);
        tokensBase.color = tokenBaseEndless;
        tokensTimer.enabled = true;
        tokensQuantity.enabled = false;
        iconEndlessTokens.enabled = true;

        // The time left is taken as an absolute value and split into hh:mm:ss. For example, 3725 s
        // gives hours 3725/3600 = 1, minutes (3725 - 3600)/60 = 2 and seconds 3725 % 60 = 5, so
        // "01:02:05". Under an hour, 125 s gives "00:02:05".
        tokensTimeLeftInSeconds = Mathf.Abs(InventoryController.instance.GetEndlessTokensTimeLeft());
        if (tokensTimeLeftInSeconds >= 3600f)
        {
            tokenHours = Mathf.Floor((int)(tokensTimeLeftInSeconds / 3600)).ToString("00");
            tokenMinutes = Mathf.Floor((int)(((int)tokensTimeLeftInSeconds - (3600 * (int)(tokensTimeLeftInSeconds / 3600))) / 60)).ToString("00");
        }
        else
        {
            tokenHours = "00";
            tokenMinutes = Mathf.Floor((int)tokensTimeLeftInSeconds / 60).ToString("00");
        }
        tokenSeconds = ((int)tokensTimeLeftInSeconds % 60).ToString("00");

        tokensTimer.text = tokenHours + ":" + tokenMinutes + ":"; tokensTimer.text += tokenSeconds;

        // Each pass waits 0.5 s, recomputes and writes the timer, then waits another 0.5 s and
        // writes the same text, so the shown value changes about once per real second. The loop
        // ends when endless tokens expire.
        while (InventoryController.instance.GetEndlessTokens() == true)
        {
            yield return CoroutineUtil.WaitForRealSeconds(0.5f);

            tokensTimeLeftInSeconds = Mathf.Abs(InventoryController.instance.GetEndlessTokensTimeLeft());
            if (tokensTimeLeftInSeconds >= 3600f)
            {
                tokenHours = Mathf.Floor((int)(tokensTimeLeftInSeconds / 3600)).ToString("00");
                tokenMinutes = Mathf.Floor((int)(((int)tokensTimeLeftInSeconds - (3600 * (int)(tokensTimeLeftInSeconds / 3600))) / 60)).ToString("00");
            }
            else
            {
                tokenHours = "00";
                tokenMinutes = Mathf.Floor((int)tokensTimeLeftInSeconds / 60).ToString("00");
            }
            tokenSeconds = ((int)tokensTimeLeftInSeconds % 60).ToString("00");

            tokensTimer.text = tokenHours + ":" + tokenMinutes + ":"; tokensTimer.text += tokenSeconds;

            yield return CoroutineUtil.WaitForRealSeconds(0.5f);
            tokensTimer.text = tokenHours + ":" + tokenMinutes + ":"; tokensTimer.text += tokenSeconds;

        }
        // After expiry, the timer shows zeros for one frame. ResetTokenArea then restores the
        // normal layout, or starts another routine if endless tokens are on again.
        tokensTimer.text = "00:00:00";

        yield return null;

        ResetTokenArea();
    }

    public void ResetTokenArea()
    {
        // Each call while endless tokens are on starts another UpdateEndlessTokensRoutine without
        // stopping earlier ones, so repeated calls run several at once.
        if (InventoryController.instance.GetEndlessTokens() == true)
        {
            StartCoroutine(UpdateEndlessTokensRoutine());
        }
        else
        {
            tokenAreaRT.sizeDelta = new Vector2(tokenAreaNormalWidth, tokenAreaRT.rect.height);
            tokensBase.color = tokenBaseNormal;
            tokensTimer.enabled = false;
            tokensQuantity.enabled = true;
            iconEndlessTokens.enabled = false;

        }
    }

    /// <summary>
    /// Two buttons - one to social activities and the other to settings.
    /// </summary>
    public void ShowButtonsSessionEnded()
    {
        ButtonsSessionEnded.SetActive(true);

        // The token area, its refresh and the retry button appear only when retryAllowed. The slot
        // SHOW trigger and the quantity text are updated in both cases.
        if (retryAllowed)
        {
            ResetTokenArea();
        }
        TokensArea.SetActive(retryAllowed);
        tokenSlotAnimator.SetTrigger(AnimatorStrings.hash_t_SHOW);
        

        buttonRetry.gameObject.SetActive(retryAllowed);

        UpdateTokenQuantity();
    }

    private IEnumerator WaitForInputToProceed()
    {
        // Waits for a left mouse press or about 5 unscaled seconds, whichever comes first, then
        // loads MenuLevel_Standalone. Unscaled time keeps the countdown running when
        // Time.timeScale is 0.
        float countDown = 5f;

        while (Input.GetKeyDown(KeyCode.Mouse0) == false)
        {            
            if(countDown < 0)
            {
                break;
            }

            countDown -= Time.unscaledDeltaTime;
            yield return null;
        }

        FXLoadingAnimationController.instance.LoadNextScene("MenuLevel_Standalone");
        yield return null;
    }

    public void ShowButtonsSocial()
    {
        ButtonsSocial.SetActive(true);
    }

    public void HideButtonsSessionEnded()
    {
        ButtonsSessionEnded.SetActive(false);
        TokensArea.SetActive(false);
    }

    public void HideButtonsSocial()
    {
        ButtonsSocial.SetActive(false);
    }

    private void Leaderboard_SetFadeBottom(bool condition)
    {
        lbFadeBottom.enabled = condition;
    }

    private void Leaderboard_SetFadeUp(bool condition)
    {
        lbFadeUp.enabled = condition;
    }

    public void Leaderboard_CheckScrollBar()
    {
        // The fades follow the scrollbar value. Above 0.9 only the bottom fade shows, above 0.1 up
        // to 0.9 both show, and 0.1 or below only the top fade shows; for example, 0.5 shows both.
        // An inactive scrollbar hides both.
        if (lbScrollBar.isActiveAndEnabled)
        {
            if (lbScrollBar.value > 0.9f)
            {
                Leaderboard_SetFadeUp(false);
                Leaderboard_SetFadeBottom(true);
            }
            else if (lbScrollBar.value > 0.1f)
            {

                Leaderboard_SetFadeUp(true);
                Leaderboard_SetFadeBottom(true);
            }
            else
            {
                Leaderboard_SetFadeUp(true);
                Leaderboard_SetFadeBottom(false);
            }
        }
        else
        {
            Leaderboard_SetFadeUp(false);
            Leaderboard_SetFadeBottom(false);
        }
    }

    private IEnumerator ActivateScrollBarFadeCheck()
    {
        // WaitUntil re-checks every frame until the scrollbar is active and enabled.
        yield return new WaitUntil(() =>
        {
            bool someCondition = true;
            return (lbScrollBar.isActiveAndEnabled == someCondition);
        });

        if (lbScrollBar != null)
        {
            // Sets the first persistent onValueChanged listener wired in the Inspector (index 0)
            // to RuntimeOnly, so it fires in play mode.
            lbScrollBar.onValueChanged.SetPersistentListenerState(0, UnityEngine.Events.UnityEventCallState.RuntimeOnly);

        }
    }
}
