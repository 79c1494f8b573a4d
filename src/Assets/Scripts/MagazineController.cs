/*
 * Drives the visible ammunition of a weapon model. In Awake it collects bullet objects under
 * BulletsFather, or instantiates pooled copies, orders them by spend order, and caches their
 * physics, renderer, animator and transform components in parallel lists. FirstSetActiveBullets
 * must then be called to set clip size, ammo counts and testing mode. Shoot hides or ejects the
 * active bullet and advances activeBulletIndex. Reload dispatches to one of three modes:
 * all-at-once runs the magazine Animator, whose reload clip gets ReloadComplete, BulletsReset and
 * optionally EjectShell events added at runtime, and the pile system moves shell animators through
 * positions held in two index lists. A snapshot taken when reloading starts lets CancelReload
 * restore counts, bullet visibility and barrel angles, and reload state is reported to
 * MasterController's game, shot and UI controllers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MagazineController : MonoBehaviour
{
    /// <summary>
    /// Parent of the bullets. Awake reads it in both branches, so it must be assigned. Either its
    /// descendants whose lowercased names contain "bullet" become bullets, or pooled copies are
    /// instantiated under it.
    /// </summary>
    [HeaderAttribute("MUST SET")]
    [SerializeField]
    GameObject BulletsFather;
    /// <summary>
    /// FirstToLast keeps the bullets in hierarchy order. LastToFirst reverses them when bulletsObj
    /// is built, so spending still walks activeBulletIndex upward.
    /// </summary>
    [SerializeField]
    SpendOrder spendOrder;
    [SerializeField]
    ReloadMode reloadMode;
    /// <summary>
    /// Magazine animator. Reload events are only added when its controller has a clip whose
    /// lowercased name contains "reload".
    /// </summary>
    [SerializeField]
    Animator myAnimator;
    [HeaderAttribute("[OPTIONAL] MAGAZINE EJECTION")]
    [SerializeField]
    Rigidbody magazineRigibody;
    [HeaderAttribute("[OPTIONAL] BULLET EJECTION")]
    [SerializeField]
    bool ejectOnAnimation;
    [SerializeField]
    Transform ejectTransform;
    [SerializeField]
    Transform ejectCustomDirection;
    [SerializeField]
    Mesh meshShellFull;
    [SerializeField]
    Mesh meshShellEmpty;
    [SerializeField, Range(0, 360)]
    int bulletEjectAngle;
    [SerializeField]
    ForceDirection forceDirection;
    [SerializeField, Range(0f, 2f)]
    float directionVariation;
    [HeaderAttribute("[OPTIONAL] BULLET POOLER")]
    [SerializeField]
    GameObject PoolerBullet;
    [SerializeField]
    int poolerAmount;
    [HeaderAttribute("[OPTIONAL] BARREL ROTATION")]
    [SerializeField]
    List<MagazineModelRotate> magazineModelRotate = new List<MagazineModelRotate>();
    [HeaderAttribute("[OPTIONAL] BULLET AMMO TEXT")]
    [SerializeField]
    TextMesh loadedAmmoText;
    [HeaderAttribute("[OPTIONAL] RELOAD FEEDBACK")]
    [SerializeField]
    List<GameObject> MagazineModels = new List<GameObject>();
    List<Material> magazineModelMaterials = new List<Material>();
    List<MeshRenderer> magazineModelMeshRenderers = new List<MeshRenderer>();
    [SerializeField]
    Material reloadFeedbackMaterial;
    [SerializeField]
    AudioClip reloadFeedbackAudio;
    [SerializeField, Range(0, 1)]
    float reloadCompleteEventPercentage = 1f;
    [SerializeField, Range(0, 1)]
    float bulletsResetEventPercentage = .5f;
    [SerializeField, Range(0, 1)]
    float ejectShellEventPercentage = .8f;
    [SerializeField, Range(0, 1)]
    float magazineEjectionForce = .04f;
    [SerializeField, Range(0, 10)]
    float magazineEjectionTorque = 1f;
    /// <summary>
    /// Downward y value of the magazine's ConstantForce. It stands in for gravity, which Awake
    /// disables on that rigidbody.
    /// </summary>
    [SerializeField, Range(-1, 0)]
    float magazineEjectionGravity = -.06f;
    [SerializeField, Range(0, 1)]
    float bulletEjectionForce = .04f;
    [SerializeField, Range(0, 10)]
    float bulletEjectionTorque = 1f;
    [SerializeField, Range(-1, 0)]
    float bulletEjectionGravity = -.06f;
    /// <summary>
    /// Loop counters kept as fields and reused by most methods, so their values carry no meaning
    /// between calls.
    /// </summary>
    int i;
    int j;
    int intTemp;
    int rotateIntervalTemp;
    int rotateIntervalTempSnapshot;
    int indexTemp;
    bool testing;
    /// <summary>
    /// Set in Awake when a rotating model holds bullets. It changes the LastToFirst ordering, the
    /// OneAtATime search and the index reset in BulletsReset.
    /// </summary>
    bool magazineModelRotatable;
    /// <summary>
    /// Special weapons keep a finite ammoExtra reserve. Non-special ones set infinityAmmoTotal and
    /// refill to clipSize.
    /// </summary>
    bool isSpecial;
    int clips;
    /// <summary>
    /// Passing 0 to FirstSetActiveBullets makes this the number of collected bullets.
    /// </summary>
    int clipSize;
    int clipSizeTemp;
    int magazineModelsCount;
    int magazineModelRotateCount;
    float reloadTime;
    float reloadTimeTemp;
    float targetAngleTemp;
    Transform myTransform;
    Transform ejectMagazineTransform;
    GameObject magazineTransformObj;
    Vector3 originalMagazinePosition;
    Quaternion originalMagazineRotation;
    ConstantForce magazineConstantForce;
    /// <summary>
    /// Index into bulletsObj and its parallel lists of the next bullet Shoot fires. In the pile
    /// system it is -1 between a shot and the next chambering, which GetWeaponIsReady reports as
    /// not ready.
    /// </summary>
    int activeBulletIndex;
    int activeBulletIndexSnapshot;
    /// <summary>
    /// Bullet fired while ejectOnAnimation is set. It is ejected later by the EjectShell animation
    /// event.
    /// </summary>
    int activeBulletIndexTemp;
    int reloadBulletIndex;
    string bulletName = "bullet";
    string magazineTransformName = "magazinetransform";
    string bulletNameTemp;
    GameObject bulletPooledTemp;
    GameObject bulletTemp;
    /// <summary>
    /// bulletsObj and the lists below share indices only while every bullet carries each component,
    /// because Awake adds an entry only when the component is found.
    /// </summary>
    List<GameObject> bulletsObj = new List<GameObject>();
    List<GameObject> bulletsObjTemp = new List<GameObject>();
    List<Rigidbody> bulletsRigibody = new List<Rigidbody>();
    List<ConstantForce> bulletsConstantForce = new List<ConstantForce>();
    List<MeshRenderer> bulletsMeshRenderer = new List<MeshRenderer>();
    List<Animator> bulletsAnimator = new List<Animator>();
    List<MeshFilter> bulletsMeshFilter = new List<MeshFilter>();
    List<Transform> bulletsTransform = new List<Transform>();
    List<Vector3> bulletsPositionInitial = new List<Vector3>();
    List<Quaternion> bulletsRotationInitial = new List<Quaternion>();
    Vector3 vector3CustomDirection;
    Vector3 vector3CustomDirectionTemp;
    Transform worldParent;
    Transform customDirectionObjTemp;
    const string functionNameReloadComplete = "ReloadComplete";
    const string functionNameBulletsReset = "BulletsReset";
    const string functionNameEjectShell = "EjectShell";
    const string reloadName = "reload";
    AnimationClip animClipReload;
    LayerMask bulletsLayerMask;
    AnimationEvent animReloadEvent = new AnimationEvent();
    int bulletsIndexPileCount;
    int bulletsIndexPileMagazineCount;
    int bulletIndexPileChambered;
    float targetBulletPilePosition;
    float bulletSize;
    float bulletAnimationDuration;
    bool reloading;
    Vector3 currentBulletDirection;
    /// <summary>
    /// Pile system: indices of bullets outside the tube, spare or spent. The magazine list holds
    /// indices inside the tube, and its last element is the next one chambered.
    /// </summary>
    List<int> bulletsIndexPile = new List<int>();
    List<int> bulletsIndexPileMagazine = new List<int>();
    bool infinityAmmoTotal;
    int _ammoTotal;
    int _ammoLoaded;
    int _ammoExtra;
    int ammoLoadedTemp;
    int ammoExtraSnapshot;
    int ammoLoadedSnapshot;
    float testTemp;
    /// <summary>
    /// Set by ReloadPile when it chambers into an empty chamber itself. This keeps the pump clip's
    /// EjectShell event from ejecting and chambering again. Shoot clears it.
    /// </summary>
    bool preventShellEjection;

    public int ammoTotal
    {
        // Testing reports 999. Special weapons report loaded plus reserve, for example 4 + 12 =
        // 16. Other weapons report clipSize, as their reserve is unlimited.
        get
        {
            if (!testing)
            {
                if (isSpecial)
                {
                    _ammoTotal = ammoLoaded + _ammoExtra;
                }
                else
                {
                    _ammoTotal = clipSize;
                }
            }
            else
            {
                _ammoTotal = 999;
            }

            return _ammoTotal;
        }
    }
    public int ammoLoaded
    {
        get
        {
            return _ammoLoaded;
        }
        set
        {
            _ammoLoaded = value;
        }
    }
    public int ammoExtra
    {
        get
        {
            return _ammoExtra;
        }
        set
        {
            _ammoExtra = value;
        }
    }

    public enum SpendOrder
    {
        FirstToLast,
        LastToFirst
    }
    public enum ForceDirection
    {
        Forward,
        Back,
        Up,
        Down,
        Left,
        Right
    }
    /// <summary>
    /// AllAtOnce runs the magazine animator and its events. OneAtATime inserts one bullet per
    /// Reload call. PileSystem feeds shells through a tube and chamber, one per Reload call.
    /// </summary>
    public enum ReloadMode
    {
        AllAtOnce,
        OneAtATime,
        PileSystem
    }

    void Awake()
    {
        //getting bullets
        if (PoolerBullet && poolerAmount > 0)
        {
            // Pooled copies are children of BulletsFather and keep instantiation order.
            for (i = 0; i < poolerAmount; i++)
            {
                bulletPooledTemp = Instantiate(PoolerBullet, BulletsFather.transform);
                bulletsObjTemp.Add(bulletPooledTemp);
            }
            // The template is deactivated only after all copies exist, so each copy starts with
            // the template's original active state.
            PoolerBullet.SetActive(false);
        }
        else
        {
            // GetComponentsInChildren returns BulletsFather's own Transform first, so the loop
            // starts at 1 to skip it. Only names containing "bullet", case-insensitively, are
            // kept.
            intTemp = BulletsFather.GetComponentsInChildren<Transform>().Length;
            for (i = 1; i < intTemp; i++)
            {
                bulletNameTemp = BulletsFather.GetComponentsInChildren<Transform>()[i].name.ToLower();

                if (bulletNameTemp.Contains(bulletName))
                {
                    bulletsObjTemp.Add(BulletsFather.GetComponentsInChildren<Transform>()[i].gameObject);
                }
            }
        }

        magazineModelRotateCount = magazineModelRotate.Count;

        if (magazineModelRotateCount > 0)
        {
            for (i = 0; i < magazineModelRotateCount; i++)
            {
                // Store the starting rotation so BulletsReset can put the model back after a full
                // reload.
                magazineModelRotate[i].modelToRotateInitialRotation = magazineModelRotate[i].ModelToRotate.transform.localRotation;

                for (j = 0; j < magazineModelRotate[i].ModelToRotate.GetComponentsInChildren<Transform>().Length; j++)
                {
                    bulletNameTemp = magazineModelRotate[i].ModelToRotate.GetComponentsInChildren<Transform>()[j].name.ToLower();

                    if (bulletNameTemp.Contains(bulletName))
                    {
                        magazineModelRotatable = true;
                        break;
                    }
                }
            }
        }

        activeBulletIndex = 0;

        // Build bulletsObj from the collected list in the order bullets will be spent.
        switch (spendOrder)
        {
            case SpendOrder.FirstToLast:
                intTemp = bulletsObjTemp.Count;

                for (i = 0; i < intTemp; i++)
                {
                    bulletsObj.Add(bulletsObjTemp[i]);
                }
                break;
            case SpendOrder.LastToFirst:
                intTemp = bulletsObjTemp.Count;

                // With a rotating barrel, the first bullet stays at index 0 and the rest are
                // reversed. For example, [a,b,c,d] becomes [a,d,c,b]. Otherwise the whole list is
                // reversed to [d,c,b,a].
                if (magazineModelRotatable)
                {
                    bulletsObj.Add(bulletsObjTemp[0]);

                    for (i = 1; i < intTemp; i++)
                    {
                        bulletsObj.Add(bulletsObjTemp[intTemp-i]);
                    }
                }
                else
                {
                    for (i = intTemp -1; i >=0; i--)
                    {
                        bulletsObj.Add(bulletsObjTemp[i]);
                    }
                }
                break;
            default:
                break;
        }

        intTemp = bulletsObj.Count;

        for (i = 0; i < intTemp; i++)
        {
            if (bulletsObj[i].GetComponent<Rigidbody>())
            {
                bulletsRigibody.Add(bulletsObj[i].GetComponent<Rigidbody>());
                // Bullets float in place until ejected. Their gravity is off, and a ConstantForce,
                // added if missing, supplies a disabled bulletEjectionGravity pull that
                // AddPhycicsAnimation turns on.
                bulletsRigibody[i].drag = 1f;
                bulletsRigibody[i].angularDrag = .05f;
                bulletsRigibody[i].useGravity = false;

                if(bulletsObj[i].GetComponent<ConstantForce>() == null)
                {
                    bulletsObj[i].AddComponent<ConstantForce>();
                }
                bulletsConstantForce.Add(bulletsObj[i].GetComponent<ConstantForce>());
                bulletsConstantForce[i].enabled = false;
                bulletsConstantForce[i].force = new Vector3(0, bulletEjectionGravity, 0);
            }

            if (bulletsObj[i].GetComponent<MeshRenderer>())
            {
                bulletsMeshRenderer.Add(bulletsObj[i].GetComponent<MeshRenderer>());
            }

            if (bulletsObj[i].GetComponent<Animator>())
            {
                bulletsAnimator.Add(bulletsObj[i].GetComponent<Animator>());
            }

            if (bulletsObj[i].GetComponent<MeshFilter>())
            {
                bulletsMeshFilter.Add(bulletsObj[i].GetComponent<MeshFilter>());
            }

            if (bulletsObj[i].GetComponent<Transform>())
            {
                bulletsTransform.Add(bulletsObj[i].GetComponent<Transform>());
                // Local pose at rest, which BulletsResetProcedure restores after a shell has been
                // thrown.
                bulletsPositionInitial.Add(bulletsTransform[i].localPosition);
                bulletsRotationInitial.Add(bulletsTransform[i].localRotation);
            }
        }

        // The first bullet's layer number, kept so the parameterless ChangeBulletsLayer can
        // restore it.
        bulletsLayerMask = bulletsObj[0].layer;

        myTransform = GetComponent<Transform>();

        // Finds the first descendant named "magazinetransform", ignoring case.
        for (i = 0; i < gameObject.GetComponentsInChildren<Transform>().Length; i++)
        {
            if (gameObject.GetComponentsInChildren<Transform>()[i].name.ToLower() == magazineTransformName)
            {
                magazineTransformObj = gameObject.GetComponentsInChildren<Transform>()[i].gameObject;
                break;
            }
        }

        //setting eject shell direction
        if (ejectTransform)
        {
            // The eject direction is taken once here from the chosen transform's world-space axes,
            // so vector3CustomDirection keeps the orientation it had at Awake.
            if (ejectCustomDirection)
            {
                customDirectionObjTemp = ejectCustomDirection.gameObject.transform;
            }
            else
            {
                customDirectionObjTemp = myTransform;
            }

            switch (forceDirection)
            {
                case ForceDirection.Forward:
                    vector3CustomDirection = customDirectionObjTemp.forward;
                    break;
                case ForceDirection.Back:
                    vector3CustomDirection = -customDirectionObjTemp.forward;
                    break;
                case ForceDirection.Up:
                    vector3CustomDirection = customDirectionObjTemp.up;
                    break;
                case ForceDirection.Down:
                    vector3CustomDirection = -customDirectionObjTemp.up;
                    break;
                case ForceDirection.Left:
                    vector3CustomDirection = -customDirectionObjTemp.right;
                    break;
                case ForceDirection.Right:
                    vector3CustomDirection = customDirectionObjTemp.right;
                    break;
                default:
                    vector3CustomDirection = customDirectionObjTemp.forward;
                    break;
            }
        }

        //eject magazine
        if (magazineRigibody != null)
        {
            magazineRigibody.useGravity = false;
            ejectMagazineTransform = magazineRigibody.gameObject.transform;
            // Unlike the bullets, a ConstantForce is always added to the magazine here. It stays
            // disabled until EjectClip.
            magazineConstantForce = magazineRigibody.gameObject.AddComponent<ConstantForce>();
            magazineConstantForce.force = new Vector3(0f, magazineEjectionGravity, 0f);
            magazineConstantForce.enabled = false;
        }

        if (reloadFeedbackMaterial)
        {
            // Renderers are fetched once here. magazineModelsCount stays 0 without a feedback
            // material, so the later material loops do nothing.
            magazineModelsCount = MagazineModels.Count;

            for (i = 0; i < magazineModelsCount; i++)
            {
                magazineModelMeshRenderers.Add(MagazineModels[i].GetComponent<MeshRenderer>());
            }
        }

        // Events are added only when a reload clip exists. The animator is then disabled until a
        // reload or cancel turns it on.
        if (CheckAnimationClip())
        {
            SetAnimationEvent(functionNameReloadComplete, reloadCompleteEventPercentage);
            SetAnimationEvent(functionNameBulletsReset, bulletsResetEventPercentage);

            if (ejectOnAnimation)
            {
                SetAnimationEvent(functionNameEjectShell, ejectShellEventPercentage);
            }

            myAnimator.enabled = false;
        }
    }
    /// <summary>
    /// Configures the magazine after Awake. For a special weapon with 3 clips of 6, ammoExtra
    /// becomes (3-1)*6 = 12 while 6 are loaded. The pile system loads through a coroutine over
    /// several frames, while the other modes fill the magazine and apply newState at once.
    /// </summary>
    public void FirstSetActiveBullets(bool newState, bool newIsSpecial, int newClipSize, int newClips, float newReloadTime, bool newTesting)
    {
        isSpecial = newIsSpecial;
        clipSize = newClipSize;
        clips = newClips;
        reloadTime = newReloadTime;
        testing = newTesting;

        if (!isSpecial)
        {
            infinityAmmoTotal = true;
        }

        if (clipSize == 0)
        {
            // A clip size of 0 means all collected or pooled bullets.
            clipSize = bulletsObjTemp.Count;
        }

        if (isSpecial && !infinityAmmoTotal)
        {
            ammoExtra = (clips - 1) * clipSize;
        }

        if(reloadMode == ReloadMode.PileSystem)
        {
            StartCoroutine(PileSystemFirstUpdate(newState));
        }
        else
        {
            ammoLoaded = clipSize;
            
            UpdateAmmo();
            HideOtherPooledBullets();
            SetMagazineActive(newState);
        }

        MasterController.instance.UIController.RefreshSpecialAmmoAvailableText();

        if (reloadFeedbackMaterial)
        {
            if (isSpecial)
            {
                indexTemp = MasterController.instance.AvailableWeapons.GetSpecialWeaponIndex();
            }
            else
            {
                indexTemp = MasterController.instance.AvailableWeapons.GetMainWeaponIndex();
            }

            // Reading .material gives each renderer its own material instance. That instance is
            // what ReloadComplete and CancelReload put back after the feedback flash.
            for (int i = 0; i < magazineModelsCount; i++)
            {
                magazineModelMaterials.Add(magazineModelMeshRenderers[i].material);
            }
        }
    }
    /// <summary>
    /// With a pool, hide the first clipSize bullets and show only the one that fires next: index 0
    /// for FirstToLast, clipSize-1 for LastToFirst.
    /// </summary>
    void HideOtherPooledBullets()
    {
        if (PoolerBullet)
        {
            for (i = 0; i < clipSize; i++)
            {
                bulletsObj[i].SetActive(false);
            }

            switch (spendOrder)
            {
                case SpendOrder.FirstToLast:
                    bulletsObj[0].SetActive(true);
                    break;
                case SpendOrder.LastToFirst:
                    bulletsObj[clipSize - 1].SetActive(true);
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Builds the initial shotgun tube. clipSizeTemp is the tube capacity with one shell chambered.
    /// For clipSize 5, bullets 0-3 get positions 3,2,1,0. Bullet 3 is chambered and removed, then
    /// bullet 4 is taken from the pile and sent to position 0, leaving ammoLoaded at 5. Frames are
    /// yielded between parameter changes.
    /// </summary>
    IEnumerator PileSystemFirstUpdate(bool newState)
    {
        bulletSize = bulletsMeshRenderer[0].bounds.size.z;
        clipSizeTemp = clipSize - 1;
        ammoLoaded = clipSize;

        // Length of the shell clip whose lowercased name ends in "shell0". ReloadPile waits this
        // long for a shell to reach the chamber.
        for (i = 0; i < bulletsAnimator[0].runtimeAnimatorController.animationClips.Length; i++)
        {
            if (bulletsAnimator[0].runtimeAnimatorController.animationClips[i].name.ToLower().EndsWith("shell0"))
            {
                bulletAnimationDuration = bulletsAnimator[0].runtimeAnimatorController.animationClips[i].length;
                break;
            }
        }

        intTemp = bulletsObj.Count;

        for (i = 0; i < intTemp; i++)
        {
            bulletsIndexPile.Add(i);
        }

        bulletsIndexPileCount = bulletsIndexPile.Count;

        yield return new WaitForEndOfFrame();

        for (i = 0; i < clipSizeTemp; i++)
        {
            bulletsIndexPileMagazine.Add(bulletsIndexPile[i]);
            j = clipSizeTemp - 1 - i;
            ShotgunBulletMoveForward(i, j);
            yield return new WaitForEndOfFrame();
        }

        bulletsIndexPile.RemoveRange(0, clipSizeTemp);

        yield return new WaitForEndOfFrame();

        bulletsIndexPileMagazineCount = bulletsIndexPileMagazine.Count;
        ChamberShotgunBullet(bulletsIndexPileMagazine[bulletsIndexPileMagazineCount - 1]);
        bulletsIndexPileMagazine.RemoveAt(bulletsIndexPileMagazineCount - 1);

        yield return new WaitForEndOfFrame();

        bulletsIndexPileMagazine.Add(bulletsIndexPile[0]);
        bulletsIndexPile.RemoveAt(0);
        bulletsIndexPileMagazineCount = bulletsIndexPileMagazine.Count;

        ShotgunBulletMoveForward(bulletsIndexPileMagazineCount - 1, 0);

        intTemp = bulletsAnimator.Count;

        for (i = 0; i < intTemp; i++)
        {
            bulletsAnimator[i].speed = 1f;
        }

        bulletsIndexPileMagazineCount = bulletsIndexPileMagazine.Count;

        // Ammo UI and the rigidbody state are applied only after the shells have had time to
        // animate into place.
        yield return new WaitForSeconds(.5f);

        UpdateAmmo();
        SetMagazineActive(newState);
    }
    /// <summary>
    /// Returns true and caches the first clip whose lowercased name contains "reload". The animator
    /// is enabled, and rebound if not yet initialized, so its controller's clips can be read. If no
    /// clip matches it is disabled again, and with no animator the result is false.
    /// </summary>
    bool CheckAnimationClip()
    {
        if (myAnimator)
        {
            myAnimator.enabled = true;

            if (!myAnimator.isInitialized)
            {
                myAnimator.Rebind();
            }
            
            for (i = 0; i < myAnimator.runtimeAnimatorController.animationClips.Length; i++)
            {
                if (myAnimator.runtimeAnimatorController.animationClips[i].name.ToLower().Contains(reloadName))
                {
                    animClipReload = myAnimator.runtimeAnimatorController.animationClips[i];
                    return true;
                }
            }

            myAnimator.enabled = false;
        }

        return false;
    }
    /// <summary>
    /// Places an event calling customFunctionName at customPercentage of the reload clip. If the
    /// clip already has an event for that function it returns early, so clips shared by several
    /// weapons do not get duplicate events. For example, a 1.5 s clip with 0.8 gives an event at
    /// 1.2 s.
    /// </summary>
    void SetAnimationEvent(string customFunctionName, float customPercentage)
    {
        for (i = 0; i < animClipReload.events.Length; i++)
        {
            if (string.Equals(animClipReload.events[i].functionName, customFunctionName))
            {
                return;
            }
        }

        animReloadEvent.time = animClipReload.length * customPercentage;
        animReloadEvent.functionName = customFunctionName;
        animClipReload.AddEvent(animReloadEvent);
        myAnimator.Rebind();
    }
    /// <summary>
    /// Cancels any reload in progress, sends the magazine rigidbody to sleep, and sleeps or wakes
    /// every bullet rigidbody to match newState.
    /// </summary>
    public void SetMagazineActive(bool newState)
    {
        CancelReload();

        if (magazineRigibody != null)
        {
            magazineRigibody.Sleep();
        }

        intTemp = bulletsRigibody.Count;

        if (!newState)
        {
            for (i = 0; i < intTemp; i++)
            {
                bulletsRigibody[i].Sleep();
            }
        }
        else
        {
            for (i = 0; i < intTemp; i++)
            {
                bulletsRigibody[i].WakeUp();
            }
        }
    }
    /// <summary>
    /// Runs once per shot. rotateIntervalTemp counts shots since the last completed reload, and a
    /// model turns when the count mod its interval equals interval-1. With interval 2, counts 1, 3,
    /// 5 fire, which are the 2nd, 4th and 6th shots.
    /// </summary>
    void RotateModel()
    {
        if (magazineModelRotateCount > 0)
        {
            for (i = 0; i < magazineModelRotateCount; i++)
            {
                if (rotateIntervalTemp % (magazineModelRotate[i].bulletsInterval) == (magazineModelRotate[i].bulletsInterval) - 1)
                {
                    StartCoroutine(CustomRotateAnimation(i));
                }
            }

            rotateIntervalTemp++;
        }
    }
    /// <summary>
    /// After a real-time delay, turns the model by one step of 360 / (clipSize / bulletsInterval)
    /// degrees. For example, clipSize 6 and interval 2 give 120 degrees. It advances 360*speed
    /// degrees per unscaled second, so Time.timeScale does not slow it, then snaps to the exact
    /// target if it overshot.
    /// </summary>
    IEnumerator CustomRotateAnimation(int modelIndex)
    {
        yield return CoroutineUtil.WaitForRealSeconds(magazineModelRotate[modelIndex].delayToRotate);

        magazineModelRotate[modelIndex].actualAngle = magazineModelRotate[modelIndex].targetAngle;

        targetAngleTemp = (360 / ((float)clipSize / magazineModelRotate[modelIndex].bulletsInterval));
        magazineModelRotate[modelIndex].targetAngle += targetAngleTemp;

        while (magazineModelRotate[modelIndex].actualAngle < magazineModelRotate[modelIndex].targetAngle)
        {
            magazineModelRotate[modelIndex].actualAngle += 360 * Time.unscaledDeltaTime * magazineModelRotate[modelIndex].speed;
            magazineModelRotate[modelIndex].ModelToRotate.transform.localRotation = Quaternion.AngleAxis(magazineModelRotate[modelIndex].actualAngle, RotateDirectionFunction(magazineModelRotate[modelIndex].rotateDirection));

            yield return new WaitForEndOfFrame();
        }

        if (magazineModelRotate[modelIndex].actualAngle > magazineModelRotate[modelIndex].targetAngle)
        {
            magazineModelRotate[modelIndex].ModelToRotate.transform.localRotation = Quaternion.AngleAxis(magazineModelRotate[modelIndex].targetAngle, RotateDirectionFunction(magazineModelRotate[modelIndex].rotateDirection));
        }
    }
    /// <summary>
    /// Maps the enum to a local axis for Quaternion.AngleAxis, with forward as the fallback.
    /// </summary>
    Vector3 RotateDirectionFunction(MagazineModelRotate.RotateDirection newDirection)
    {
        switch (newDirection)
        {
            case MagazineModelRotate.RotateDirection.Forward:
                return Vector3.forward;
            case MagazineModelRotate.RotateDirection.Back:
                return Vector3.back;
            case MagazineModelRotate.RotateDirection.Down:
                return Vector3.down;
            case MagazineModelRotate.RotateDirection.Left:
                return Vector3.left;
            case MagazineModelRotate.RotateDirection.Right:
                return Vector3.right;
            case MagazineModelRotate.RotateDirection.Up:
                return Vector3.up;
            default:
                break;
        }

        return Vector3.forward;
    }
    /// <summary>
    /// Captures what CancelReload restores. It runs from both Reload and SetReloading(true), and
    /// the second call takes the same values.
    /// </summary>
    void ReloadSnapshot()
    {
        activeBulletIndexSnapshot = activeBulletIndex;
        ammoLoadedSnapshot = ammoLoaded;
        ammoExtraSnapshot = ammoExtra;

        if (magazineModelRotatable)
        {
            rotateIntervalTempSnapshot = rotateIntervalTemp;

            for (i = 0; i < magazineModelRotateCount; i++)
            {
                magazineModelRotate[i].modelToRotateInitialRotationSnapshot = magazineModelRotate[i].ModelToRotate.transform.localRotation;
                magazineModelRotate[i].actualAngleSnapshot = magazineModelRotate[i].actualAngle;
                magazineModelRotate[i].targetAngleSnapshot = magazineModelRotate[i].targetAngle;
            }
        }
    }
    /// <summary>
    /// Does nothing unless a reload is running. StopAllCoroutines stops every coroutine on this
    /// component, including pending shell physics stops and barrel rotations. Bullets are then
    /// redrawn from the restored index. For example, index 2 with 3 loaded shows bullets 2, 3 and
    /// 4.
    /// </summary>
    public void CancelReload()
    {
        if (!reloading)
        {
            return;
        }

        activeBulletIndex = activeBulletIndexSnapshot;
        ammoLoaded = ammoLoadedSnapshot;
        ammoExtra = ammoExtraSnapshot;
        rotateIntervalTemp = rotateIntervalTempSnapshot;

        UpdateLoadedAmmoText();

        StopAllCoroutines();

        for (i = 0; i < clipSize; i++)
        {
            BulletsDisableProcedure(i);
        }

        for (i = 0; i < ammoLoaded; i++)
        {
            BulletsResetProcedure(activeBulletIndex + i);
        }

        if (myAnimator)
        {
            myAnimator.enabled = true;
            myAnimator.SetTrigger(AnimatorStrings.hash_t_CANCEL);
        }

        if (magazineModelRotatable)
        {
            for (i = 0; i < magazineModelRotateCount; i++)
            {
                magazineModelRotate[i].actualAngle = magazineModelRotate[i].actualAngleSnapshot;
                magazineModelRotate[i].targetAngle = magazineModelRotate[i].targetAngleSnapshot;
                magazineModelRotate[i].ModelToRotate.transform.localRotation = Quaternion.AngleAxis(magazineModelRotate[i].actualAngle, RotateDirectionFunction(magazineModelRotate[i].rotateDirection));
            }
        }

        if (reloadFeedbackMaterial)
        {
            for (i = 0; i < magazineModelsCount; i++)
            {
                magazineModelMeshRenderers[i].sharedMaterial = magazineModelMaterials[i];
            }
        }

        ResetClipTransform();
        SetReloading(false);
    }
    /// <summary>
    /// Reloading is set before dispatch, so Shoot refuses while a reload runs. AllAtOnce takes the
    /// default branch.
    /// </summary>
    public void Reload()
    {
        SetReloading(true);
        ReloadSnapshot();

        switch (reloadMode)
        {
            case ReloadMode.OneAtATime:
                ReloadOneAtATime();
                break;
            case ReloadMode.PileSystem:
                StartCoroutine(ReloadPile());
                break;
            default:
                ReloadAllAtOnce();
                break;
        }
    }
    /// <summary>
    /// Adds one bullet and ends the reload at once. With a rotating barrel, it searches from the
    /// active index with wrap-around for the first hidden bullet, e.g. clipSize 6 and index 4
    /// checks 4, 5, 0, 1 and so on. Otherwise it steps the active index back one, wrapping 0 to
    /// clipSize-1, so the reinserted bullet fires next.
    /// </summary>
    void ReloadOneAtATime()
    {
        if (magazineModelRotatable)
        {
            for (i = 0; i < clipSize; i++)
            {
                reloadBulletIndex = (activeBulletIndex + i) % clipSize;
                if (!bulletsMeshRenderer[reloadBulletIndex].enabled)
                {
                    BulletsResetProcedure(reloadBulletIndex);
                    break;
                }
            }
        }
        else
        {
            activeBulletIndex = (activeBulletIndex - 1 + clipSize) % clipSize;
            BulletsResetProcedure(activeBulletIndex);
        }

        ammoLoaded += 1;

        if (!infinityAmmoTotal)
        {
            ammoExtra -= 1;
        }

        UpdateLoadedAmmoText();
        SetReloading(false);
    }
    /// <summary>
    /// Starts the reload clip. A reloadTime of 0 or less is replaced by 9999 only for the speed
    /// division, which gives a near-frozen clip. RefreshMagazineAnimatorSpeed then restores the
    /// value from reloadTimeTemp. The clip's events later call BulletsReset and ReloadComplete.
    /// </summary>
    void ReloadAllAtOnce()
    {
        StopAllCoroutines();

        if (myAnimator)
        {
            reloadTimeTemp = reloadTime;

            if (reloadTime <= 0)
            {
                reloadTime = 9999;
            }

            myAnimator.enabled = true;
            RefreshMagazineAnimatorSpeed();
            myAnimator.SetTrigger(AnimatorStrings.hash_t_ANIMATE);
        }
    }
    /// <summary>
    /// Runs the rest of the reload clip at 100x so its events fire almost at once. ReloadComplete
    /// sets the speed back to 1.
    /// </summary>
    public void ReloadImmediate()
    {
        if (reloading)
        {
            myAnimator.speed = 100;
        }
    }
    /// <summary>
    /// Runs from the reload clip's ReloadComplete event. It refreshes ammo, plays the custom or
    /// default completion sound, and flashes the feedback material. After one frame it clears
    /// reloading and stops the animator, and after 0.05 s of real time it puts back the original
    /// materials.
    /// </summary>
    public IEnumerator ReloadComplete()
    {
        UpdateAmmo();

        if (!testing)
        {
            if(reloadFeedbackAudio != null)
            {
                SoundController.instance.playAudio(reloadFeedbackAudio, false);
            }
            else
            {
                SoundController.instance.PlayReloadCompleteFeedback();
            }
        }

        if (reloadFeedbackMaterial)
        {
            for (i = 0; i < magazineModelsCount; i++)
            {
                magazineModelMeshRenderers[i].sharedMaterial = reloadFeedbackMaterial;
            }
        }

        if (magazineModelRotatable)
        {
            // Restart the shot count so the barrel's rotation cadence begins fresh with the new
            // load.
            rotateIntervalTemp = 0;
        }

        yield return new WaitForEndOfFrame();
        SetReloading(false);

        if (myAnimator)
        {
            myAnimator.speed = 1f;
            myAnimator.enabled = false;
        }

        yield return new WaitForSecondsRealtime(.05f);

        if (reloadFeedbackMaterial)
        {
            for (i = 0; i < magazineModelsCount; i++)
            {
                magazineModelMeshRenderers[i].sharedMaterial = magazineModelMaterials[i];
            }
        }
    }
    /// <summary>
    /// Speed = fast-forward multiplier / reloadTime. With a multiplier of 1 and reloadTime 2, speed
    /// 0.5 makes a 1 s clip last 2 s. It also copies reloadTimeTemp back into reloadTime, which
    /// relies on ReloadAllAtOnce having stored it.
    /// </summary>
    public void RefreshMagazineAnimatorSpeed()
    {
        if (myAnimator && !testing)
        {
            myAnimator.speed = MasterController.instance.TimeController.GetEditorFastForwardMultiplier() / reloadTime;
        }

        reloadTime = reloadTimeTemp;
    }
    public bool Shoot()
    {
        return Shoot(activeBulletIndex);
    }
    /// <summary>
    /// Returns false without changes when nothing is loaded or a reload is running. Otherwise the
    /// bullet gets the empty-shell mesh, and it is ejected now, deferred to the animation event, or
    /// simply hidden. The pile system then pumps a new shell, and the other modes advance the index
    /// with wrap-around, e.g. clipSize 6 at index 5 goes to 0.
    /// </summary>
    public bool Shoot(int newBulletIndex)
    {
        if (ammoLoaded < 1 || reloading)
        {
            return false;
        }

        if(meshShellEmpty != null)
        {
            bulletsMeshFilter[newBulletIndex].mesh = meshShellEmpty;
        }

        intTemp = bulletsAnimator.Count;

        if(intTemp > 0)
        {
            // Stops the bullet's own animator so it does not override the ejection pose or
            // physics.
            bulletsAnimator[newBulletIndex].enabled = false;
        }

        if (ejectTransform != null)
        {
            preventShellEjection = false;

            if (!ejectOnAnimation)
            {
                EjectShell(newBulletIndex);
            }
            else
            {
                activeBulletIndexTemp = newBulletIndex;
            }
        }
        else
        {
            bulletsMeshRenderer[newBulletIndex].enabled = false;
        }

        RotateModel();

        if (reloadMode == ReloadMode.PileSystem)
        {
            PumpAnimation(newBulletIndex);
        }
        else
        {
            activeBulletIndex += 1;

            if (activeBulletIndex == clipSize)
            {
                activeBulletIndex = 0;
            }
        }

        if (PoolerBullet)
        {
            // With a pool, only the next bullet to fire is shown.
            bulletsObj[activeBulletIndex].SetActive(true);
        }

        ammoLoaded -= 1;
        MasterController.instance.GameController.SetCurrentAmmo(ammoLoaded);
        MasterController.instance.GameController.IncrementShots();
        UpdateAmmo();
        return true;
    }
    /// <summary>
    /// Only the pile system sets the index to -1, so other modes always report ready.
    /// </summary>
    public bool GetWeaponIsReady()
    {
        if (activeBulletIndex == -1)
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// Called by the EjectShell animation event. It ejects the shell fired earlier and chambers the
    /// next one, unless ReloadPile has already chambered this pump.
    /// </summary>
    public void EjectShell()
    {
        if (ejectOnAnimation && !preventShellEjection)
        {
            EjectShell(activeBulletIndexTemp);
            PumpAnimationBack();
        }
    }
    /// <summary>
    /// The shell is moved onto ejectTransform with a zero local pose, so it always leaves from the
    /// ejection point, then is handed to physics.
    /// </summary>
    public void EjectShell(int newBulletIndex)
    {
        bulletsTransform[newBulletIndex].parent = ejectTransform;
        bulletsTransform[newBulletIndex].localPosition = Vector3.zero;
        bulletsTransform[newBulletIndex].localRotation = Quaternion.identity;

        bulletsRigibody[newBulletIndex].isKinematic = false;
        AddPhycicsAnimation(newBulletIndex);
    }
    /// <summary>
    /// The fired bullet returns to the spare pile so a later reload can reuse it. With immediate
    /// ejection and shells left, the last shell is chambered and the rest shift back, with n
    /// remaining getting positions n-1 down to 0. With ejectOnAnimation, only the pump starts, and
    /// PumpAnimationBack chambers from the clip event.
    /// </summary>
    void PumpAnimation(int newBulletIndex)
    {
        bulletsIndexPile.Add(newBulletIndex);
        bulletsIndexPileMagazineCount = bulletsIndexPileMagazine.Count;
        activeBulletIndex = -1;

        if (!ejectOnAnimation && bulletsIndexPileMagazineCount > 0)
        {
            ChamberShotgunBullet(bulletsIndexPileMagazine[bulletsIndexPileMagazineCount - 1]);
            myAnimator.enabled = true;
            myAnimator.speed = 1;
            myAnimator.SetTrigger(AnimatorStrings.hash_b_Pump);
            bulletsIndexPileMagazine.RemoveAt(bulletsIndexPileMagazineCount - 1);
            bulletsIndexPileMagazineCount -= 1;

            for (i = 0; i < bulletsIndexPileMagazineCount; i++)
            {
                j = bulletsIndexPileMagazineCount - 1 - i;
                ShotgunBulletMoveBackward(i, j);
            }
        }
        else
        {
            myAnimator.enabled = true;
            myAnimator.speed = 1;
            myAnimator.SetTrigger(AnimatorStrings.hash_b_Pump);
        }
    }
    /// <summary>
    /// Same chambering and shift as in PumpAnimation. It relies on bulletsIndexPileMagazineCount
    /// having been refreshed there.
    /// </summary>
    public void PumpAnimationBack()
    {
        if (bulletsIndexPileMagazineCount > 0)
        {
            ChamberShotgunBullet(bulletsIndexPileMagazine[bulletsIndexPileMagazineCount - 1]);
            bulletsIndexPileMagazine.RemoveAt(bulletsIndexPileMagazineCount - 1);
            bulletsIndexPileMagazineCount -= 1;

            for (i = 0; i < bulletsIndexPileMagazineCount; i++)
            {
                j = bulletsIndexPileMagazineCount - 1 - i;
                ShotgunBulletMoveBackward(i, j);
            }
        }
    }
    /// <summary>
    /// Turns on the shell's gravity force, yaws it by bulletEjectAngle, and applies an impulse
    /// along the jittered direction scaled by 0.9 to 1.1. The integer Random.Range(1, 10) gives
    /// each torque axis a factor from 1 to 9. Physics is stopped 2 s later.
    /// </summary>
    void AddPhycicsAnimation(int newBulletIndex)
    {
        bulletsConstantForce[newBulletIndex].enabled = true;

        bulletsTransform[newBulletIndex].localRotation = Quaternion.AngleAxis(bulletEjectAngle, Vector3.up);

        vector3CustomDirectionTemp = vector3CustomDirection;

        if (directionVariation != 0f)
        {
            vector3CustomDirectionTemp = new Vector3(vector3CustomDirectionTemp.x + Random.Range(-directionVariation, directionVariation), vector3CustomDirectionTemp.y + Random.Range(-directionVariation, directionVariation), vector3CustomDirectionTemp.z + Random.Range(-directionVariation, directionVariation));
        }

        bulletsRigibody[newBulletIndex].AddForce(vector3CustomDirectionTemp * bulletEjectionForce* Random.Range(.9f, 1.1f), ForceMode.Impulse);

        bulletsRigibody[newBulletIndex].AddRelativeTorque(bulletEjectionTorque * Random.Range(1, 10), bulletEjectionTorque * Random.Range(1, 10), bulletEjectionTorque * Random.Range(1, 10), ForceMode.Impulse);

        StartCoroutine(StopPhysicsAnimation(2f, newBulletIndex));
    }
    /// <summary>
    /// The delay uses scaled time. A shell that was reset in the meantime is already kinematic and
    /// is left visible. Otherwise it is frozen and hidden, and in the pile system its animator is
    /// sent back to no position. It is always reparented to BulletsFather when ejection is used.
    /// </summary>
    IEnumerator StopPhysicsAnimation(float newDelay, int newBulletIndex)
    {
        yield return new WaitForSeconds(newDelay);

        if (!bulletsRigibody[newBulletIndex].isKinematic)
        {
            bulletsRigibody[newBulletIndex].isKinematic = true;
            bulletsConstantForce[newBulletIndex].enabled = false;
            bulletsMeshRenderer[newBulletIndex].enabled = false;

            if (reloadMode == ReloadMode.PileSystem)
            {
                bulletsAnimator[newBulletIndex].SetTrigger(AnimatorStrings.hash_t_RESET);
                bulletsAnimator[newBulletIndex].SetInteger(AnimatorStrings.hash_b_shellPositionF, -1);
                bulletsAnimator[newBulletIndex].SetInteger(AnimatorStrings.hash_b_shellPositionB, -1);
            }
        }

        if (ejectTransform)
        {
            bulletsTransform[newBulletIndex].parent = BulletsFather.transform;
        }
    }
    /// <summary>
    /// The world-space text shows the loaded count. Only special weapons outside testing push the
    /// reserve to the UI.
    /// </summary>
    void UpdateLoadedAmmoText()
    {
        if (loadedAmmoText)
        {
            loadedAmmoText.text = ammoLoaded.ToString();
        }

        if (!testing && isSpecial)
        {
            MasterController.instance.UIController.SetMaxWeaponAmmoText(ammoExtra.ToString());
        }
    }
    /// <summary>
    /// Runs from the reload clip's BulletsReset event. It puts barrels back to their start, hides
    /// all bullets, refills from CalculateAmmoLoaded, and shows them by spend order. For
    /// LastToFirst with clipSize 6 and 4 loaded, bullets 5, 4, 3, 2 are shown and the index ends at
    /// 2, which Shoot then walks upward.
    /// </summary>
    public void BulletsReset()
    {
        //barrel rotation
        if (magazineModelRotatable)
        {
            for (j = 0; j < magazineModelRotateCount; j++)
            {
                magazineModelRotate[j].ModelToRotate.transform.localRotation = magazineModelRotate[j].modelToRotateInitialRotation;
                magazineModelRotate[j].actualAngle = 0;
                magazineModelRotate[j].targetAngle = 0;
            }
        }

        for (j = 0; j < clipSize; j++)
        {
            BulletsDisableProcedure(j);
        }

        ammoLoadedTemp = CalculateAmmoLoaded();

        switch (spendOrder)
        {
            case SpendOrder.FirstToLast:
                for (j = 0; j < ammoLoadedTemp; j++)
                {
                    BulletsResetProcedure(j);
                    activeBulletIndex = 0;
                }
                break;
            case SpendOrder.LastToFirst:
                for (j = clipSize - 1; j >= clipSize - ammoLoadedTemp; j--)
                {
                    BulletsResetProcedure(j);
                    activeBulletIndex = j;
                }
                break;
            default:
                break;
        }

        if (magazineModelRotatable)
        {
            // A rotating barrel always fires from index 0 after a full reload.
            activeBulletIndex = 0;
        }

        HideOtherPooledBullets();
    }
    public int GetActiveBulletIndex()
    {
        return activeBulletIndex;
    }
    /// <summary>
    /// Tops up a finite reserve. For clipSize 6, 2 loaded and 10 extra, 4 are needed, giving 6
    /// loaded and 6 extra. With only 3 extra it gives 5 loaded and 0 extra. Unlimited or
    /// non-special weapons just fill to clipSize. It also zeroes activeBulletIndex, which the
    /// callers overwrite.
    /// </summary>
    int CalculateAmmoLoaded()
    {
        activeBulletIndex = 0;

        if (!infinityAmmoTotal && isSpecial)
        {
            intTemp = clipSize - ammoLoaded;

            if(intTemp <= ammoExtra)
            {
                ammoLoaded = clipSize;
                ammoExtra -= intTemp;
            }
            else
            {
                ammoLoaded += ammoExtra;
                ammoExtra = 0;
            }
        }
        else
        {
            ammoLoaded = clipSize;
        }

        return ammoLoaded;
    }
    public void UpdateAmmo()
    {
        // An empty special weapon blocks its own reload. If it is the weapon in use, shot reload
        // is blocked too and ChangeWeaponButton is called.
        if (!testing && isSpecial)
        {
            if (ammoTotal <= 0)
            {
                MasterController.instance.GameController.SetSpecialWeaponBlockReload(true);

                if (MasterController.instance.ShotController.GetUsingSpecialWeapon())
                {
                    MasterController.instance.ShotController.SetBlockReload(true);
                    MasterController.instance.ShotController.ChangeWeaponButton(.2f);
                }
            }
        }

        UpdateLoadedAmmoText();
    }
    /// <summary>
    /// Puts a bullet back in the magazine. Its animator is reset, with both pile positions at -1
    /// meaning outside the tube. When ejection is used it becomes kinematic and returns to its
    /// stored pose under BulletsFather. It regains the full mesh and becomes visible.
    /// </summary>
    void BulletsResetProcedure(int newBulletIndex)
    {
        intTemp = bulletsAnimator.Count;

        if (intTemp > 0 && bulletsAnimator[newBulletIndex] != null)
        {
            bulletsAnimator[newBulletIndex].enabled = true;
            bulletsAnimator[newBulletIndex].SetTrigger(AnimatorStrings.hash_t_RESET);

            if (reloadMode == ReloadMode.PileSystem)
            {
                bulletsAnimator[newBulletIndex].SetInteger(AnimatorStrings.hash_b_shellPositionF, -1);
                bulletsAnimator[newBulletIndex].SetInteger(AnimatorStrings.hash_b_shellPositionB, -1);
            }
        }

        if (ejectTransform)
        {
            bulletsRigibody[newBulletIndex].isKinematic = true;
            bulletsTransform[newBulletIndex].parent = BulletsFather.transform;
            bulletsTransform[newBulletIndex].localPosition = bulletsPositionInitial[newBulletIndex];
            bulletsTransform[newBulletIndex].localRotation = bulletsRotationInitial[newBulletIndex];
        }

        if(meshShellFull != null)
        {
            bulletsMeshFilter[newBulletIndex].mesh = meshShellFull;
        }

        bulletsMeshRenderer[newBulletIndex].enabled = true;
    }
    /// <summary>
    /// Hides a bullet and stops its animator without moving it.
    /// </summary>
    void BulletsDisableProcedure(int newBulletIndex)
    {
        intTemp = bulletsAnimator.Count;

        if (intTemp > 0 && bulletsAnimator[newBulletIndex] != null)
        {
            bulletsAnimator[newBulletIndex].enabled = false;
        }

        bulletsMeshRenderer[newBulletIndex].enabled = false;
    }
    /// <summary>
    /// Inserts one shell per call, only while the tube is below clipSizeTemp, taking the first
    /// spare from the pile. If the chamber is empty, the shell goes to position 0, waits
    /// bulletAnimationDuration in real time, and is chambered with a pump. Otherwise every tube
    /// shell is pushed forward to positions n-1 down to 0. Reloading is cleared either way.
    /// </summary>
    IEnumerator ReloadPile()
    {
        SoundController.instance.playBulletInsertion();

        bulletsIndexPileMagazineCount = bulletsIndexPileMagazine.Count;

        if (bulletsIndexPileMagazineCount < clipSizeTemp)
        {
            bulletsIndexPileMagazine.Add(bulletsIndexPile[0]);
            bulletsIndexPile.RemoveAt(0);
            bulletsIndexPileMagazineCount = bulletsIndexPileMagazine.Count;

            BulletsResetProcedure(bulletsIndexPileMagazine[bulletsIndexPileMagazineCount - 1]);

            yield return new WaitForEndOfFrame();

            if(activeBulletIndex == -1)
            {
                preventShellEjection = true;
                ShotgunBulletMoveForward(bulletsIndexPileMagazineCount - 1, 0);
                yield return CoroutineUtil.WaitForRealSeconds(bulletAnimationDuration);
                ChamberShotgunBullet(bulletsIndexPileMagazine[bulletsIndexPileMagazineCount - 1]);
                myAnimator.enabled = true;
                myAnimator.speed = 1;
                myAnimator.SetTrigger(AnimatorStrings.hash_b_Pump);
                bulletsIndexPileMagazine.RemoveAt(bulletsIndexPileMagazineCount - 1);
                bulletsIndexPileMagazineCount -= 1;
            }
            else
            {
                for (i = 0; i < bulletsIndexPileMagazineCount; i++)
                {
                    j = bulletsIndexPileMagazineCount - 1 - i;
                    ShotgunBulletMoveForward(i, j);
                }
            }

            
            ammoLoaded += 1;

            if (!infinityAmmoTotal)
            {
                ammoExtra -= 1;
            }

            UpdateAmmo();
        }

        SetReloading(false);
        yield return new WaitForEndOfFrame();
    }
    /// <summary>
    /// Mirrors the state into the game and shot controllers unless testing. Clearing it hides
    /// fast-loader progress and, outside the pile system, cancels the reload progress bar. Setting
    /// it takes a snapshot for CancelReload.
    /// </summary>
    void SetReloading(bool newState)
    {
        reloading = newState;

        if (!testing)
        {
            MasterController.instance.GameController.SetIsReloading(newState);
            MasterController.instance.GameController.SetBlockShooting(newState);
            MasterController.instance.ShotController.SetAnimationMagazineInProgress(newState);
        }

        if (!newState)
        {
            if (!testing)
            {
                MasterController.instance.UIController.SetFastLoaderProgress(false);

                if (reloadMode != ReloadMode.PileSystem && MasterController.instance.ReloadProgressController)
                {
                    MasterController.instance.ReloadProgressController.CancelReload();
                }
            }
        }
        else
        {
            ReloadSnapshot();
        }
    }
    /// <summary>
    /// newBulletIndex is a position in bulletsIndexPileMagazine, not a bullet index. The backward
    /// parameter is set to -1 so only one direction drives the shell.
    /// </summary>
    public void ShotgunBulletMoveForward(int newBulletIndex, int positionIndex)
    {
        bulletsAnimator[bulletsIndexPileMagazine[newBulletIndex]].SetInteger(AnimatorStrings.hash_b_shellPositionF, positionIndex);
        bulletsAnimator[bulletsIndexPileMagazine[newBulletIndex]].SetInteger(AnimatorStrings.hash_b_shellPositionB, -1);
    }
    /// <summary>
    /// Mirror of ShotgunBulletMoveForward, with the forward parameter cleared.
    /// </summary>
    public void ShotgunBulletMoveBackward(int newBulletIndex, int positionIndex)
    {
        bulletsAnimator[bulletsIndexPileMagazine[newBulletIndex]].SetInteger(AnimatorStrings.hash_b_shellPositionB, positionIndex);
        bulletsAnimator[bulletsIndexPileMagazine[newBulletIndex]].SetInteger(AnimatorStrings.hash_b_shellPositionF, -1);
    }
    /// <summary>
    /// positionIndex is a bullet index into bulletsAnimator. The chambered bullet becomes the one
    /// Shoot fires next.
    /// </summary>
    public void ChamberShotgunBullet(int positionIndex)
    {
        bulletsAnimator[positionIndex].SetTrigger(AnimatorStrings.hash_b_Chambered);
        bulletIndexPileChambered = positionIndex;
        activeBulletIndex = bulletIndexPileChambered;
    }
    /// <summary>
    /// Records the magazine's local pose before physics moves it, so ResetClipTransform can return
    /// it. Then it throws the magazine upward with a 0.9 to 1.1 scaled impulse, integer torque
    /// factors from 1 to 9, and its gravity force enabled.
    /// </summary>
    public void EjectClip()
    {
        if (ejectMagazineTransform)
        {
            originalMagazinePosition = ejectMagazineTransform.localPosition;
            originalMagazineRotation = ejectMagazineTransform.localRotation;
        }

        if (magazineRigibody != null)
        {
            magazineRigibody.isKinematic = false;
            magazineRigibody.AddForce(Vector3.up * magazineEjectionForce * Random.Range(.9f, 1.1f), ForceMode.Impulse);
            magazineRigibody.AddRelativeTorque(magazineEjectionTorque * Random.Range(1, 10), magazineEjectionTorque * Random.Range(1, 10), magazineEjectionTorque * Random.Range(1, 10), ForceMode.Impulse);
            magazineConstantForce.enabled = true;
        }
    }
    /// <summary>
    /// Freezes the magazine and restores the pose saved by the last EjectClip.
    /// </summary>
    public void ResetClipTransform()
    {
        if (magazineRigibody != null)
        {
            magazineRigibody.isKinematic = true;
            magazineConstantForce.enabled = false;
        }

        if (ejectMagazineTransform)
        {
            ejectMagazineTransform.localPosition = originalMagazinePosition;
            ejectMagazineTransform.localRotation = originalMagazineRotation;
        }
    }
    /// <summary>
    /// Shows newAmmo bullets laid out as in BulletsReset and sets ammoLoaded to newAmmo directly,
    /// leaving ammoExtra unchanged.
    /// </summary>
    public void OverrideActiveBullets(int newAmmo)
    {
        for (i = 0; i < clipSize; i++)
        {
            BulletsDisableProcedure(i);
        }

        switch (spendOrder)
        {
            case SpendOrder.FirstToLast:
                for (i = 0; i < newAmmo; i++)
                {
                    BulletsResetProcedure(i);
                    activeBulletIndex = 0;
                }
                break;
            case SpendOrder.LastToFirst:
                for (i = clipSize - 1; i >= clipSize - newAmmo; i--)
                {
                    BulletsResetProcedure(i);
                    activeBulletIndex = i;
                }
                break;
            default:
                break;
        }

        ammoLoaded = newAmmo;
    }
    /// <summary>
    /// Restores the layer number recorded from the first bullet in Awake.
    /// </summary>
    public void ChangeBulletsLayer()
    {
        ChangeBulletsLayer(bulletsLayerMask);
    }
    public void ChangeBulletsLayer(LayerMask newLayerMask)
    {
        {
            // A local counter, so this loop leaves the shared field i untouched.
            int i;

            int count = bulletsObj.Count;

            for (i = 0; i < count; i++)
            {
                // The LayerMask converts to its int value, which is used here as a layer number.
                bulletsObj[i].layer = newLayerMask;
            }
        }
    }
}
