/*
 * Turns a press held during a cutscene into fast-forward and, when allowed, a hold-to-skip. Update
 * latches the first press into TouchEvent and the release into Reset. TouchEvent turns on the
 * fast-forward UI and starts a coroutine that ramps the animation speed. If SetSkip enabled it,
 * TouchEvent also starts a second coroutine that fills a skip bar and then skips the cutscenes.
 * Reset hides that UI and stops both coroutines, which puts the speed back to 1. The coroutine
 * fields double as running flags, so each is nulled when stopped.
 */
using System.Collections;
using UnityEngine;

public class CutsceneInputController : MonoBehaviour
{
    [SerializeField] Camera cameraUIC;

    /// <summary>
    /// Latch so that a held press calls TouchEvent only once, until a release clears it.
    /// </summary>
    private bool mouseIsDown = false;
    private bool onMobile;
    private bool enableSkip = false;

    private int layermaskUI;
    private int touchCountValue;

    private float actualSpeed;
    private float skipFillTemp;
    private float secondsToSkipDivided;

    private const float maxSpeed = 10f;
    private const float secondsToSkip = 1f;

    private IEnumerator IncreaseSpeedRoutine;
    private IEnumerator SkipCutsceneRoutine;

    private void Start() {
        if (!MasterController.instance.GameController.GetTestMobileOnEditor()) {
            onMobile = true;
        } else {
            onMobile = true;
        }
    }

    private void OnEnable() {
        mouseIsDown = false;
    }

    private void Update() {
        if (onMobile) {
            if (Input.touchCount > 0) {
                // Only the touch at the highest index is read.
                touchCountValue = Input.touchCount - 1;
                if(Input.GetTouch(touchCountValue).phase == TouchPhase.Began) {
                    if (!mouseIsDown) {
                        mouseIsDown = true;
                        TouchEvent();
                    }
                } else if (Input.GetTouch(touchCountValue).phase == TouchPhase.Ended) {
                    mouseIsDown = false;
                    Reset();
                }
            }
        } else {
            if (Input.GetMouseButtonUp(0)) {
                mouseIsDown = false;
                Reset();
            }
            if (Input.GetMouseButton(0) && !mouseIsDown) {
                mouseIsDown = true;
                TouchEvent();
            }
        }
    }

    /// <summary>
    /// Only the speed ramp is stopped here, which restores speed 1; the skip bar and its coroutine
    /// are left as they are.
    /// </summary>
    private void OnDisable() {
        if(IncreaseSpeedRoutine != null) {
            StopIncreaseSpeedRoutine();
        }
    }

    void TouchEvent() {
        MasterController.instance.UIController.SetFastForwardEffect(true);
        MasterController.instance.UIController.SetFastForwardText(false);
        if (IncreaseSpeedRoutine == null) {
            StartIncreaseSpeedRoutine();
        }
        if (enableSkip && SkipCutsceneRoutine == null) {
            StartSkipCutsceneRoutine();
        }
    }

    void Reset() {
        MasterController.instance.UIController.SetFastForwardEffect(false);
        MasterController.instance.UIController.SetFastForwardText(true);
        MasterController.instance.UIController.SKIPProgressHide();
        if (IncreaseSpeedRoutine != null) {
            StopIncreaseSpeedRoutine();
        }
        if (SkipCutsceneRoutine != null) {
            StopSkipCutsceneRoutine();
        }
    }

    /// <summary>
    /// Speed jumps to 3 and holds for half a second, then rises 0.1 every 0.05 seconds, so it
    /// reaches 10 after about 70 steps, or 3.5 seconds. Past that point the else branch rewrites it
    /// to maxSpeed once every secondsToSkip.
    /// </summary>
    IEnumerator IncreaseSpeed() {
        actualSpeed = 3f;
        MasterController.instance.TimeController.AnimationSpeed(actualSpeed);
        yield return CoroutineUtil.WaitForRealSeconds(0.5f);

        while (true) {
            MasterController.instance.TimeController.AnimationSpeed(actualSpeed);
            if(actualSpeed < maxSpeed) {
                yield return CoroutineUtil.WaitForRealSeconds(0.05f);
                actualSpeed += 0.1f;
            } else {
                yield return CoroutineUtil.WaitForRealSeconds(secondsToSkip);
                actualSpeed = maxSpeed;
            }                
        }
    }

    void StartIncreaseSpeedRoutine() {
        IncreaseSpeedRoutine = IncreaseSpeed();
        StartCoroutine(IncreaseSpeedRoutine);
    }

    void StopIncreaseSpeedRoutine() {
        StopCoroutine(IncreaseSpeedRoutine);
        IncreaseSpeedRoutine = null;
        actualSpeed = 1f;
        MasterController.instance.TimeController.AnimationSpeed(actualSpeed);
    }

    IEnumerator SkipCutscene() {

        // 100 steps of 0.01 seconds each add 0.01 to the fill, so the bar reaches 1 after about
        // secondsToSkip, one second, before the skip fires.
        secondsToSkipDivided = secondsToSkip / 100;
        skipFillTemp = 0f;
        MasterController.instance.UIController.SkipProgressFillSet(skipFillTemp);
        MasterController.instance.UIController.SKIPProgressShow();

        while (skipFillTemp < 1f) {
            yield return CoroutineUtil.WaitForRealSeconds(secondsToSkipDivided);
            skipFillTemp += 0.01f;
            MasterController.instance.UIController.SkipProgressFillSet(skipFillTemp);
        }
        MasterController.instance.UIController.SKIPProgressHide();
        MasterController.instance.TimeController.SkipCutscenes();

        yield return null;
    }

    void StartSkipCutsceneRoutine() {
        SkipCutsceneRoutine = SkipCutscene();
        StartCoroutine(SkipCutsceneRoutine);
    }

    void StopSkipCutsceneRoutine() {
        StopCoroutine(SkipCutsceneRoutine);
        SkipCutsceneRoutine = null;
        MasterController.instance.UIController.SKIPProgressHide();
    }

    /// <summary>
    /// Only affects presses that start afterwards, since TouchEvent checks it when the press
    /// begins.
    /// </summary>
    public void SetSkip(bool condition) {
        enableSkip = condition;
    }
}
