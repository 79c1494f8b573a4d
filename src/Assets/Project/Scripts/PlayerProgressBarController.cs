using System.Collections;
using UnityEngine;
using UnityEngine.UI;

//The mission-progress bar of the continue and game-over screens: how far the player got in the mission
//(the scene events reached, or the damage done to the boss in a boss mission).
public class PlayerProgressBarController : MonoBehaviour
{
    [SerializeField]
    private GameObject progressBar;
    [SerializeField]
    private Image progressFill;
    [SerializeField]
    private Text percentageText;

    private float shownProgress;
    private IEnumerator fillRoutine;

    //How far the player got, from 0 to 1
    public float getPlayerProgressPercentage
    {
        get
        {
            return CalculatePlayerProgress();
        }
    }

    private void Awake()
    {
        progressBar.SetActive(false);
    }

    //Shows the bar after "delay" seconds and fills it up to the player's progress at "fillSpeed" percent a second
    public void FillProgressBar(float delay, float fillSpeed, bool unscaledTime)
    {
        StopFill();
        fillRoutine = FillRoutine(delay, fillSpeed, unscaledTime);
        StartCoroutine(fillRoutine);
    }

    public void HideProgressBar()
    {
        StopFill();
        progressBar.SetActive(false);
    }

    private IEnumerator FillRoutine(float delay, float fillSpeed, bool unscaledTime)
    {
        float targetProgress = CalculatePlayerProgress();

        shownProgress = 0f;
        ShowProgress();
        progressBar.SetActive(true);

        if (unscaledTime)
        {
            yield return new WaitForSecondsRealtime(delay);
        }
        else
        {
            yield return new WaitForSeconds(delay);
        }

        while (fillSpeed > 0f && shownProgress < targetProgress)
        {
            shownProgress = Mathf.MoveTowards(shownProgress, targetProgress, fillSpeed * 0.01f * (unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime));
            ShowProgress();
            yield return null;
        }

        shownProgress = targetProgress;
        ShowProgress();
        fillRoutine = null;
    }

    private void ShowProgress()
    {
        progressFill.fillAmount = shownProgress;
        percentageText.text = Mathf.RoundToInt(shownProgress * 100f).ToString() + "%";
    }

    private float CalculatePlayerProgress()
    {
        if (MasterController.instance.BOSSController != null)
        {
            return Mathf.Clamp01(1f - MasterController.instance.BOSSController.GetNormalizedLife());
        }

        SceneEventsController sceneEventsController = MasterController.instance.SceneEventsController;
        if (sceneEventsController == null || MasterController.instance.TimeController == null || sceneEventsController.sceneEvents.Count <= 1)
        {
            return 0f;
        }

        return Mathf.Clamp01((float)MasterController.instance.TimeController.GetLastSceneEventCalled() / (sceneEventsController.sceneEvents.Count - 1));
    }

    private void StopFill()
    {
        if (fillRoutine != null)
        {
            StopCoroutine(fillRoutine);
            fillRoutine = null;
        }
    }
}
