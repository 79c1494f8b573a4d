/*
 * Drives a settings and pause menu that comes in three variants chosen by menuType: the main menu,
 * an in-game pause menu, and a SureShot variant for which nearly every panel method returns early.
 * Button handlers call a Show method, which goes through Action to hide the panels, start the
 * Escape-key coroutine and show the back control, then activates one panel and fills its widgets
 * from UserConfigController, SoundController and InventoryController. A setting change is written
 * to those singletons first and then read back to refresh its label. Restarting a level uses an
 * endless-token period or spends a token, and otherwise opens a token pop-up.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuSettingsController : MonoBehaviour
{
    // References
    [SerializeField] MenuType menuType = MenuType.Menu;
    /// <summary>
    /// Child that holds the visible menu. In the InGame variant it is kept active and shown or
    /// hidden through its Animator triggers; in the other variants it is switched with SetActive.
    /// </summary>
    [SerializeField] GameObject MyChild;
    /// <summary>
    /// The music slider uses the same scale as the stored music volume. The effects slider shows
    /// ten times the stored effects volume, so a stored 0.7 appears as 7.
    /// </summary>
    [SerializeField] Slider musicSlider;
    [SerializeField] Slider audioFxSlider;
    [SerializeField] Text title;
    [SerializeField] Text buttonVideoResolutionText;
    [SerializeField] Text buttonVibrateText;
    [SerializeField] Text buttonFrameRateText;
    [SerializeField] Text buttonVsyncText;
    [SerializeField] Text buttonVideo;
    [SerializeField] Text tokenQuantityText;
    [SerializeField] Text versionText;
    [SerializeField] Text timeNumber;
    [SerializeField] Text restartMessage;

    [SerializeField] Button vibrateButton;
    [SerializeField] Button frameRateButton;
    [SerializeField] Button vsyncButton;
    [SerializeField] Button restartButton;

    [SerializeField] Sprite iconVibrateOn;
    [SerializeField] Sprite iconVibrateOff;

    /// <summary>
    /// In Awake, the Menu variant applies this sprite to both cloud icons.
    /// </summary>
    [SerializeField] Sprite androidCloud;
    [SerializeField] Sprite iosCloud;

    [SerializeField] Image iconVibrate;
    [SerializeField] Image iconEndlessTokens;
    [SerializeField] Image iconButtonLoadSave;
    [SerializeField] Image iconButtonSaveScreen;
    [SerializeField] Image iconPauseButton;

    // Objects

    // Top Button Back
    [SerializeField] GameObject ButtonBack;
    /// <summary>
    /// Hidden in Awake unless restartAllowed is set in the inspector.
    /// </summary>
    [SerializeField] GameObject ButtonRestart;
    // Main Screen
    [SerializeField] GameObject ConfigMainScreen;
    // Video Screen
    [SerializeField] GameObject ConfigVideoScreen;
    // Audio Screen
    [SerializeField] GameObject ConfigAudioScreen;
    // Credits Screen
    [SerializeField] GameObject ConfigCreditsScreen;
    // Quit Screen
    [SerializeField] GameObject ConfigQuitScreen;
    // Delete Screen
    [SerializeField] GameObject ConfigDeleteDataScreen;

    // Options Screen
    [SerializeField] GameObject ConfigOptionsScreen;
    // Main Menu Screen
    [SerializeField] GameObject ConfigMainMenuScreen;
    // Restart Screen
    [SerializeField] GameObject ConfigRestartScreen;
    // Language Screen
    [SerializeField] GameObject ConfigLanguageScreen;
    // Options Screen
    [SerializeField] GameObject ConfigGameOptionsScreen;
    // Save Screen
    [SerializeField] GameObject ConfigSaveScreen;

    [SerializeField] Animator tokenAnimator;

    // GameObject references
    [SerializeField] SceneSnapshot sceneSnapshot;

    // Project specific button text
    [SerializeField] Text videoButtonText;
    [SerializeField] Text audioButtonText;
    [SerializeField] Text creditsButtonText;
    [SerializeField] Text quitButtonText;
    [SerializeField] Text optionsButtonText;
    [SerializeField] Text mainMenuButtonText;
    [SerializeField] Text restartButtonText;
    [SerializeField] Text languageButtonText;
    [SerializeField] Text gameOptionsButtonText;
    [SerializeField] Text saveScreenButtonText;
    [SerializeField] Text resumeButtonText;
    [SerializeField] Text vibrateButtonText;
    [SerializeField] Text deleteButtonText;
    [SerializeField] Text downloadButtonText;

    [SerializeField] bool restartAllowed = false;

    // Variables
    float musicVolumeTemp;
    float fxVolumeTemp;
    /// <summary>
    /// Absolute remaining endless-token time, read again on each pass of the timer loop.
    /// </summary>
    float timeLeftInSeconds;

    /// <summary>
    /// Stays false until the first ChangeAudioFxVolume call, which it swallows; every later call
    /// applies the slider value.
    /// </summary>
    bool skipFirstAudioFXUpdate = false;

    /// <summary>
    /// Set by the PaintBG callback; the snapshot coroutines keep waiting until it is true.
    /// </summary>
    bool isReady = false;

    bool blockUIElementsRecordMode = false;

    /// <summary>
    /// Loop condition of UpdateCoroutine, and the guard that stops a second copy from being
    /// started.
    /// </summary>
    bool updateCoroutineRunning = false;

    /// <summary>
    /// Set by RestartSceneRoutine and cleared in Awake; while it is set, ShowSettingsMainPanel does
    /// nothing.
    /// </summary>
    bool blockGoToMainPanel = false;

    /// <summary>
    /// Two-digit timer parts, kept between the two half-second waits of the endless-token loop.
    /// </summary>
    string minutes;
    string seconds;
    string hours;

    Animator myAnimator;

    GameObject gameObjectTemp;

    GameObject TokensPopUpObj;
    GameObject TokensPopUpObjTemp;

    /// <summary>
    /// The exact enumerator handed to StartCoroutine, kept so StopCoroutine can stop that same
    /// instance.
    /// </summary>
    IEnumerator coroutineTemp;

    /// <summary>
    /// Cached pop-up, either found in the scene or instantiated from Resources, and reused on later
    /// failed restarts.
    /// </summary>
    MenuLevelTokensPopUp tokensPopUp;

    [HeaderAttribute("SURE SHOT")]
    [SerializeField] GameObject SureShotPauseText;
    [SerializeField] GameObject SureShotBar;

    /// <summary>
    /// Menu uses the credits, delete, options, language and save panels. InGame uses the main-menu
    /// and restart panels and drives MyChild through its Animator. SureShot only switches MyChild
    /// and two indicator objects.
    /// </summary>
    public enum MenuType { Menu, InGame, SureShot };

    #region Main Functions
    // Use this for initialization
    void Awake()
    {
        // The SureShot variant never gets an animator. For InGame without one, SetPanelActive only
        // keeps the child active and fires no trigger.
        if (menuType != MenuType.SureShot && MyChild && MyChild.GetComponent<Animator>())
        {
            myAnimator = MyChild.GetComponent<Animator>();
        }

        if (menuType == MenuType.Menu)
        {
            iconButtonLoadSave.sprite = androidCloud;
            iconButtonSaveScreen.sprite = androidCloud;
        }

        // For InGame this fires the GOOUT trigger and resumes LookAtTargetPLAY updates instead of
        // deactivating the child.
        SetPanelActive(false);

        if(menuType == MenuType.SureShot)
        {
            if(SureShotPauseText)
            {
                SureShotPauseText.SetActive(false);
            }
            if(SureShotBar)
            {
                SureShotBar.SetActive(false);
            }
        }

        blockGoToMainPanel = false;

        if(!restartAllowed)
        {
            if (ButtonRestart != null)
            {
                ButtonRestart.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Checks the Escape key once per frame and toggles the game between paused and unpaused.
    /// Frames with no GameController are skipped.
    /// </summary>
    private IEnumerator UpdateCoroutine()
    {
        while(updateCoroutineRunning)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (MasterController.instance.GameController != null)
                {
                    if (MasterController.instance.GameController.GetGamePaused())
                    {
                        GameControllerUnPause();
                    }
                    else
                    {
                        GameControllerPause();
                    }
                }
            }

            yield return null;
        }
    }

    public void StartUpdateCoroutine()
    {
        if (updateCoroutineRunning)
        {
            return;
        }

        // The flag must be set before StartCoroutine, because Unity runs the coroutine at once up
        // to its first yield; with the flag still false, the while loop would exit straight away.
        coroutineTemp = UpdateCoroutine();
        updateCoroutineRunning = true;
        StartCoroutine(coroutineTemp);
    }

    public void StopUpdateCoroutine()
    {
        // Does nothing if the coroutine was never started. Otherwise it clears the flag and stops
        // the stored instance, so the next Start creates a fresh enumerator.
        if (coroutineTemp == null)
        {
            return;
        }

        updateCoroutineRunning = false;
        StopCoroutine(coroutineTemp);
    }

    #endregion

    #region Object State Functions
    void SetObjectFalse(GameObject obj)
    {
        if (obj)
        {
            obj.SetActive(false);
        }
    }

    /// <summary>
    /// Only the component's enabled flag changes; coroutines that this MonoBehaviour has already
    /// started keep running.
    /// </summary>
    public void SetThisActive(bool newState)
    {
        enabled = newState;
    }

    public void SetPanelActive(bool newState)
    {
        // The in-game child stays active so its Animator can play both the entry and the exit
        // animation; visibility comes from the triggers.
        if (menuType == MenuType.InGame)
        {
            if (MyChild)
            {
                MyChild.SetActive(true);
            }

            if (myAnimator)
            {
                if (newState)
                {
                    // Opening the pause menu stops LookAtTargetPLAY updates, and closing it
                    // resumes them.
                    myAnimator.SetTrigger(AnimatorStrings.hash_b_GOIN);

                    if (MasterController.instance.LookAtTargetPLAY)
                    {
                        MasterController.instance.LookAtTargetPLAY.StopUpdates();
                    }
                }
                else
                {
                    myAnimator.SetTrigger(AnimatorStrings.hash_b_GOOUT);

                    if (MasterController.instance.LookAtTargetPLAY != null)
                    {
                        MasterController.instance.LookAtTargetPLAY.StartUpdates();
                    }
                }
            }
        }
        else
        {
            // Menu and SureShot variants simply activate or deactivate the child.
            if (MyChild)
            {
                MyChild.SetActive(newState);
            }
        }
    }

    #endregion

    #region Check UI Functions

    /// <summary>
    /// Refreshes every settings widget and label for the pause menu. The back button is hidden
    /// because the main settings screen is the root. The pause icon is hidden when the record-mode
    /// flag is set.
    /// </summary>
    public void LateChecks()
    {
        if(menuType == MenuType.SureShot)
        {
            return;
        }

        CheckVibrate();
        CheckMusicVolume();
        CheckAudioFxVolume();
        CheckResolution();
        ButtonBack.SetActive(false);
        CheckFrameRate();
        CheckVsync();

        WriteButtonTexts();

        if (blockUIElementsRecordMode)
        {
            iconPauseButton.enabled = false;
        }
    }

    /// <summary>
    /// Same refresh as LateChecks, but it does not touch ButtonBack or the pause icon.
    /// </summary>
    public void MainMenuChecks()
    {
        if (menuType == MenuType.SureShot)
        {
            return;
        }

        CheckVibrate();
        CheckMusicVolume();
        CheckAudioFxVolume();
        CheckResolution();
        CheckFrameRate();
        CheckVsync();

        WriteButtonTexts();
    }

    /// <summary>
    /// Every label is optional and an unassigned one is skipped. The options and game-options
    /// buttons share the titleOptions key.
    /// </summary>
    void WriteButtonTexts()
    {
        if (videoButtonText)
        {
            TextController.instance.TranslateAndWriteText(videoButtonText, "titleVideo", TextController.ChangeCase.Upper);
        }

        if (audioButtonText)
        {
            TextController.instance.TranslateAndWriteText(audioButtonText, "titleAudio", TextController.ChangeCase.Upper);
        }

        if (creditsButtonText)
        {
            TextController.instance.TranslateAndWriteText(creditsButtonText, "titleCredits", TextController.ChangeCase.Upper);
        }

        if (quitButtonText)
        {
            TextController.instance.TranslateAndWriteText(quitButtonText, "titleQuit", TextController.ChangeCase.Upper);
        }

        if(saveScreenButtonText)
        {
            TextController.instance.TranslateAndWriteText(saveScreenButtonText, "titleSavedData", TextController.ChangeCase.Upper);
        }

        if (optionsButtonText)
        {
            TextController.instance.TranslateAndWriteText(optionsButtonText, "titleOptions", TextController.ChangeCase.Upper);
        }

        if (mainMenuButtonText)
        {
            TextController.instance.TranslateAndWriteText(mainMenuButtonText, "titleMainMenu", TextController.ChangeCase.Upper);
        }

        if (restartButtonText)
        {
            TextController.instance.TranslateAndWriteText(restartButtonText, "titleRestart", TextController.ChangeCase.Upper);
        }

        if (languageButtonText)
        {
            TextController.instance.TranslateAndWriteText(languageButtonText, "titleLanguage", TextController.ChangeCase.Upper);
        }

        if (gameOptionsButtonText)
        {
            TextController.instance.TranslateAndWriteText(gameOptionsButtonText, "titleOptions", TextController.ChangeCase.Upper);
        }

        if (resumeButtonText)
        {
            TextController.instance.TranslateAndWriteText(resumeButtonText, "titleResume", TextController.ChangeCase.Upper);
        }

        if (vibrateButtonText)
        {
            TextController.instance.TranslateAndWriteText(vibrateButtonText, "titleVibrate", TextController.ChangeCase.Upper);
        }

        if (deleteButtonText)
        {
            TextController.instance.TranslateAndWriteText(deleteButtonText, "titleDelete", TextController.ChangeCase.Upper);
        }

        if (downloadButtonText)
        {
            TextController.instance.TranslateAndWriteText(downloadButtonText, "titleLoadFromCloud", TextController.ChangeCase.Upper);
        }
    }

    #endregion

    #region Animation related Functions
    public void Animate(int newHash)
    {
    }

    // Get the BG snapshot
    public IEnumerator BackgroundSnapshot()
    {
        // Waiting for the end of the frame lets the frame finish rendering before PaintBG captures
        // the background. PaintBG runs on sceneSnapshot, so its lifetime follows that object, and
        // this coroutine waits until the callback reports ready.
        yield return new WaitForEndOfFrame();

        sceneSnapshot.StartCoroutine(sceneSnapshot.PaintBG((ready) =>
        {
            isReady = ready;

            if (ready)
            {
                Animate(AnimatorStrings.hash_b_GOIN);
            }
        }));

        while (!isReady)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    public IEnumerator ShowMenuImmediate()
    {
        // Same flow as BackgroundSnapshot; only the trigger hash passed to Animate once the
        // background is painted differs.
        yield return new WaitForEndOfFrame();

        sceneSnapshot.StartCoroutine(sceneSnapshot.PaintBG((ready) =>
        {
            isReady = ready;

            if (ready)
            {
                Animate(AnimatorStrings.hash_t_ANIMATE);
            }
        }));

        while (!isReady)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    public void SceneSnapshotActive(bool newState)
    {
        // The snapshot may be unassigned here. The two camera methods below use it without a
        // check.
        if (sceneSnapshot != null)
        {
            sceneSnapshot.Active(newState);
        }
    }

    public void BackedUpCamerasActive()
    {
        sceneSnapshot.BackedUpCamerasActive(true);
    }

    public void BackedUpCamerasInactive()
    {
        sceneSnapshot.BackedUpCamerasActive(false);
    }
    #endregion

    #region Vibrate Functions
    public void CheckVibrate()
    {
        // Any stored value other than 1 shows the off icon.
        if (UserConfigController.instance.GetVibrate() == 1)
        {
            iconVibrate.sprite = iconVibrateOn;
        }
        else
        {
            iconVibrate.sprite = iconVibrateOff;
        }
    }
    #endregion

    #region Volume Functions
    public void CheckMusicVolume()
    {
        // Reads the stored volume, shows it on the slider, and applies it again so the slider and
        // SoundController agree.
        musicVolumeTemp = SoundController.instance.GetMusicVolume();

        musicSlider.value = musicVolumeTemp;

        SoundController.instance.UpdateMusicVolume(musicVolumeTemp);
    }

    public void CheckAudioFxVolume()
    {
        fxVolumeTemp = SoundController.instance.GetFxVolume();

        // Scales the stored value up for the slider: 0.5 becomes 5. ChangeAudioFxVolume applies
        // the reverse factor of 0.1.
        audioFxSlider.value = fxVolumeTemp * 10;

        SoundController.instance.UpdateFxVolume(fxVolumeTemp);
    }
    #endregion 

    #region Frame Rate

    public void CheckFrameRate()
    {
        SetFrameRate();
    }

    public void CheckVsync()
    {
        SetVsync();
    }
    #endregion

    #region Resolution related Functions

    public void CheckResolution()
    {
        SetResolution();
    }

    public void NextResolution()
    {
        UserConfigController.instance.VideoResolutionNext();
        SetResolution();
    }

    public void PreviousResolution()
    {
        UserConfigController.instance.VideoResolutionPrevious();
        SetResolution();
    }

    void SetResolution()
    {
        // Stage 1 shows Mid and stage 2 shows Low. Stage 0, or any other value, falls to the
        // default and shows High.
        switch (UserConfigController.instance.GetVideoResolutionStage())
        {
            case 1:
                TextController.instance.TranslateAndWriteText(buttonVideoResolutionText, "titleMid", TextController.ChangeCase.Upper);
                break;
            case 2:
                TextController.instance.TranslateAndWriteText(buttonVideoResolutionText, "titleLow", TextController.ChangeCase.Upper);
                break;
            default:
                TextController.instance.TranslateAndWriteText(buttonVideoResolutionText, "titleHigh", TextController.ChangeCase.Upper);
                break;
        }
    }
    #endregion

    #region Volume related Functions
    public void ChangeMusicVolume()
    {
        musicVolumeTemp = musicSlider.value;

        SoundController.instance.UpdateMusicVolume(musicVolumeTemp);
    }

    public void ChangeAudioFxVolume()
    {
        // The first call is ignored. After that, a slider value of 7 is applied as
        // UpdateFxVolume(0.7), and a sample sound plays so the level can be heard.
        if (skipFirstAudioFXUpdate)
        {
            fxVolumeTemp = audioFxSlider.value;

            SoundController.instance.UpdateFxVolume(fxVolumeTemp * 0.1f);
            SoundController.instance.playSFXVolumeSlider();
        }

        skipFirstAudioFXUpdate = true;
    }
    #endregion

    #region Vibrate on and off

    public void ChangeButtonVibrate()
    {
        // The stored setting is changed first, and the icon is then read back from it.
        UserConfigController.instance.ChangeVibrate();
        CheckVibrate();
    }
    #endregion

    #region Frame Rate Target Functions

    public void NextFrameRate()
    {
        UserConfigController.instance.FrameRateNext();
        SetFrameRate();
    }

    public void PreviousFrameRate()
    {
        UserConfigController.instance.FrameRatePrevious();
        SetFrameRate();
    }

    void SetFrameRate()
    {
        // The frame-rate target is shown as a plain number, not a translated key.
        TextController.instance.WriteText(buttonFrameRateText, UserConfigController.instance.GetFrameRateTarget().ToString());
    }
    #endregion

    #region Vsync Functions

    public void ChangeButtonVsync()
    {
        UserConfigController.instance.ChangeVsync();
        SetVsync();
    }

    void SetVsync()
    {
        // Only 0 and 1 have labels; any other value leaves the previous text in place.
        switch (UserConfigController.instance.GetVsync())
        {
            case 0:
                TextController.instance.TranslateAndWriteText(buttonVsyncText, "titleOff", TextController.ChangeCase.Upper);
                break;
            case 1:
                TextController.instance.TranslateAndWriteText(buttonVsyncText, "titleOn", TextController.ChangeCase.Upper);
                break;
        }
    }
    #endregion

    #region Action Button Functions
    void TurnOffPanels()
    {
        // Hides the panels shared by both variants, then the ones specific to the current variant.
        // Called through Action before each Show method activates its own panel.
        if (menuType == MenuType.SureShot)
        {
            return;
        }

        ConfigMainScreen.SetActive(false);
        ConfigAudioScreen.SetActive(false);
        ConfigQuitScreen.SetActive(false);
        ConfigVideoScreen.SetActive(false);
        ConfigGameOptionsScreen.SetActive(false);

        if (menuType == MenuType.Menu)
        {
            ConfigCreditsScreen.SetActive(false);
            ConfigDeleteDataScreen.SetActive(false);
            ConfigOptionsScreen.SetActive(false);
            ConfigLanguageScreen.SetActive(false);
            ConfigSaveScreen.SetActive(false);
        }
        else if (menuType == MenuType.InGame)
        {
            ConfigMainMenuScreen.SetActive(false);
            ConfigRestartScreen.SetActive(false);
            // Leaving any in-game panel puts the canvas back to overlay. The restart screen
            // switches it to camera mode again afterwards.
            MasterController.instance.UIController.SetCanvasCameraToOverlay();
        }

    }

    public void ShowSettingsMainPanel()
    {
        // This guard is the only difference from ShowSettingsMainScreen. It keeps the main panel
        // from reopening while a restart is in progress.
        if (blockGoToMainPanel)
        {
            return;
        }

        if (menuType == MenuType.SureShot)
        {
            return;
        }

        if (title)
        {
            TextController.instance.TranslateAndWriteText(title, "titleSettings", TextController.ChangeCase.Upper);
        }

        // Action must run before the panel is activated, because it hides every panel; reversing
        // the order would hide the new one again.
        Action();

        ConfigMainScreen.SetActive(true);

        // On the in-game root screen there is nowhere to go back to, so the back button that
        // Action just showed is hidden again.
        if(menuType == MenuType.InGame)
        {
            ButtonBack.SetActive(false);
        }
    }
    
    public void ShowSettingsMainScreen()
    {
        if (menuType == MenuType.SureShot)
        {
            return;
        }

        if (title)
        {
            TextController.instance.TranslateAndWriteText(title, "titleSettings", TextController.ChangeCase.Upper);
        }

        Action();

        ConfigMainScreen.SetActive(true);

        if (menuType == MenuType.InGame)
        {
            ButtonBack.SetActive(false);
        }
    }

    public void ShowConfigAudioScreen()
    {
        if (menuType == MenuType.SureShot)
        {
            return;
        }

        if (title)
        {
            TextController.instance.TranslateAndWriteText(title, "titleAudio", TextController.ChangeCase.Upper);
        }

        Action();

        // Opening the audio screen syncs both sliders from the stored volumes.
        ConfigAudioScreen.SetActive(true);
        CheckMusicVolume();
        CheckAudioFxVolume();
    }

    public void ShowConfigCreditsScreen()
    {
        if (menuType == MenuType.SureShot)
        {
            return;
        }

        if (title)
        {
            TextController.instance.TranslateAndWriteText(title, "titleCredits", TextController.ChangeCase.Upper);
        }

        Action();

        ConfigCreditsScreen.SetActive(true);
    }

    public void ShowConfigDeleteDataScreen()
    {
        if (menuType == MenuType.SureShot)
        {
            return;
        }

        if (title)
        {
            TextController.instance.TranslateAndWriteText(title, "titleSavedData", TextController.ChangeCase.Upper);
        }

        Action();

        ConfigDeleteDataScreen.SetActive(true);
    }

    public void LoadDataFromCloudButtonAction()
    {
        if (menuType == MenuType.SureShot)
        {
            return;
        }

        // No title or panel change here; this only asks CloudSaveController to show its selection
        // UI.
        CloudSaveController.instance.new_ShowSelectUI();
    }

    public void ShowConfigQuitScreen()
    {
        if (menuType == MenuType.SureShot)
        {
            return;
        }

        if (title)
        {
            TextController.instance.TranslateAndWriteText(title, "titleQuit", TextController.ChangeCase.Upper);
        }

        Action();

        ConfigQuitScreen.SetActive(true);
    }

    public void ShowConfigVideoScreen()
    {
        if (menuType == MenuType.SureShot)
        {
            return;
        }

        if (title)
        {
            TextController.instance.TranslateAndWriteText(title, "titleVideo", TextController.ChangeCase.Upper);
        }

        Action();

        // Only the resolution label is refreshed here; frame rate and vsync labels are refreshed
        // by the check methods.
        ConfigVideoScreen.SetActive(true);
        CheckResolution();
    }

    public void ShowConfigOptionsScreen()
    {
        if (menuType == MenuType.SureShot)
        {
            return;
        }

        if (title)
        {
            TextController.instance.TranslateAndWriteText(title, "titleOptions", TextController.ChangeCase.Upper);
        }

        Action();

        ConfigOptionsScreen.SetActive(true);
    }

    public void ShowConfigMainMenuScreen()
    {
        if (menuType == MenuType.SureShot)
        {
            return;
        }

        if (title)
        {
            TextController.instance.TranslateAndWriteText(title, "titleMainMenu", TextController.ChangeCase.Upper);
        }

        Action();

        ConfigMainMenuScreen.SetActive(true);
    }

    public void ShowConfigRestartScreen()
    {
        if (menuType == MenuType.SureShot)
        {
            return;
        }

        // Action runs first here too. Its TurnOffPanels call switches the in-game canvas to
        // overlay, and the last line of this method switches it to camera.
        Action();

        ConfigRestartScreen.SetActive(true);

        if (title)
        {
            TextController.instance.TranslateAndWriteText(title, "titleRestart", TextController.ChangeCase.Upper);
        }

        // With endless tokens, the countdown and endless icon replace the token count. Otherwise
        // the current token count is shown. The restart button is interactable in both cases.
        if (InventoryController.instance.GetEndlessTokens())
        {
            TextController.instance.TranslateAndWriteText(restartMessage, "messageEndlessTokens");
            tokenQuantityText.enabled = false;
            timeNumber.enabled = true;
            iconEndlessTokens.enabled = true;
            restartButton.interactable = true;

            // The countdown refreshes itself until the endless period ends, then calls this method
            // again so the normal token branch is shown.
            StartCoroutine(UpdateEndlessTokensRoutine());
        }
        else
        {
            TextController.instance.TranslateAndWriteText(restartMessage, "messageRestart");
            tokenQuantityText.enabled = true;
            TextController.instance.WriteText(tokenQuantityText, InventoryController.instance.GetTokensQuantity().ToString());
            iconEndlessTokens.enabled = false;
            timeNumber.enabled = false;
            restartButton.interactable = true;
        }

        MasterController.instance.UIController.SetCanvasOverlayToCamera();
    }

    public void ShowConfigLanguageScreen()
    {
        if (menuType == MenuType.SureShot)
        {
            return;
        }

        if (title)
        {
            TextController.instance.TranslateAndWriteText(title, "titleLanguage", TextController.ChangeCase.Upper);
        }

        Action();

        ConfigLanguageScreen.SetActive(true);
    }

    public void ShowConfigGameOptionsScreen()
    {
        if (menuType == MenuType.SureShot)
        {
            return;
        }

        if (title)
        {
            TextController.instance.TranslateAndWriteText(title, "titleOptions", TextController.ChangeCase.Upper);
        }

        Action();

        ConfigGameOptionsScreen.SetActive(true);

        // Shows the stored last game version on the game-options panel.
        TextController.instance.WriteText(versionText, UserConfigController.instance.GetLastGameVersion().ToString());
    }

    public void ShowConfigSaveScreen()
    {
        if (menuType == MenuType.SureShot)
        {
            return;
        }

        if (title)
        {
            TextController.instance.TranslateAndWriteText(title, "titleSavedData", TextController.ChangeCase.Upper);
        }
        
        Action();

        ConfigSaveScreen.SetActive(true);
    }


    /// <summary>
    /// Shared entry step for every Show method. It hides all panels and starts the Escape-key loop,
    /// which is skipped if it is already running. It then enables the back control: through
    /// MenuButtonBack in the menu, and through ButtonBack in game.
    /// </summary>
    void Action()
    {
        TurnOffPanels();
        StartUpdateCoroutine();

        if (menuType == MenuType.Menu)
        {
            MasterController.instance.MenuButtonBack.SetSettingsOptionsOn();
        }
        else if (menuType == MenuType.InGame)
        {
            ButtonBack.SetActive(true);
        }
    }
    #endregion

    #region Game ON / OFF Functions
    public void TurnOffPauseMenu()
    {
        SetPanelActive(false);
    }

    public void GameControllerPause()
    {
        // Pausing is skipped when the game is already paused or pausing is blocked. Shooting is
        // disabled before the pause so no shot is taken while the menu is open.
        if (MasterController.instance.GameController.GetGamePaused() ||
            MasterController.instance.GameController.GetBlockPause())
        {
            return;
        }

        if (MasterController.instance.ShotController)
        {
            MasterController.instance.ShotController.SetAllowShoot(false);
        }

        MasterController.instance.GameController.GamePause();
    }

    public void GameControllerUnPause()
    {
        // Returns only when the game is neither paused nor pause-blocked, so a blocked but
        // unpaused game still goes through GameUnPause.
        if (!MasterController.instance.GameController.GetGamePaused() &&
            !MasterController.instance.GameController.GetBlockPause())
        {
            return;
        }

        MasterController.instance.GameController.GameUnPause();
    }

    public void LoadMainMenu()
    {
        // Pause is blocked before loading starts, so Escape cannot pause the game during the
        // transition.
        SceneSnapshotActive(false);
        MasterController.instance.GameController.SetBlockPause(true);
        BackedUpCamerasActive();

        FXLoadingAnimationController.instance.LoadMenu();
    }
    #endregion

    #region Language Functions

    public void SetLanguageEnglish()
    {
        // Language indexes run from 0 for English to 8 for German, in the order of these methods.
        UserConfigController.instance.ChangeLanguage(0);
    }

    public void SetLanguagePortuguese()
    {
        UserConfigController.instance.ChangeLanguage(1);
    }

    public void SetLanguageChinese()
    {
        UserConfigController.instance.ChangeLanguage(2);
    }

    public void SetLanguageChineseTrad()
    {
        UserConfigController.instance.ChangeLanguage(3);
    }

    public void SetLanguageRomanian()
    {
        UserConfigController.instance.ChangeLanguage(4);
    }
    public void SetLanguageSpanish()
    {
        UserConfigController.instance.ChangeLanguage(5);
    }
    public void SetLanguageArabic()
    {
        UserConfigController.instance.ChangeLanguage(6);
    }

    public void SetLanguageFrench()
    {
        UserConfigController.instance.ChangeLanguage(7);
    }

    public void SetLanguageGerman()
    {
        UserConfigController.instance.ChangeLanguage(8);
    }
    #endregion

    #region Other Functions

    public void RestartScene()
    {
        // The || short-circuits, so no token is spent during an endless period. Otherwise the
        // restart goes ahead only when SpendTokenInGame returns true.
        if (InventoryController.instance.GetEndlessTokens() || InventoryController.instance.SpendTokenInGame())
        {
            StartCoroutine(RestartSceneRoutine());

            if (tokensPopUp != null)
            {
                tokensPopUp.AnimationClosePopUp();
            }
        }
        else
        {
            // A pop-up already in the scene is reused before one is created, so failed restarts do
            // not stack copies.
            if (tokensPopUp == null)
            {
                tokensPopUp = FindObjectOfType<MenuLevelTokensPopUp>();
            }

            if (tokensPopUp == null)
            {
                // Loads the pop-up prefab from Resources by name and keeps its component for later
                // calls.
                TokensPopUpObj = (GameObject)Resources.Load("TokensPopUpPanel");
                TokensPopUpObjTemp = GameObject.Instantiate(TokensPopUpObj) as GameObject;
                tokensPopUp = TokensPopUpObjTemp.GetComponent<MenuLevelTokensPopUp>();
            }

            if (tokensPopUp != null)
            {
                tokensPopUp.OpenPopUp();
            }
        }
    }

    IEnumerator RestartSceneRoutine()
    {
        // Blocking pause and the main panel stops Escape or the back button from changing the menu
        // during the restart delay.
        MasterController.instance.GameController.SetBlockPause(true);
        blockGoToMainPanel = true;

        // Shows the token count after the spend, and plays the token animation.
        TextController.instance.WriteText(tokenQuantityText, InventoryController.instance.GetTokensQuantity().ToString());
        tokenAnimator.SetTrigger(AnimatorStrings.hash_t_ANIMATE);

        // Waits 2.5 seconds so the token animation can play before the scene reloads.
        yield return CoroutineUtilities.WaitForRealTime(2.5f);

        SetPanelActive(false);

        SoundController.instance.SetResetClips(true);
        BackedUpCamerasActive();
        SceneSnapshotActive(false);
        // Reloads the active scene by name after restoring cameras and disabling the snapshot.
        MasterController.instance.GameController.LoadScene(SceneManager.GetActiveScene().name, true);
    }

    public void OpenTokensPopUp()
    {
        // The pop-up opens only if one has already been cached by a failed restart.
        ShowConfigRestartScreen();

        if(tokensPopUp != null)
        {
            tokensPopUp.OpenPopUp();
        }
    }

    public void QuitGame()
    {
        Application.Quit();
    }


    public void AdTest()
    {
        AdsController.instance.AdTest();
    }

    public void HeyZapConfig()
    {
        AdsController.instance.HeyZapConfig();
    }

    public void GPGSaveUIButtonAction()
    {
        CloudSaveController.instance.ShowUI();
    }

    public void GPGLoginButtonAction()
    {
        CloudSaveController.instance.CloudSaveLogin();
    }

    public void GPGLogOutButtonAction()
    {
        CloudSaveController.instance.CloudSaveLogOut();
    }

    public void SaveButtonAction()
    {
        MasterController.instance.MenuUIController.SaveButtonAction();
    }

    public void LoadButtonAction()
    {
        MasterController.instance.MenuUIController.LoadButtonAction();
    }

    public void PlayMenuButton()
    {
        SoundController.instance.PlayMenuButton();
    }

    public bool GetButtonBackActive()
    {
        // Reports activeSelf, or false when no back button is assigned.
        if (ButtonBack != null)
        {
            return ButtonBack.activeSelf;
        }

        return false;
    }

    public void SetBlockUIElementsRecordMode(bool newState)
    {
        newState = false;
        blockUIElementsRecordMode = newState;
    }
    #endregion

    #region Endless Tokens

    IEnumerator UpdateEndlessTokensRoutine()
    {
        // The absolute value keeps the formatting positive. Each part is computed with integer
        // division before Mathf.Floor.
        timeLeftInSeconds = Mathf.Abs(InventoryController.instance.GetEndlessTokensTimeLeft());

        if (timeLeftInSeconds >= 3600)
        {
            // Example for 3725 seconds: hours is 3725/3600 = 1, giving "01"; minutes is (3725 -
            // 3600)/60 = 2, giving "02"; seconds is 3725 % 60 = 5, giving "05". The label reads
            // 01:02:05.
            hours = Mathf.Floor(((int)timeLeftInSeconds) / 3600).ToString("00");
            minutes = Mathf.Floor((((int)timeLeftInSeconds) - 3600 * (((int)timeLeftInSeconds) / 3600)) / 60).ToString("00");
        }
        else
        {
            hours = "00";
            // Below one hour, minutes come straight from the total: 125 seconds gives 00:02:05.
            minutes = Mathf.Floor((((int)timeLeftInSeconds)) / 60).ToString("00");
        }
        seconds = (((int)timeLeftInSeconds) % 60).ToString("00");
        timeNumber.text = hours + ":" + minutes + ":";
        timeNumber.text += seconds;
        
        // Runs while endless tokens stay active. The text is recomputed after the first
        // half-second wait and written again unchanged after the second, so the value refreshes
        // once a second.
        while (InventoryController.instance.GetEndlessTokens())
        {
            yield return CoroutineUtil.WaitForRealSeconds(0.5f);

            timeLeftInSeconds = Mathf.Abs(InventoryController.instance.GetEndlessTokensTimeLeft());

            if (timeLeftInSeconds >= 3600)
            {
                hours = Mathf.Floor(((int)timeLeftInSeconds) / 3600).ToString("00");
                minutes = Mathf.Floor((((int)timeLeftInSeconds) - 3600 * (((int)timeLeftInSeconds) / 3600)) / 60).ToString("00");
            }
            else
            {
                hours = "00";
                minutes = Mathf.Floor((((int)timeLeftInSeconds)) / 60).ToString("00");
            }
            seconds = (((int)timeLeftInSeconds) % 60).ToString("00");
            timeNumber.text = hours + ":" + minutes + ":";
            timeNumber.text += seconds;
            yield return CoroutineUtil.WaitForRealSeconds(0.5f);
            timeNumber.text = hours + ":" + minutes + ":";
            timeNumber.text += seconds;
        }

        // When the endless period ends, the label is zeroed and the restart screen is rebuilt one
        // frame later, now on the normal token branch.
        timeNumber.text = "00:00:00";
        
        yield return null;

        ShowConfigRestartScreen();
    }

    #endregion
}
