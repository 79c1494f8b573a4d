/*
 * Draws a screen-space crosshair and life bar over a target in the world and plays an aiming
 * animation on it. SetCrosshairActive, or the Boss version that follows a plain Transform, stops
 * every coroutine listed in coroutineTemp and starts a delayed activation. That activation adds
 * coroutines which move and size the crosshair over the target each frame and shrink the outer
 * ring, then it starts the animation. The animation runs through the myUpdate event in LateUpdate:
 * ChangeColorsRoutine fills and tints the stickers, then passes over to PingPongColorsRoutine,
 * which blinks between two colors. paralelTime scales how fast they run. Disabling the component
 * stops LateUpdate until the next animation starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CrosshairUI : MonoBehaviour
{
    [SerializeField]
    private GameObject CrosshairElement, LifeElement, CrosshairOuter;

    [SerializeField]
    private Image[] crosshairImages;

    [SerializeField]
    private Image[] lifebarImages;

    [SerializeField]
    private Material spriteGrayscaleMaterial;

    private bool positionUpdate;
    private bool _isActive = false;
    /// <summary>
    /// Work fields used by the routines. t drives the outer-ring shrink, and
    /// transitionTimeRemaining is the time elapsed in the current animation phase.
    /// </summary>
    private float crosshairSize, floatTemp, t, transitionTimeRemaining, calculation;

    /// <summary>
    /// Set in Awake to 8 for a canvas scaler with a 1280-wide reference resolution and 5 otherwise,
    /// then used as a factor in the crosshair size formula.
    /// </summary>
    private float crosshairSizeFineTunning;

    private float lifebarInitialFill;
    private float speedCached;
    /// <summary>
    /// i, j and counter are loop counters kept as fields and shared across methods.
    /// </summary>
    private int i, j, totalLifebars;

    /// <summary>
    /// Crosshair side in pixels is 10000 × fine-tune / (distance × field of view). For example, a
    /// target 10 units away with a 60° field of view and fine-tune 5 gives 50000 / 600, about 83.
    /// </summary>
    private const float crosshairSizeMultiplier = 10000f;

    #region CrosshairOuter

    [SerializeField]
    private Transform stickers;
    [SerializeField]
    private Transform crosshairOuter;
    [SerializeField]
    private Transform outerCircle;

    private Vector3 rotationTemp;

    private float transitionTime = 1f;
    private float pingpongTransitionTime = 0.05f;
    /// <summary>
    /// Scales both animation progress and rotation speed. It is set to 1/newTime on activation and
    /// to 0 by CrosshairPause, which freezes the animation.
    /// </summary>
    private float paralelTime = 1f;    //= 1 normal speed; = 0.25 a quarter of the speed
    private float rotationSpeed = 7.5f;

    [SerializeField]
    private Color aimInitialColor = new Color(0, 1, 0, 0);
    [SerializeField]
    private Color aimFinalColor = new Color(200f / 255f, 0f, 0f, 200f / 255f);
    [SerializeField]
    private Color aimBlinkColor = new Color(255f / 255f, 251f / 255f, 120f / 255f, 200f / 255f);
    private Color initialColor;
    private Color lerpedColor;
    private Color tempColor;
    #endregion CrosshairOuter

    #region Private Fields
    private RectTransform myRT;
    private RectTransform crosshairElementRT;
    private RectTransform lifeElementRT;
    private RectTransform crosshairOuterRT;
    private Vector2 crosshairOuterInicialSize;
    private Vector2 crosshairSizeTemp;
    private Vector2 doubleScreenResolution;
    private Vector3 crosshairRTPosition;
    private Vector3 crosshairRTPositionTemp;
    private Vector3 enemyPosition;
    private Camera cameraEnvironment;
    private Transform cameraEnvironmentTransform;
    private HumanController activeEnemy;
    private IEnumerator lifeBarHideRoutine;
    #endregion Private Fields

    /// <summary>
    /// Every coroutine started for the current activation, so the next call to SetCrosshairActive
    /// or BossSetCrosshairActive can stop them all.
    /// </summary>
    private List<IEnumerator> coroutineTemp = new List<IEnumerator>();

    int counter = 0;


    #region Unity Methods

    void Awake()
    {
        myRT = GetComponent<RectTransform>();
        crosshairElementRT = CrosshairElement.GetComponent<RectTransform>();
        crosshairOuterRT = CrosshairOuter.GetComponent<RectTransform>();
        lifeElementRT = LifeElement.GetComponent<RectTransform>();
        // The first life bar image's fill at startup is the full-health fill that all bars are
        // scaled from.
        lifebarInitialFill = lifebarImages[0].fillAmount;
        totalLifebars = lifebarImages.Length;
        // Looks the camera up by object name. If no object is named "Camera Environment", this
        // throws.
        cameraEnvironment = GameObject.Find("Camera Environment").GetComponent<Camera>();
        cameraEnvironmentTransform = cameraEnvironment.gameObject.transform;

        if (GetComponentInParent<CanvasScaler>().referenceResolution.x == 1280)
        {
            // Adapt so crosshair repects a 1280 widthed resolution.
            crosshairSizeFineTunning = 8;
        }
        else
        {
            // Default for 1920 widthed resolution.
            crosshairSizeFineTunning = 5;
        }

        SetCrosshairActive(false);
        LifeElement.SetActive(false);
        // Disabling the component stops LateUpdate until EnemyAimingAnimation enables it again.
        enabled = false;

        // An empty handler keeps the event non-null, so LateUpdate can call it with no null check
        // after the animation handlers are removed.
        myUpdate += Return;
    }

    void LateUpdate()
    {
        myUpdate();
    }
    #endregion Unity Methods

    private delegate void MyUpdate();
    /// <summary>
    /// Holds the animation step run each LateUpdate, either ChangeColorsRoutine or
    /// PingPongColorsRoutine, on top of Return.
    /// </summary>
    private event MyUpdate myUpdate;
    void Return() { }

    #region Public Methods
    public bool isActive { get { return _isActive; } }



    /// <summary>
    /// Sets the state of the life bar
    /// </summary>
    /// <param name="newState">If set to <c>true</c> new state.</param>
    public void SetLifeActive(bool newState)
    {
        // This overload can only hide the bar. Showing it needs the life values from the
        // four-argument overload.
        if (!newState)
        {
            SetLifeActive(false, 0, 0, 0);
        }
        else
        {
            Debug.LogError("[CrosshairUI]: To activate life bar, you must send life parameters when calling \"SetLifeActive()\"");
        }
    }

    /// <summary>
    /// Hides the life bar after the given delay
    /// </summary>
    /// <param name="seconds"></param>
    /// <returns></returns>
    private IEnumerator HideLifeBar(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        LifeElement.SetActive(false);
    }

    /// <summary>
    /// Sets the state of the life bar
    /// </summary>
    /// <param name="newState">If set to <c>true</c> new state.</param>
    /// <param name="totalLife">Total life.</param>
    /// <param name="actualLife">Actual life.</param>
    public void SetLifeActive(bool newState, int totalLife, int actualLife, float seconds)
    {
        if (newState)
        {
            LifeElement.SetActive(true);
            SetCrosshairPosition();
            for (j = 0; j < totalLifebars; j++)
            {
                // The casts avoid integer division. With an initial fill of 1, totalLife 4 and
                // actualLife 3 the fill is 0.75, where integer division would give 0.
                lifebarImages[j].fillAmount = lifebarInitialFill * ((float)actualLife / (float)totalLife);
            }
            // Stops the previous hide timer so that only the latest call's delay hides the bar.
            if (lifeBarHideRoutine != null) StopCoroutine(lifeBarHideRoutine);

            lifeBarHideRoutine = HideLifeBar(seconds);
            StartCoroutine(lifeBarHideRoutine);
        }
        else
        {
            LifeElement.SetActive(false);
            for (j = 0; j < totalLifebars; j++)
            {
                lifebarImages[j].fillAmount = lifebarInitialFill;
            }
            if (lifeBarHideRoutine != null)
            {
                StopCoroutine(lifeBarHideRoutine);
                lifeBarHideRoutine = null;
            }
        }
    }

    /// <summary>
    /// Called by the pooler each time an instance is handed out, so a reused crosshair starts at
    /// normal speed and counts as inactive.
    /// </summary>
    public void Reset()
    {
        paralelTime = 1f;
        _isActive = false;
    }



    /// <summary>
    /// Sets the state of the crosshair
    /// </summary>
    /// <param name="newState">If set to <c>true</c> new state.</param>
    public void SetCrosshairActive(bool newState)
    {
        SetCrosshairActive(newState, 1, null);
    }

    /// <summary>
    /// Sets the state of the crosshair
    /// </summary>
    /// <param name="newState">If set to <c>true</c> new state.</param>
    /// <param name="newTime">Time the UI will turn into the new state.</param>
    /// <param name="humanControllerTemp">Character to be followed when the UI is active.</param>
    public void SetCrosshairActive(bool newState, float newTime, HumanController humanControllerTemp)
    {
        _isActive = newState;
        // Ends any position-tracking loop that is already running, at its next check.
        positionUpdate = false;

        SetBlackAndWhiteEffect(false);

        if (coroutineTemp.Count > 0)
        {
            for (i = 0; i < coroutineTemp.Count; i++)
            {
                StopCoroutine(coroutineTemp[i]);
            }
        }
        activeEnemy = humanControllerTemp;
        coroutineTemp.Clear();
        // DelayedActive adds its own child coroutines to this same list, so a later call can stop
        // those too.
        coroutineTemp.Add(DelayedActive(newState, newTime, humanControllerTemp));
        // StartCoroutine runs DelayedActive right away up to its first yield, so when hiding, or
        // when showing a hostage, its visual changes happen before this method returns.
        StartCoroutine(coroutineTemp[coroutineTemp.Count - 1]);

        if (!newState)
        {
            // Removes the animation handlers and disables the component after DelayedActive has
            // hidden and reset the elements.
            StopAnimationRoutine();
        }
    }

    private IEnumerator SetCrosshairPosition()
    {
        if (activeEnemy == null)
        {
            // Without a given enemy, it follows the character that the game controller reports as
            // active.
            activeEnemy = MasterController.instance.GameController.GetActiveCharacter().GetComponent<HumanController>();
        }

        doubleScreenResolution.x = Screen.currentResolution.width * 2;
        doubleScreenResolution.y = Screen.currentResolution.height * 2;
        crosshairOuterInicialSize = doubleScreenResolution;

        // Waits one frame before turning on tracking. Because the flag is set after this wait, a
        // positionUpdate = false from a newer call made during that frame is overwritten.
        yield return null;

        positionUpdate = true;

        while (positionUpdate)
        {
            enemyPosition = activeEnemy.GetChestCenter();

            // Projects the chest point to screen pixels and drops the depth, because the element
            // is placed in screen space.
            crosshairRTPosition = cameraEnvironment.WorldToScreenPoint(enemyPosition);
            crosshairRTPositionTemp.x = crosshairRTPosition.x;
            crosshairRTPositionTemp.y = crosshairRTPosition.y;
            crosshairRTPositionTemp.z = 0;
            crosshairElementRT.position = crosshairRTPositionTemp;

            crosshairSize = (crosshairSizeMultiplier * crosshairSizeFineTunning) /
                ((Vector3.Distance(cameraEnvironmentTransform.position, enemyPosition) * cameraEnvironment.fieldOfView));
            crosshairSizeTemp.x = crosshairSize;
            crosshairSizeTemp.y = crosshairSize;
            crosshairElementRT.sizeDelta = crosshairSizeTemp;

            // Repeats once per frame after rendering until positionUpdate is cleared or the
            // coroutine is stopped.
            yield return new WaitForEndOfFrame();
        }

        yield return null;
    }

    private IEnumerator SetCrosshairOuterPosition()
    {
        // The ring starts at twice the screen resolution, so at first it covers the whole screen.
        doubleScreenResolution.x = Screen.currentResolution.width * 2;
        doubleScreenResolution.y = Screen.currentResolution.height * 2;
        crosshairOuterInicialSize = doubleScreenResolution;

        t = 0;

        while (t < 1f)
        {
            crosshairOuterRT.sizeDelta = Vector2.Lerp(crosshairOuterInicialSize, Vector2.zero, t);

            // t rises by twice deltaTime each frame, so the shrink to zero takes about half a
            // second and ignores paralelTime.
            t += Time.deltaTime * 2f;

            yield return null;
        }
        CrosshairOuter.SetActive(false);
        yield return null;
    }

    private IEnumerator DelayedActive(bool newState, float newTime, HumanController humanControllerTemp)
    {
        // newTime is how long the aim phase lasts: 1 gives speed 1, and 0.5 gives speed 2, which
        // finishes the one-second transition in half a second.
        speedCached = 1 / newTime;
        paralelTime = speedCached;

        if (newState)
        {

            // Hides both elements for one frame before tracking starts, unless the target is a
            // hostage.
            if (activeEnemy == null || activeEnemy.humanType != HumanController.HumanType.Hostage)
            {
                CrosshairElement.SetActive(false);
                CrosshairOuter.SetActive(false);
                yield return null;
            }

            coroutineTemp.Add(SetCrosshairPosition());
            StartCoroutine(coroutineTemp[coroutineTemp.Count - 1]);

            coroutineTemp.Add(SetCrosshairOuterPosition());
            StartCoroutine(coroutineTemp[coroutineTemp.Count - 1]);

            CrosshairElement.SetActive(true);
            CrosshairOuter.SetActive(true);

            EnemyAimingAnimation();

            if (humanControllerTemp != null)
            {
                // A target that is already suffering shows a frozen, grayscale crosshair.
                if (humanControllerTemp.IsSuffering())
                {
                    CrosshairPause();
                }
            }
        }
        else
        {
            if (CrosshairElement.activeSelf)
            {
                // The sticker fills and colors are reset only when the crosshair was visible and
                // the target is not a hostage.
                if (activeEnemy == null || activeEnemy.humanType != HumanController.HumanType.Hostage)
                {
                    ResetCrosshairState();
                }
            }

            CrosshairElement.SetActive(false);
            CrosshairOuter.SetActive(false);
        }
        yield return null;
    }

    public void CrosshairPause()
    {
        paralelTime = 0f;
        SetBlackAndWhiteEffect(true);
    }

    public void CrosshairResume()
    {
        // Puts back the speed from the last DelayedActive.
        paralelTime = speedCached;
        SetBlackAndWhiteEffect(false);
    }

    private void SetBlackAndWhiteEffect(bool condition)
    {

        if (condition)
        {
            foreach (Image i in crosshairImages)
            {
                i.material = spriteGrayscaleMaterial;
            }
        }
        else
        {
            foreach (Image i in crosshairImages)
            {
                // A null material makes the Image use the default UI material again.
                i.material = null;
            }
        }
    }

    /// <summary>
    /// Only turns the images on or off. Active state, tracking and animation carry on, which lets
    /// the pooler hide and show crosshairs while paused.
    /// </summary>
    public void CrosshairAppears(bool newState)
    {
        foreach (Image i in crosshairImages)
        {
            i.enabled = newState;
        }
    }
    #endregion Public Methods

    #region Public Methods [Boss]
    /// <summary>
    /// Sets the state of the crosshair of the boss 
    /// </summary>
    /// <param name="newState">If set to <c>true</c> new state.</param>
    public void BossSetCrosshairActive(bool newState)
    {
        SetCrosshairActive(newState, 1, null);
    }

    /// <summary>
    /// Sets the state of the crosshair of the boss 
    /// </summary>
    /// <param name="newState">If set to <c>true</c> new state.</param>
    /// <param name="newTime">Time the UI will turn into the new state.</param>
    /// <param name="newFollowTransform">Transform to be followed when the UI is active.</param>
    public void BossSetCrosshairActive(bool newState, float newTime, Transform newFollowTransform)
    {
        // This path does not change _isActive, so isActive and the pooler's pause and resume
        // ignore boss crosshairs.
        positionUpdate = false;

        if (coroutineTemp.Count > 0)
        {
            for (i = 0; i < coroutineTemp.Count; i++)
            {
                // Entries are checked for null before stopping, which the non-boss path does not
                // do.
                if (coroutineTemp[i] != null)
                    StopCoroutine(coroutineTemp[i]);
            }
        }
        coroutineTemp.Clear();
        coroutineTemp.Add(BossDelayedActive(newState, newTime, newFollowTransform));
        StartCoroutine(coroutineTemp[coroutineTemp.Count - 1]);
    }

    private IEnumerator BossSetCrosshairPosition(Transform newFollowTransform)
    {
        doubleScreenResolution.x = Screen.currentResolution.width * 2;
        doubleScreenResolution.y = Screen.currentResolution.height * 2;
        crosshairOuterInicialSize = doubleScreenResolution;

        yield return null;

        positionUpdate = true;

        while (positionUpdate)
        {
            // Follows the transform's pivot rather than a chest point, with the same pixel
            // projection and size formula as SetCrosshairPosition.
            crosshairRTPosition = cameraEnvironment.WorldToScreenPoint(newFollowTransform.position);

            crosshairRTPositionTemp.x = crosshairRTPosition.x;
            crosshairRTPositionTemp.y = crosshairRTPosition.y;
            crosshairRTPositionTemp.z = 0;
            crosshairElementRT.position = crosshairRTPositionTemp;

            crosshairSize = (crosshairSizeMultiplier * crosshairSizeFineTunning) /
                  ((Vector3.Distance(cameraEnvironmentTransform.position, newFollowTransform.position) * cameraEnvironment.fieldOfView));

            crosshairSizeTemp.x = crosshairSize;
            crosshairSizeTemp.y = crosshairSize;
            crosshairElementRT.sizeDelta = crosshairSizeTemp;

            yield return new WaitForEndOfFrame();
        }

        yield return null;
    }

    private IEnumerator BossDelayedActive(bool newState, float newTime, Transform newFollowTransform)
    {
        // Sets the speed without storing it in speedCached, so CrosshairResume restores the speed
        // from the last non-boss activation.
        paralelTime = 1f / newTime;

        if (newState)
        {
            coroutineTemp.Add(BossSetCrosshairPosition(newFollowTransform));
            StartCoroutine(coroutineTemp[coroutineTemp.Count - 1]);

            coroutineTemp.Add(SetCrosshairOuterPosition());
            StartCoroutine(coroutineTemp[coroutineTemp.Count - 1]);

            CrosshairElement.SetActive(true);
            CrosshairOuter.SetActive(true);

            EnemyAimingAnimation();
        }
        else
        {
            if (CrosshairElement.activeSelf)
            {
                ResetCrosshairState();
            }

            CrosshairElement.SetActive(false);
            CrosshairOuter.SetActive(false);
        }
        yield return null;
    }
    #endregion Public Methods [Boss]

    #region Animation Routines
    /// <summary>
    /// Initializes the routine to animate the crosshair state when the enemy is aiming
    /// </summary>
    private void EnemyAimingAnimation()
    {
        // Clears any earlier animation handler first so that the step is not subscribed twice.
        StopAnimationRoutine();

        for (counter = 0; counter < crosshairImages.Length; counter++)
        {
            crosshairImages[counter].color = aimInitialColor;
        }

        transitionTimeRemaining = 0;
        // Read after the loop above, so this is aimInitialColor.
        initialColor = crosshairImages[0].color;
        rotationTemp.x = 0;
        rotationTemp.y = 0;
        rotationTemp.z = 45;
        stickers.localRotation = Quaternion.Euler(rotationTemp);

        // Enabling the component next is what makes LateUpdate start running this step.
        myUpdate += ChangeColorsRoutine;

        enabled = true;
    }

    /// <summary>
    /// Routine for changing sticker's states to reflect an aim animation
    /// </summary>
    private void ChangeColorsRoutine()
    {
        if (transitionTimeRemaining < transitionTime)
        {
            // Runs from 0 to 1 over transitionTime seconds, scaled by paralelTime.
            calculation = transitionTimeRemaining / transitionTime;
            lerpedColor = Color.Lerp(initialColor, aimFinalColor, calculation);
            // Alpha rises twice as fast as the color and is clamped by Mathf.Lerp, so it reaches
            // 200/255 at the halfway point.
            lerpedColor.a = Mathf.Lerp(0, 200f / 255f, calculation * 2);
            rotationTemp.z = Mathf.Lerp(45, 225, calculation);
            stickers.localRotation = Quaternion.Euler(rotationTemp);

            crosshairOuter.RotateAround(Vector3.forward, -rotationSpeed * paralelTime * Time.deltaTime);
            outerCircle.RotateAround(Vector3.forward, -rotationSpeed * paralelTime * Time.deltaTime);

            // Hard-coded indices: crosshairImages must have at least eight entries. Images 4 to 7
            // fill to 1, and images 2 and 3 fill to half.
            crosshairImages[4].fillAmount = calculation;
            crosshairImages[5].fillAmount = calculation;
            crosshairImages[6].fillAmount = calculation;
            crosshairImages[7].fillAmount = calculation;
            calculation = calculation * 0.5f;
            crosshairImages[2].fillAmount = calculation;
            crosshairImages[3].fillAmount = calculation;

            for (counter = 0; counter < crosshairImages.Length; counter++)
            {
                crosshairImages[counter].color = lerpedColor;
            }

            transitionTimeRemaining += Time.deltaTime * paralelTime;
        }
        else
        {
            // Snaps every value to its end state, because the last step can stop short of
            // calculation 1.
            rotationTemp.z = 225f;
            stickers.localRotation = Quaternion.Euler(rotationTemp);

            crosshairImages[2].fillAmount = 0.5f;
            crosshairImages[3].fillAmount = 0.5f;
            crosshairImages[4].fillAmount = 1;
            crosshairImages[5].fillAmount = 1;
            crosshairImages[6].fillAmount = 1;
            crosshairImages[7].fillAmount = 1;


            for (counter = 0; counter < crosshairImages.Length; counter++)
            {
                crosshairImages[counter].color = aimFinalColor;
            }
            // Moves on to the blinking phase during the same frame.
            EnemyShootingAnimation();
        }
    }

    /// <summary>
    /// Initializes the routine to animate the crosshair state when the enemy is shooting
    /// </summary>
    private void EnemyShootingAnimation()
    {
        myUpdate -= ChangeColorsRoutine;
        // Moving from one step to the other swaps handlers on the event. Return stays subscribed.
        myUpdate += PingPongColorsRoutine;
        transitionTimeRemaining = 0;
    }

    /// <summary>
    /// Routine for changing sticker's states to reflect an shooting animation
    /// </summary>
    void PingPongColorsRoutine()
    {
        if (transitionTimeRemaining < pingpongTransitionTime)
        {
            // Each cycle fades from aimFinalColor to aimBlinkColor over 0.05 scaled seconds.
            lerpedColor = Color.Lerp(aimFinalColor, aimBlinkColor, transitionTimeRemaining / pingpongTransitionTime);
            outerCircle.RotateAround(Vector3.forward, -rotationSpeed * paralelTime * Time.deltaTime);

            for (counter = 0; counter < crosshairImages.Length; counter++)
            {
                crosshairImages[counter].color = lerpedColor;
            }

            transitionTimeRemaining += Time.deltaTime * paralelTime;
        }
        else
        {
            for (counter = 0; counter < crosshairImages.Length; counter++)
            {
                crosshairImages[counter].color = aimBlinkColor;
            }
            transitionTimeRemaining = 0;

            // Swapping the two fields makes the next cycle fade back the other way. Because the
            // fields stay swapped after the animation stops, the next aim animation's end color
            // depends on how many cycles have run.
            tempColor = aimFinalColor;
            aimFinalColor = aimBlinkColor;
            aimBlinkColor = tempColor;
        }
    }

    /// <summary>
    /// Resets the state of the crosshair.
    /// </summary>
    private void ResetCrosshairState()
    {
        // The stickers reset to 55 degrees, while the aim animation starts from 45.
        rotationTemp.z = 55;
        stickers.localRotation = Quaternion.Euler(rotationTemp);

        crosshairImages[2].fillAmount = 0;
        crosshairImages[3].fillAmount = 0;
        crosshairImages[4].fillAmount = 0;
        crosshairImages[5].fillAmount = 0;
        crosshairImages[6].fillAmount = 0;
        crosshairImages[7].fillAmount = 0;

        for (counter = 0; counter < crosshairImages.Length; counter++)
        {
            crosshairImages[counter].color = aimInitialColor;
        }
    }

    private void StopAnimationRoutine()
    {
        // Removing a handler that is not subscribed does nothing, so it is fine to call this in
        // any phase.
        myUpdate -= ChangeColorsRoutine;
        myUpdate -= PingPongColorsRoutine;

        enabled = false;
    }
    #endregion Animation Routines
}
