/*
 * Plays the mission-failed screen. It first gathers end-of-mission statistics into a string
 * buffer. A coroutine then types a translated title and each label/value line one character at a
 * time, while each line's background bar eases to full. Timing uses real-time waits and unscaled
 * delta time, so the sequence keeps running after the game is paused partway through it. A
 * parallel coroutine paints a snapshot of the scene and fades it to black and white. When every
 * line is typed, the progress bar fills and the session buttons appear. With the AI setting
 * active, it instead logs the result and either retries the mission or proceeds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameOverController : MonoBehaviour
{ 
    [SerializeField]
    private GameObject MyChild;
    private Animator myAnimator;

    [SerializeField]
    private GameObject[] ContentTexts;
    [SerializeField]
    private Text title;

    [SerializeField]
    private Image[] ContentTextsBases;

    [HeaderAttribute("DELAYS")]
    [SerializeField]
    private float wordDelay = 0.2f;
    [SerializeField]
    private float typingDelay = 0.01f;
    [SerializeField]
    private float backgroundTimeToBw = 2f;

    [SerializeField]
    private float showTitleDelay = 2f;
    [SerializeField]
    private float showBarDelay = 0.5f;
    [SerializeField]
    private float fillBarDelay = 0.5f;

    [SerializeField]
    private float delayBetweenBgAndWord = 0.1f;
    private const float wordBgSpeed = 8f;

    /// <summary>
    /// Set once every line is typed and cleared by ButtonProceedAction; WaitInput polls for clicks
    /// only while it is true.
    /// </summary>
    private bool allowProceed;
    /// <summary>
    /// Full strings for each content line, built by SetAllTextVariables and revealed gradually by
    /// Animation.
    /// </summary>
    private string[] contentTextsMemory;
    /// <summary>
    /// Set by the black-and-white fade callback; BackgroundSnapshot yields every frame until it
    /// becomes true.
    /// </summary>
    private bool isReady;

    [SerializeField]
    private SceneSnapshotCustom sceneSnapshotCustom;
    [SerializeField]
    private Image backgroundImage;
    [SerializeField]
    private Image backgroundImageColored;

    /// <summary>
    /// Shared loop counters. Animation keeps i and j across yields, so ResetAllTexts or Awake,
    /// which also use i, must not run while Animation's loop is in progress.
    /// </summary>
    private int i, j, k;
    private int hits;
    private int accuracy;
    private string accuracyString;

    private int contentTextsLength;
    private int stringLengthTemp;
    private float typingDelayTemp;
    private float wordDelayTemp;
    private Text textComponentTemp;

    private bool blockTeste;

    private bool isBossMission;
    private float bossProgress;

    /// <summary>
    /// Clears every bar fill and hides MyChild, so the screen stays invisible until Animate
    /// activates it.
    /// </summary>
    private void Awake()
    {
        contentTextsLength = ContentTexts.Length;
        contentTextsMemory = new string[contentTextsLength];

        for (i = 0; i < contentTextsLength; i++)
        {
            ContentTextsBases[i].fillAmount = 0f;
        }

        if (MyChild.GetComponent<Animator>())
            myAnimator = MyChild.GetComponent<Animator>();

        allowProceed = false;
        MyChild.SetActive(false);

    }

    /// <summary>
    /// Shows the screen, hides the settings menu and every crosshair, then runs the sequence.
    /// </summary>
    public void Animate()
    {
        MyChild.SetActive(true);
        MasterController.instance.MenuSettingsController.SetThisActive(false);
        MasterController.instance.CrosshairUIPooler.TurnOffAll();

        StartCoroutine(Animation());
    }

    /// <summary>
    /// Runs only the sequence and leaves visibility and menus as they are, for callers that have
    /// already shown MyChild.
    /// </summary>
    public void AnimateFromAnimator()
    {
        StartCoroutine(Animation());
    }

    private IEnumerator Animation()
    {
        ResetAllTexts();
        SetAllTextVariables();

        // Real-time waits still advance when the timescale is zero, which matters because
        // TutorialPause is called just after this wait.
        yield return CoroutineUtil.WaitForRealSeconds(showTitleDelay);

        TextController.instance.TranslateAndWriteTextTyping(title, "titleMissionFailed", 0f, 0.02f, true, TextController.ChangeCase.Upper);

        MasterController.instance.GameController.TutorialPause();
        // Not yielded on, so the background fade runs alongside the typing below.
        StartCoroutine(BackgroundSnapshot());

        yield return null;

        for (i = 0; i < contentTextsLength; i++)
        {
            StartCoroutine(ContentTextsBasesAnimation(0f, ContentTextsBases[i]));
            yield return CoroutineUtil.WaitForRealSeconds(delayBetweenBgAndWord);

            textComponentTemp = ContentTexts[i].GetComponent<Text>();
            stringLengthTemp = contentTextsMemory[i].Length;

            //Civilians in RED in the end
            if (i == 3 && MasterController.instance.GameController.GetCivillians() > 0)
            {
                // Index 3 holds the civilians count written by SetAllTextVariables. The colour is
                // set before typing starts, so every revealed character shows it.
                textComponentTemp.color = Color.red;
            }

            // Reveals one more character per step, with a sound each time. For example, "75%
            // (3/4)" takes 9 steps of typingDelay each before the wordDelay pause.
            for (j = 0; j < stringLengthTemp; j++)
            {
                textComponentTemp.text = contentTextsMemory[i].Substring(0, (j+1));
                SoundController.instance.playDryFire();
                yield return CoroutineUtil.WaitForRealSeconds(typingDelay);
            }
            yield return CoroutineUtil.WaitForRealSeconds(wordDelay);
        }

        yield return CoroutineUtil.WaitForRealSeconds(showBarDelay);
        // The bar fill and the buttons come only after every line has been typed.
        MasterController.instance.PlayerProgressBarController.FillProgressBar(fillBarDelay, 100f, true);
        allowProceed = true;
        MasterController.instance.UIController.ShowButtonsSessionEnded();

        // With the AI setting above zero, the run automates itself: it logs the failure and waits
        // 2 real seconds. It then retries, unless the AI has died at least 4 times. In that case
        // it retries one level higher while the level is below 4, or otherwise records the stuck
        // scene and proceeds.
        if (PlayerLevelController.artificialIntelligence > 0)
        {
            //NEW STUFF - AI Idle
            DevDebugger.instance.hudfps.StopLogging();
            yield return new WaitForEndOfFrame();
            MasterController.instance.SureShotIdleController.LogFile_MissionFailed();
            yield return new WaitForSecondsRealtime(2f);
            if (PlayerLevelController.howManyTimesAIDied >= 4)
            {
                if (PlayerLevelController.artificialIntelligence < 4)
                {
                    yield return new WaitForEndOfFrame();
                    MasterController.instance.SureShotIdleController.SetArtificialIntelligenceActive(true, (PlayerLevelController.artificialIntelligence + 1));
                    MasterController.instance.SureShotIdleController.LogFile_AIWiser();
                    MasterController.instance.GameController.RetryMission();
                }
                else
                {
                    PlayerLevelController.missionAIGotStuck = PlayerLevelController.instance.GetCurrentScene();
                    MasterController.instance.SureShotIdleController.LogFile_AIGotStuck();
                    MasterController.instance.GameController.ButtonProceedAction();
                }
            }
            else
            {
                MasterController.instance.GameController.RetryMission();
            }
            yield break;
        }
        //NEW STUFF - END
    }

    /// <summary>
    /// Eases the fill toward 1 by closing a fixed fraction of the gap each frame. At 60 fps the
    /// first step moves the fill from 0 to about 0.133, and the gap shrinks by about 13% per frame.
    /// It passes 0.995 after roughly 37 frames, then snaps to exactly 1.
    /// </summary>
    private IEnumerator ContentTextsBasesAnimation(float newFill, Image newImage)
    {
        while (newFill < 0.995f)
        {
            newFill += (1f - newFill) * wordBgSpeed * Time.unscaledDeltaTime;
            newImage.fillAmount = newFill;
            yield return null;
        }
        newImage.fillAmount = 1f;
        yield return null;
    }


    /// <summary>
    /// Must run before the typing loop, because Animation reads contentTextsMemory. It also counts
    /// one more mission played every time it runs.
    /// </summary>
    private void SetAllTextVariables()
    {
        InventoryController.instance.IncreaseMissionTimesPlayed();

        hits = MasterController.instance.GameController.GetGangsters() + MasterController.instance.GameController.GetBrokenObjects();

        // Hits over shots as a whole percentage, clamped to 0..100. For example, 3 hits from 4
        // shots gives 75 and the string "75% (3/4)".
        accuracy = (int)((float)hits / (float)MasterController.instance.GameController.GetShots() * 100.0f);
        if (accuracy < 0)
            accuracy = 0;
        else if (accuracy > 100)
            accuracy = 100;
        accuracyString = accuracy.ToString() + "%" + " (" + hits.ToString() + "/" + MasterController.instance.GameController.GetShots().ToString() + ")";

        // Even slots hold translated labels and odd slots hold their values, so the lines
        // alternate label, value down the list.
        WriteContentTextMemory(0, LanguagesController.GetValue("titleHits"));
        WriteContentTextMemory(1, hits.ToString());

        WriteContentTextMemory(2, LanguagesController.GetValue("titleCivilians"));
        WriteContentTextMemory(3, MasterController.instance.GameController.GetCivillians().ToString());

        WriteContentTextMemory(4, LanguagesController.GetValue("titleAccuracy"));
        WriteContentTextMemory(5, accuracyString);

        WriteContentTextMemory(6, LanguagesController.GetValue("titleScore"));
        WriteContentTextMemory(7, MasterController.instance.GameController.GetScore().ToString("n0"));

    }

    public void ResetAllTexts()
    {
        TextController.instance.WriteText(title, string.Empty);

        for (i = 0; i < contentTextsLength; i++)
        {
            ContentTexts[i].GetComponent<Text>().text = string.Empty;
        }
    }

    /// <summary>
    /// Indices beyond the ContentTexts count are ignored, so a screen with fewer text objects just
    /// shows fewer lines.
    /// </summary>
    private void WriteContentTextMemory(int newIndex, string newContent)
    {
        if (newIndex < contentTextsLength)
        {
            contentTextsMemory[newIndex] = newContent;
        }
    }

    /// <summary>
    /// Checks each frame for a left mouse release while allowProceed holds. ButtonProceedAction
    /// clears the flag, so the loop ends after one click.
    /// </summary>
    private IEnumerator WaitInput()
    {
        while (allowProceed)
        {
            if (Input.GetMouseButtonUp(0))
            {
                ButtonProceedAction();
            }
            yield return null;
        }
        yield return null;
    }

    public void ButtonProceedAction()
    {
        allowProceed = false;
        MasterController.instance.GameController.ButtonProceedAction();
    }

    /// <summary>
    /// Runs PaintBG on the snapshot component. Its ready callback switches the canvas overlay to
    /// the camera and starts the colour-to-black-and-white fade over backgroundTimeToBw seconds;
    /// the fade's completion sets isReady.
    /// </summary>
    private IEnumerator BackgroundSnapshot()
    {
        sceneSnapshotCustom.StartCoroutine(sceneSnapshotCustom.PaintBG(delegate (bool ready) {
            if (ready)
            {
                MasterController.instance.UIController.SetCanvasOverlayToCamera();
                sceneSnapshotCustom.StartCoroutine(sceneSnapshotCustom.AnimateColorToBW(delegate (bool readyTemp) {
                    if (readyTemp)
                    {
                        isReady = true;
                    }
                }, backgroundTimeToBw));
            }
        }, backgroundImage, backgroundImageColored, SceneSnapshotCustom.ScreenshotType.Environment));
        while (!isReady)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    public void SetIsBossMission(bool condition)
    {
        this.isBossMission = condition;
    }

    public bool IsBossMission()
    {
        return this.isBossMission;
    }

    public void SetBossProgress(float normalizedProgress)
    {
        this.bossProgress = normalizedProgress;
    }
}
