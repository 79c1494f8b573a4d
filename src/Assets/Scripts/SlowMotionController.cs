using System.Collections;
using UnityEngine;

//Slows the game down: for a moment after a disarm, or while an animation asks for it (cutscenes, the boss' death).
//The normal speed comes back afterwards, unless the game was paused meanwhile (a pause keeps Time.timeScale at 0
//and restores it itself).
public class SlowMotionController : MonoBehaviour
{
    [SerializeField]
    private float slowMotionTimeScale = 0.3f;
    //Seconds of real time the slow motion of a disarm lasts
    [SerializeField]
    private float slowMotionDuration = 1.5f;
    [SerializeField]
    private float slowMotionAnimationTimeScale = 0.4f;

    private const float normalTimeScale = 1f;
    private float normalFixedDeltaTime;

    private bool slowMotionOn;
    private bool slowMotionAnimationOn;
    private bool forceBlockSlowMotion;
    private IEnumerator slowMotionRoutine;

    private void Awake()
    {
        normalFixedDeltaTime = Time.fixedDeltaTime;
    }

    //A disarm: slow motion for a moment
    public void DoSlowMotion()
    {
        if (forceBlockSlowMotion || slowMotionAnimationOn || Time.timeScale <= 0f)
        {
            return;
        }

        StopSlowMotionRoutine();
        slowMotionRoutine = SlowMotionRoutine();
        StartCoroutine(slowMotionRoutine);
    }

    private IEnumerator SlowMotionRoutine()
    {
        SetSlowMotionOn(true);

        yield return new WaitForSecondsRealtime(slowMotionDuration);

        slowMotionRoutine = null;
        SetSlowMotionOn(false);
    }

    public void SetSlowMotionOn(bool newState)
    {
        if (newState)
        {
            if (forceBlockSlowMotion)
            {
                return;
            }

            slowMotionOn = true;
            if (Time.timeScale > 0f && !slowMotionAnimationOn)
            {
                SetTimeScale(slowMotionTimeScale);
            }
            SoundController.instance.playSlowMotionOn();
        }
        else
        {
            StopSlowMotionRoutine();

            if (!slowMotionOn)
            {
                return;
            }

            slowMotionOn = false;
            if (Time.timeScale > 0f)
            {
                SetTimeScale(slowMotionAnimationOn ? slowMotionAnimationTimeScale : normalTimeScale);
            }
            else
            {
                //Paused: the pause brings back the normal speed when it ends
                Time.fixedDeltaTime = normalFixedDeltaTime;
            }
            SoundController.instance.playSlowMotionOff();
        }
    }

    //Called by animation events (TimeControllerHeaders, BOSSController) through TimeController
    public void SetSlowMotionAnimation(bool newState)
    {
        slowMotionAnimationOn = newState;

        if (newState)
        {
            StopSlowMotionRoutine();
            slowMotionOn = false;

            if (Time.timeScale > 0f)
            {
                SetTimeScale(slowMotionAnimationTimeScale);
            }
        }
        else if (Time.timeScale > 0f)
        {
            SetTimeScale(slowMotionOn ? slowMotionTimeScale : normalTimeScale);
        }
    }

    //Back to the normal speed, whatever was going on (game over)
    public void ResetTimeSettings()
    {
        StopSlowMotionRoutine();
        slowMotionOn = false;
        slowMotionAnimationOn = false;
        SetTimeScale(normalTimeScale);
    }

    //Locks the slow motion off (the AI player plays at normal speed)
    public void SetForceBlockSlowMotion(bool newState)
    {
        forceBlockSlowMotion = newState;

        if (newState && slowMotionOn)
        {
            SetSlowMotionOn(false);
        }
    }

    private void StopSlowMotionRoutine()
    {
        if (slowMotionRoutine != null)
        {
            StopCoroutine(slowMotionRoutine);
            slowMotionRoutine = null;
        }
    }

    private void SetTimeScale(float newTimeScale)
    {
        Time.timeScale = newTimeScale;
        Time.fixedDeltaTime = normalFixedDeltaTime * newTimeScale;
    }
}
