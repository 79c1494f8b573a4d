/*
 * Shows the case-opening sequence for a bought weapon in the menu. ShowGunCase spawns a case
 * prefab matching the weapon's size, records its animators and padlock count, shows the weapon
 * name and starts the fall animation. Each padlock hit, by a UI button in the legacy mode or a
 * screen tap or raycast in the new mode, bumps padlocksOpened. Once the count reaches
 * padlocksToOpen, AnimateOpen reveals the weapon slot. ClosePanel resets every animator and visual
 * back to hidden, and then either destroys the case instance or the whole panel. The shared loop
 * counter `i` and the animator references are fields, so these methods rely on ShowGunCase having
 * run first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using DraveZo;

public class MenuProductBoughtPanel : MonoBehaviour
{
    /// <summary>
    /// Root of the popup; its active state is what Update, ResetStats and GetPopUpActive test for
    /// visibility.
    /// </summary>
    [SerializeField]
    private GameObject MyChild;
    [SerializeField]
    private GameObject Elements;
    [SerializeField]
    private GameObject Background;
    [Space(10)]
    [SerializeField]
    private GameObject GunCaseSmallPrefab;
    [SerializeField]
    private GameObject GunCaseMediumPrefab;
    [SerializeField]
    private GameObject GunCaseBigPrefab;
    [SerializeField]
    private GameObject GunCaseGiantPrefab;
    [Space(10)]
    [SerializeField]
    private GameObject[] WeaponSlots;
    [SerializeField]
    private GameObject[] ButtonsPadlock;
    [SerializeField]
    private GameObject[] CirclesPadlock;
    [SerializeField]
    private GameObject[] Sparks;
    [Space(10)]
    [SerializeField]
    private Transform padlockLeftVFXTransform;
    [SerializeField]
    private Transform padlockRightVFXTransform;
    [SerializeField]
    private Transform gunAdjustmentTransform;
    [Space(10)]
    [SerializeField]
    private Animator myAnimator;
    [SerializeField]
    private Animator gunAnimator;
    [Space(10)]
    [SerializeField]
    private Button[] buttonsPadlock;
    [Space(10)]
    [SerializeField]
    private Text weaponNameText;
    [Space(10)]
    [SerializeField]
    private bool useScriptedAnimation;
    [SerializeField]
    private bool useNewGunCases;
    [Space(10)]
    [SerializeField]
    private Camera myCamera;
    /// <summary>
    /// Vertical offsets for the gun in new-case mode, read at indices 0 to 3 for Small, Medium, Big
    /// and Giant, so at least four entries are needed when useNewGunCases is set.
    /// </summary>
    [SerializeField]
    private float[] gunAdjustments;

    private Vector3 casePosition = new Vector3(0.0f, 0.0f, 0.0f);
    private Quaternion caseRotation = new Quaternion(0.0f, 180.0f, 0.0f, 0.0f);

    /// <summary>
    /// Local placement and scale applied to the padlock VFX after it is parented under a padlock in
    /// legacy mode.
    /// </summary>
    private Vector3 padlockVFXPosition = new Vector3(0.0096f, -0.0325f, 0.0f);
    private Vector3 padlockVFXScale = new Vector3(0.08f, 0.08f, 0.08f);

    /// <summary>
    /// Loop counter shared by several methods; each loop resets it to 0 before use.
    /// </summary>
    private int i;
    private int padlocksOpened;
    /// <summary>
    /// Hits needed before the case opens: 2 in legacy mode, or the prefab's padlock animator count
    /// in new mode.
    /// </summary>
    private int padlocksToOpen;
    private int productBoughtIndex;

    /// <summary>
    /// Set by InstantiateWeaponPrefabs so FirstSetCase, and its listener registration, runs only on
    /// the first ShowGunCase.
    /// </summary>
    private bool firstSetCase;

    private GameObject GunCaseSmall;
    private GameObject GunCaseMedium;
    private GameObject GunCaseBig;
    private GameObject GunCaseGiant;
    private GameObject GunCasePadlockLeft;
    private GameObject GunCasePadlockRight;

    /// <summary>
    /// Animator on the spawned case instance; ClosePanel also destroys the case through its
    /// gameObject.
    /// </summary>
    private Animator productAnimatorTemp;
    private Animator[] padlocksAnimatorTemp;

    private WeaponBoughtOpenElement weaponBoughtOpenElement;

    private Vector3 inputPosition;
    private int layerMask;

    private GunCaseComponents gunCaseComponents;

    /// <summary>
    /// Only hides every weapon slot and marks first-time setup as done; no prefab is created here.
    /// </summary>
    private void InstantiateWeaponPrefabs()
    {
        i = 0;
        while (i < WeaponSlots.Length)
        {
            WeaponSlots[i].SetActive(false);
            i++;
        }
        firstSetCase = true;
    }

    /// <summary>
    /// One-time setup run lazily from ShowGunCase. Any aspect ratio other than the three listed
    /// leaves the camera field of view as it is.
    /// </summary>
    private void FirstSetCase()
    {
		switch(UserConfigController.instance.GetAspectRatio(myCamera))
		{
			case UserConfigController.CameraAspectRatio.Aspect16by9:
				myCamera.fieldOfView = 45.0f;
				break;
			case UserConfigController.CameraAspectRatio.Aspect16by10:
				myCamera.fieldOfView = 50.0f;
				break;
			case UserConfigController.CameraAspectRatio.Aspect4by3:
				myCamera.fieldOfView = 60.0f;
				break;
		}
        // Raycasts from CastRaycast only hit colliders on the Default, UI and MenuWeapons layers.
        layerMask = (1 << LayerMask.NameToLayer("Default")) | (1 << LayerMask.NameToLayer("UI")) | (1 << LayerMask.NameToLayer("MenuWeapons"));
        InstantiateWeaponPrefabs();
        padlocksOpened = 0;
        if (!useNewGunCases)
        {
            // Legacy mode: placeholder array of two, later replaced in ShowGunCase by the case's
            // own padlock animators. The two button listeners are added here only, so they are
            // never registered twice.
            padlocksAnimatorTemp = new Animator[2];
            buttonsPadlock[0].onClick.AddListener(delegate { ActionButton(0); });
            buttonsPadlock[1].onClick.AddListener(delegate { ActionButton(1); });
            padlocksToOpen = 2;
        }
    }

    /// <summary>
    /// Puts everything back to its hidden, unanimated state. In legacy mode it triggers reset on
    /// each entry of padlocksAnimatorTemp, so it needs that array to hold non-null animators.
    /// </summary>
    private void ResetStats()
    {
        if (myAnimator != null)
        {
            myAnimator.SetTrigger(AnimatorStrings.hash_t_RESET);
        }
        if (productAnimatorTemp != null)
        {
            productAnimatorTemp.SetTrigger(AnimatorStrings.hash_t_RESET);
        }
        padlocksOpened = 0;
        // Legacy padlock animators, sparks and buttons exist only in that mode; new-mode cases
        // carry their own.
        if (!useNewGunCases)
        {
            i = 0;
            while (i < padlocksAnimatorTemp.Length)
            {
                padlocksAnimatorTemp[i].SetTrigger(AnimatorStrings.hash_t_RESET);
                i++;
            }
        }
        MyChild.SetActive(false);
        i = 0;
        while (i < WeaponSlots.Length)
        {
            WeaponSlots[i].SetActive(false);
            i++;
        }
        if (!useNewGunCases)
        {
            i = 0;
            while (i < Sparks.Length)
            {
                Sparks[i].SetActive(false);
                i++;
            }
            i = 0;
            while (i < ButtonsPadlock.Length)
            {
                ButtonsPadlock[i].SetActive(false);
                i++;
            }
        }
    }

    /// <summary>
    /// New-mode input: a tap counts on touch release, and mouse release is checked only when no
    /// touches are present. Both are ignored while the popup is hidden.
    /// </summary>
    private void Update()
    {
        if(useNewGunCases && MyChild.activeSelf)
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    inputPosition = Input.GetTouch(0).position;
                    CastRaycast();
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                inputPosition = Input.mousePosition;
                CastRaycast();
            }
        }
    }

    /// <summary>
    /// Casts from the camera through inputPosition, up to 150 units, on the layers in layerMask.
    /// The padlock number comes from the first digit run in the hit collider's name, converted to a
    /// zero-based index: a collider named "Padlock2" gives "2", parsed to 2, giving index 1.
    /// </summary>
    private void CastRaycast()
    {
        RaycastHit hit;
        Ray ray = myCamera.ScreenPointToRay(inputPosition);
        // Keeps the direction from ScreenPointToRay but starts the ray at the camera's transform
        // position.
        ray.origin = myCamera.transform.position;
        if (Physics.Raycast(ray, out hit, 150.0f, layerMask) && hit.collider != null)
        {
            // The collider is disabled before parsing, so a padlock can't be hit twice and can't
            // count twice toward padlocksToOpen, even if its name yields no number.
            hit.collider.enabled = false;
            string numbers = Regex.Match(hit.collider.name, @"\d+").Value;
            int padlockIndex = 0;
            if(int.TryParse(numbers, out padlockIndex))
            {
                padlockIndex--;
                gunCaseComponents.padlocksAnimator[padlockIndex].SetTrigger(AnimatorStrings.hash_t_ANIMATE);
                gunCaseComponents.circlesAnimator[padlockIndex].gameObject.SetActive(false);
                gunCaseComponents.Sparks[padlockIndex].SetActive(true);
                SoundController.instance.playDefaultPistol();
                SoundController.instance.playBreakPadlock();
                CallAnimateOpen();
            }
            else
            {
                DebugOnEditor.Log("Padlock index not found.");
            }
        }
    }

    /// <summary>
    /// Starts the case's entry animation. A new-mode case gets a reset trigger here, and its
    /// animate trigger is saved for the opening in AnimateOpen.
    /// </summary>
    private void AnimateFalling()
    {
        if (myAnimator != null)
        {
            myAnimator.SetTrigger(AnimatorStrings.hash_t_ANIMATE);
        }
        if(useNewGunCases)
        {
            productAnimatorTemp.SetTrigger(AnimatorStrings.hash_t_RESET);
        }
        else
        {
            productAnimatorTemp.SetTrigger(AnimatorStrings.hash_t_ANIMATE);
        }
    }

    /// <summary>
    /// Makes the bought weapon visible in its slot, then opens the case; the trigger used for each
    /// mode mirrors AnimateFalling.
    /// </summary>
    private void AnimateOpen()
    {
        WeaponSlots[productBoughtIndex].SetActive(true);
        if (myAnimator != null)
        {
            myAnimator.SetTrigger(AnimatorStrings.hash_b_OPEN);
        }
        if (useNewGunCases)
        {
            productAnimatorTemp.SetTrigger(AnimatorStrings.hash_t_ANIMATE);
        }
        else
        {
            productAnimatorTemp.SetTrigger(AnimatorStrings.hash_b_OPEN);
        }
    }

    /// <summary>
    /// Opens only when the count equals padlocksToOpen exactly, so with 2 padlocks the first hit
    /// gives 1 (no effect) and the second gives 2 (opens).
    /// </summary>
    private void CallAnimateOpen()
    {
        padlocksOpened++;
        if (padlocksOpened == padlocksToOpen)
        {
            AnimateOpen();
        }
    }

	/// <summary>
	/// Entry point for showing a purchase. weaponIndex selects both the weapon slot and the weapon
	/// data. The case prefab is chosen by the weapon's size, and the size also decides which
	/// gunAdjustments entry is used in new mode.
	/// </summary>
	public void ShowGunCase(int weaponIndex)
	{
		if (!firstSetCase)
        {
            FirstSetCase();
        }
		MyChild.SetActive(true);
		productBoughtIndex = weaponIndex;
        weaponBoughtOpenElement = WeaponSlots[weaponIndex].GetComponent<WeaponBoughtOpenElement>();
        if (useNewGunCases)
        {
            // New cases spawn unrotated; legacy cases keep the caseRotation field value.
            caseRotation = Quaternion.identity;
        }
        // Spawns the weapon model into its slot on the MenuWeapons layer, which is one of the
        // layers the raycast mask includes.
        GunsController.instance.InstantiateWeaponByIndex(WeaponSlots[productBoughtIndex], productBoughtIndex, "MenuWeapons");
		switch (GunsController.instance.GetWeapon(weaponIndex).weaponSize)
		{
			case WeaponInventory.WeaponSize.Small:
                GunCaseSmall = Instantiate(GunCaseSmallPrefab);
                // The "GunCase" name is what the legacy GameObject.Find path
                // "GunCase/GunCase/PadlockLeft" depends on.
                GunCaseSmall.name = "GunCase";
                GunCaseSmall.transform.parent = Elements.transform;
                GunCaseSmall.transform.localPosition = casePosition;
                GunCaseSmall.transform.localRotation = caseRotation;
                GunCaseSmall.transform.localScale = Vector3.one;
                if (useNewGunCases)
                {
                    gunCaseComponents = GunCaseSmall.GetComponent<GunCaseComponents>();
                    // If the prefab has no GunCaseComponents, padlocksToOpen keeps its previous
                    // value.
                    if (gunCaseComponents != null)
                    {
                        padlocksToOpen = gunCaseComponents.padlocksAnimator.Length;
                    }
                    Vector3 temp = gunAdjustmentTransform.localPosition;
                    temp.y = gunAdjustments[0];
                    gunAdjustmentTransform.localPosition = temp;
                }
                else
                {
                    padlocksAnimatorTemp = GunCaseSmall.GetComponent<GunCaseElements>().GetPadlocksAnimator();
                }
				productAnimatorTemp = GunCaseSmall.GetComponent<Animator>();
				GunCaseSmall.SetActive(true);
				break;
			case WeaponInventory.WeaponSize.Medium:
                GunCaseMedium = Instantiate(GunCaseMediumPrefab);
                GunCaseMedium.name = "GunCase";
                GunCaseMedium.transform.parent = Elements.transform;
                GunCaseMedium.transform.localPosition = casePosition;
                GunCaseMedium.transform.localRotation = caseRotation;
                GunCaseMedium.transform.localScale = Vector3.one;
                if (useNewGunCases)
                {
                    gunCaseComponents = GunCaseMedium.GetComponent<GunCaseComponents>();
                    if (gunCaseComponents != null)
                    {
                        padlocksToOpen = gunCaseComponents.padlocksAnimator.Length;
                    }
                    Vector3 temp = gunAdjustmentTransform.localPosition;
                    temp.y = gunAdjustments[1];
                    gunAdjustmentTransform.localPosition = temp;
                }
                else
                {
                    padlocksAnimatorTemp = GunCaseMedium.GetComponent<GunCaseElements>().GetPadlocksAnimator();
                }
				productAnimatorTemp = GunCaseMedium.GetComponent<Animator>();
				GunCaseMedium.SetActive(true);
				break;
			case WeaponInventory.WeaponSize.Big:
                GunCaseBig = Instantiate(GunCaseBigPrefab);
				GunCaseBig.name = "GunCase";
				GunCaseBig.transform.parent = Elements.transform;
				GunCaseBig.transform.localPosition = casePosition;
                GunCaseBig.transform.localRotation = caseRotation;
                GunCaseBig.transform.localScale = Vector3.one;
                if (useNewGunCases)
                {
                    gunCaseComponents = GunCaseBig.GetComponent<GunCaseComponents>();
                    if (gunCaseComponents != null)
                    {
                        padlocksToOpen = gunCaseComponents.padlocksAnimator.Length;
                    }
                    Vector3 temp = gunAdjustmentTransform.localPosition;
                    temp.y = gunAdjustments[2];
                    gunAdjustmentTransform.localPosition = temp;
                }
                else
                {
                    padlocksAnimatorTemp = GunCaseBig.GetComponent<GunCaseElements>().GetPadlocksAnimator();
                }
                productAnimatorTemp = GunCaseBig.GetComponent<Animator>();
				GunCaseBig.SetActive(true);
				break;
            case WeaponInventory.WeaponSize.Giant:
                GunCaseGiant = Instantiate(GunCaseGiantPrefab);
                GunCaseGiant.name = "GunCase";
                GunCaseGiant.transform.parent = Elements.transform;
                GunCaseGiant.transform.localPosition = casePosition;
                GunCaseGiant.transform.localRotation = caseRotation;
                GunCaseGiant.transform.localScale = Vector3.one;
				if(useNewGunCases)
                {
                    gunCaseComponents = GunCaseGiant.GetComponent<GunCaseComponents>();
                    if (gunCaseComponents != null)
                    {
                        padlocksToOpen = gunCaseComponents.padlocksAnimator.Length;
                    }
                    Vector3 temp = gunAdjustmentTransform.localPosition;
                    temp.y = gunAdjustments[3];
                    gunAdjustmentTransform.localPosition = temp;
                }
                else
                {
                    padlocksAnimatorTemp = GunCaseGiant.GetComponent<GunCaseElements>().GetPadlocksAnimator();
                }
                productAnimatorTemp = GunCaseGiant.GetComponent<Animator>();
                GunCaseGiant.SetActive(true);
                break;
        }
        // Legacy mode: the shared padlock VFX objects are reparented onto the spawned case's
        // padlocks so they move with them. Missing padlocks are skipped.
        if(!useNewGunCases)
        {
            GunCasePadlockLeft = GameObject.Find("GunCase/GunCase/PadlockLeft");
            if (GunCasePadlockLeft)
            {
                padlockLeftVFXTransform.parent = GunCasePadlockLeft.transform;
                padlockLeftVFXTransform.localPosition = padlockVFXPosition;
                padlockLeftVFXTransform.localRotation = new Quaternion(0.0f, 0.0f, 0.0f, 1.0f);
                padlockLeftVFXTransform.localScale = padlockVFXScale;
                padlockLeftVFXTransform.gameObject.SetActive(true);
            }
            GunCasePadlockRight = GameObject.Find("GunCase/GunCase/PadlockRight");
            if (GunCasePadlockRight)
            {
                padlockRightVFXTransform.parent = GunCasePadlockRight.transform;
                padlockRightVFXTransform.localPosition = padlockVFXPosition;
                padlockRightVFXTransform.localRotation = new Quaternion(0.0f, 0.0f, 0.0f, 1.0f);
                padlockRightVFXTransform.localScale = padlockVFXScale;
                padlockRightVFXTransform.gameObject.SetActive(true);
            }
        }
        TextController.instance.WriteText(weaponNameText,GunsController.instance.GetWeapon(weaponIndex).Name);
		AnimateFalling();
	}

	/// <summary>
	/// Without a MenuManager instance the panel stays alive for reuse. The VFX objects are first
	/// moved back under MyChild so destroying the case object does not take them with it. With a
	/// MenuManager instance, mission select is restored and the whole panel is destroyed.
	/// </summary>
	public void ClosePanel()
	{
        ResetStats();
        if (!MenuManager.instance)
        {
            padlockLeftVFXTransform.parent = MyChild.transform;
            padlockRightVFXTransform.parent = MyChild.transform;
            Destroy(productAnimatorTemp.gameObject);
            MasterController.instance.MenuUIController.TabStatsAction(false);
            return;
        }
        MenuManager.instance.MissionSelectActive(true);
        Destroy(gameObject);
	}

    /// <summary>
    /// Legacy circles start at zero scale before they are activated; new-mode circles come from the
    /// spawned case.
    /// </summary>
    public void ShowCircles()
    {
        if (!useNewGunCases)
        {
            i = 0;
            while (i < CirclesPadlock.Length)
            {
                CirclesPadlock[i].transform.localScale = Vector3.zero;
                CirclesPadlock[i].SetActive(true);
                i++;
            }
        }
        else
        {
            i = 0;
            while (i < gunCaseComponents.circlesAnimator.Length)
            {
                gunCaseComponents.circlesAnimator[i].gameObject.SetActive(true);
                i++;
            }
        }
    }

    /// <summary>
    /// Buttons exist only in legacy mode; in new mode this does nothing.
    /// </summary>
    public void ShowButtons()
    {
        if (!useNewGunCases)
        {
            i = 0;
            while (i < ButtonsPadlock.Length)
            {
                ButtonsPadlock[i].SetActive(true);
                i++;
            }
        }
    }

    public void PlaySoundMetalImpact()
    {
        SoundController.instance.playMetalImpact();
    }

    public void PlaySoundOpenLid()
    {
        SoundController.instance.playOpenDoor();
    }

    public void PlayNewWeaponCelebration()
    {
        SoundController.instance.playMenuNewWeaponCelebration();
    }

    public void PlaySlowWhoosh()
    {
        SoundController.instance.PlaySlowWhoosh();
    }

    public void PlaySlowWhooshDarker()
    {
        SoundController.instance.playSlowWhooshDarker();
    }

    public void PlayShortWhoosh()
    {
        SoundController.instance.playShortWhoosh();
    }

    public void PlayCustomAudio(AudioClip customAudioClip)
    {
        SoundController.instance.playAudio(customAudioClip, false);
    }

    /// <summary>
    /// Plays the weapon reveal either through the slot's WeaponBoughtOpenElement, set in
    /// ShowGunCase, or through the gun Animator, depending on useScriptedAnimation.
    /// </summary>
    public void WeaponBoughtOpenElementAnimate()
    {
        if(useScriptedAnimation)
        {
            weaponBoughtOpenElement.Animate();
        }
        else
        {
            gunAnimator.SetTrigger(AnimatorStrings.hash_t_ANIMATE);
        }
    }

    /// <summary>
    /// Returns 0 in legacy mode or before any new-mode case has been spawned.
    /// </summary>
    public int GetPadlocksLength()
    {
        if (gunCaseComponents != null)
        {
            return gunCaseComponents.padlocksAnimator.Length;
        }
        else
        {
            return 0;
        }

    }

    /// <summary>
    /// Reached from the legacy UI buttons registered in FirstSetCase and from
    /// MenuWeaponBoughtButton. In new mode it projects the padlock's world position to the screen
    /// and reuses CastRaycast, so the hit goes through the same collider, name and index path as a
    /// tap.
    /// </summary>
    public void ActionButton(int buttonIndex)
    {
        if(!useNewGunCases)
        {
            // Legacy padlock hit: shows the spark, stops and hides the circle, hides the button,
            // animates the padlock, then counts it.
            Sparks[buttonIndex].SetActive(true);
            CirclesPadlock[buttonIndex].GetComponent<Animator>().enabled = false;
            CirclesPadlock[buttonIndex].SetActive(false);
            ButtonsPadlock[buttonIndex].SetActive(false);
            padlocksAnimatorTemp[buttonIndex].SetTrigger(AnimatorStrings.hash_t_ANIMATE);
            SoundController.instance.playDefaultPistol();
            SoundController.instance.playBreakPadlock();
            CallAnimateOpen();
        }
        else
        {
            inputPosition = myCamera.WorldToScreenPoint(gunCaseComponents.padlocksAnimator[buttonIndex].gameObject.transform.position);
            CastRaycast();
        }
    }

    public bool GetPopUpActive()
    {
        return MyChild.activeSelf;
    }

}
