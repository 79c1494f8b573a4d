using System.Collections;
using UnityEngine;
using UnityEngine.UI;

//The reload progress on the HUD: fills up during the weapon's reload time and shows the seconds left.
//A tap while reloading makes the "reloading" text blink.
public class ReloadProgressController : MonoBehaviour
{
    [SerializeField]
    private GameObject progressObject;
    [SerializeField]
    private Image progressFill;
    [SerializeField]
    private Text reloadTimeText;
    [SerializeField]
    private GameObject reloadText;
    //Plays a one second clip, sped up to the reload time
    [SerializeField]
    private Animator progressAnimator;

    [SerializeField]
    private int blinkTimes = 3;
    [SerializeField]
    private float blinkInterval = 0.08f;

    private bool reloading;
    private float reloadDuration;
    private float reloadElapsed;
    private IEnumerator reloadRoutine;
    private IEnumerator blinkRoutine;

    private void Awake()
    {
        Hide();
    }

    public void Animate(float reloadTime)
    {
        StopRoutines();

        reloading = true;
        reloadDuration = Mathf.Max(reloadTime, 0.01f);
        reloadElapsed = 0f;

        progressObject.SetActive(true);
        reloadText.SetActive(true);
        progressAnimator.speed = 1f / reloadDuration;
        progressAnimator.SetTrigger(AnimatorStrings.hash_t_ANIMATE);
        UpdateProgress();

        reloadRoutine = ReloadRoutine();
        StartCoroutine(reloadRoutine);
    }

    public void CancelReload()
    {
        StopRoutines();
        Hide();
    }

    //The reload time changed while reloading (a reload item): the progress goes on at the new pace
    public void RefreshAnimatorSpeed(float reloadTime)
    {
        float newDuration = Mathf.Max(reloadTime, 0.01f);

        if (reloading)
        {
            reloadElapsed = reloadElapsed / reloadDuration * newDuration;
        }
        reloadDuration = newDuration;
        progressAnimator.speed = 1f / reloadDuration;

        if (reloading)
        {
            UpdateProgress();
        }
    }

    public void ReloadTextBlink()
    {
        if (!reloading)
        {
            return;
        }

        if (blinkRoutine != null)
        {
            StopCoroutine(blinkRoutine);
        }
        blinkRoutine = BlinkRoutine();
        StartCoroutine(blinkRoutine);
    }

    private IEnumerator ReloadRoutine()
    {
        while (reloadElapsed < reloadDuration)
        {
            yield return null;
            reloadElapsed += Time.deltaTime;
            UpdateProgress();
        }

        reloadRoutine = null;
        StopRoutines();
        Hide();
    }

    private IEnumerator BlinkRoutine()
    {
        for (int i = 0; i < blinkTimes; i++)
        {
            reloadText.SetActive(false);
            yield return new WaitForSecondsRealtime(blinkInterval);
            reloadText.SetActive(true);
            yield return new WaitForSecondsRealtime(blinkInterval);
        }

        reloadText.SetActive(reloading);
        blinkRoutine = null;
    }

    private void UpdateProgress()
    {
        float ratio = Mathf.Clamp01(reloadElapsed / reloadDuration);
        progressFill.fillAmount = ratio;
        reloadTimeText.text = Mathf.Max(0f, reloadDuration - reloadElapsed).ToString("0.0") + "s";
    }

    private void StopRoutines()
    {
        if (reloadRoutine != null)
        {
            StopCoroutine(reloadRoutine);
            reloadRoutine = null;
        }
        if (blinkRoutine != null)
        {
            StopCoroutine(blinkRoutine);
            blinkRoutine = null;
        }
    }

    private void Hide()
    {
        reloading = false;
        reloadElapsed = 0f;
        progressFill.fillAmount = 0f;
        reloadTimeText.text = string.Empty;
        progressObject.SetActive(false);
        reloadText.SetActive(false);
    }
}
