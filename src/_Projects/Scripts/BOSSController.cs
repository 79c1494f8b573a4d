/*
 * Runs a helicopter boss fight in Unity. At start-up it pools rocket and mine objects, and it
 * exposes show, hide and fire methods for the two rocket launchers, the minigun and the mine
 * doors. Incoming shots become per-part and total damage; crossing the life thresholds moves the
 * fight through three stages and then into a death sequence. Counters of live rockets and mines,
 * plus the minigun shooting flag, feed two things: a camera target placed at the average position
 * of active attacks, and a conditional pause that holds or retriggers the Animator until every
 * attack has ended. Because the component also runs in the editor, Awake, Start and Update branch
 * on Application.isPlaying, and the editor branches only move the "Target Animation" transform and
 * set the camera field of view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// Awake, Start and Update also run outside play mode, so pools, the Animator reference and
/// material copies are built only in play mode, and edit-mode code must not touch them.
/// </summary>
[ExecuteInEditMode]
public class BOSSController : MonoBehaviour
{  
    /*############################################################################*/
    /*							VARIABLE DECLARATION							  */

    #region Variable Declaration

    /*-------------------------------------*/
    /*			INITIAL REFERENCES		   */

    [Header("- Boss References:")]
    [SerializeField] private GameObject rocketPrefab;
    /// <summary>
    /// Instantiated minesToPool times in Populate; each instance must carry a BOSSMineController
    /// that exposes GetPhysicsAndRenderTransform.
    /// </summary>
    [SerializeField] private GameObject minePrefab;

    //BOSS ANIMATOR OBJECTS
    [SerializeField] private GameObject BOSS_HelicopterObject;
    /// <summary>
    /// Tracked by the camera when cameraFollowNewTarget is set and the attack-following case does
    /// not apply; in the editor its transform is the preview position for the target.
    /// </summary>
    [SerializeField] private GameObject NewCameraTargetObject;

    //ROCKET LAUNCHER OBJECTS
    [SerializeField] private GameObject leftRocketLauncherObject;
    [SerializeField] private GameObject leftRocketLauncherCollider;
    [SerializeField] private GameObject leftRocketLauncherWaterCollider;
    [SerializeField] private GameObject rightRocketLauncherObject;
    [SerializeField] private GameObject rightRocketLauncherCollider;
    [SerializeField] private GameObject rightRocketLauncherWaterCollider;
    [SerializeField] private GameObject rocketLaunchersObject;

    //MINIGUN OBJECTS
    [SerializeField] private GameObject minigunObject;
    /// <summary>
    /// Its transform is passed to the crosshair as the aim anchor. When the minigun is destroyed it
    /// is disabled and the water collider below is enabled.
    /// </summary>
    [SerializeField] private GameObject minigunColliderObject;
    [SerializeField] private GameObject minigunWaterColliderObject;

    //FOLLOW SHOTS OBJETS
    [SerializeField] private GameObject centerOfAllAttacksObject;

    //DESTROYED PARTS OBJECTS
    [SerializeField] GameObject destroyedMinigunFX;
    [SerializeField] GameObject destroyedLeftRocketFX;
    [SerializeField] GameObject destroyedRightRocketFX;
    /// <summary>
    /// Each entry is deactivated when the minigun is destroyed.
    /// </summary>
    [SerializeField] GameObject[] minigunPartsToHideWhenDestroyed;

    //INITIAL REFERENCES TRANSFORMS
    [SerializeField] private Transform bossHelicopterTransform;
    [SerializeField] private Transform newCameraTargetTransform;
    [SerializeField] private Transform rocketLaunchersFatherTransform;
    /// <summary>
    /// Spawn origin handed to a pooled rocket on a left-side launch; it is also what
    /// GetLeftRocketLauncherObject returns.
    /// </summary>
    [SerializeField] private Transform leftRocketSpawnerTransform;
    /// <summary>
    /// The broken left launcher stays inactive until destruction; then it is detached, pushed
    /// outward and deactivated five seconds later.
    /// </summary>
    [SerializeField] private Transform RocketLauncher_LeftBrokenTransform;
    [SerializeField] private Transform rightRocketSpawnerTransform;
    [SerializeField] private Transform RocketLauncher_RightBrokenTransform;
    /// <summary>
    /// Yaw part of the minigun: MinigunTurnRoutine rotates it only around its local Y axis, while
    /// minigunModelTransform is rotated only around local X.
    /// </summary>
    [SerializeField] private Transform minigunTurretTransform;
    /// <summary>
    /// Parent of every pooled mine; also returned by GetMinesTransform.
    /// </summary>
    [SerializeField] private Transform minesTransform;

    //INITIAL REFERENCES MISC
    [SerializeField] private Transform minigunModelTransform;
    [SerializeField] private Collider minigunCollider;
    [SerializeField] private Rigidbody RocketLauncher_LeftBrokenRigidbody;
    [SerializeField] private Rigidbody RocketLauncher_RightBrokenRigidbody;
    /// <summary>
    /// Switched to non-kinematic with gravity on destruction, so the detached turret falls and
    /// spins.
    /// </summary>
    [SerializeField] private Rigidbody minigunTurretRigidbody;

    //FX SPAWNERS
    [SerializeField] private MeshRenderer minigunModelMeshRenderer;
    [SerializeField] private ParticleSystem minigunFireFXFlame;
    [SerializeField] private ParticleSystem minigunFireFXProjectile;
    [SerializeField] private ParticleSystem minigunFireFXBullets;
    [SerializeField] private ParticleSystem leftRocketSmoke;
    [SerializeField] private ParticleSystem rightRocketSmoke;
    /// <summary>
    /// Found by type in Awake and searched for again before each use if it is still null.
    /// </summary>
    CrosshairUI minigunCrosshair;

    //BODY PARTS SHAKE SCRIPTS
    [SerializeField] private ObjectShake bodyShakeScript;
    [SerializeField] private ObjectShake minigunShakeScript;
    [SerializeField] private ObjectShake leftRocketLauncherShakeScript;
    [SerializeField] private ObjectShake rightRocketLauncherShakeScript;

    //MATERIAL CHANGING
    [SerializeField] private MeshRenderer[] bossNeutralBodyMeshRenderers;
    [SerializeField] private MeshRenderer[] leftRocketLauncherMeshRenderers;
    [SerializeField] private MeshRenderer[] rightRocketLauncherMeshRenderers;
    [SerializeField] private MeshRenderer[] minigunMeshRenderers;
    /// <summary>
    /// Assigned as sharedMaterial to every renderer of the hit part during a blink.
    /// </summary>
    [SerializeField] private Material damageBlinkMaterial;

    //MISC
    [SerializeField] private BOSSOceanSplash oceanSplashScript;
    /// <summary>
    /// Starts at 1 and is only raised, to 2 or 3, inside TakeShot.
    /// </summary>
    private int bossStage = 1;
    private float damageMultiplier = 1;

    /*-------------------------------------*/
    /*			INITIAL PROPERTIES		   */

    [Space(10)]
    [Header("- Boss Properties:")]
    [SerializeField] private float totalLife = 3500f;
    /// <summary>
    /// Damage scale per part type, used for both life loss and score. Example: a 40-damage hit on
    /// the body with 0.5 removes 20 life and adds 20 score.
    /// </summary>
    [SerializeField] private float damageMultiplierBody = 0.5f;
    [SerializeField] private float damageMultiplierRockets = 1f;
    [SerializeField] private float damageMultiplierMinigun = 1f;
    [SerializeField] private float damageMultiplierMinesHolder = 1f;
    /// <summary>
    /// Thresholds are fractions of totalLife. With 3500, 0.7 and 0.3, stage 2 begins at 2450 or
    /// less and stage 3 at 1050 or less; TakeShot assumes the stage 3 fraction is the smaller one.
    /// </summary>
    [SerializeField][Range(0f, 1f)] private float PercentageLifeToStage2 = 0.7f;
    [SerializeField][Range(0f, 1f)] private float PercentageLifeToStage3 = 0.3f;
    /// <summary>
    /// Each part's life is reduced by the scaled damage of hits on that part, and the same amount
    /// also comes off total life. At zero or below the part is destroyed and its life is clamped to
    /// 0.
    /// </summary>
    [SerializeField] private float leftRocketLauncherLife = 500f;
    [SerializeField] private float rightRocketLauncherLife = 500f;
    [SerializeField] private float minigunLife = 1000f;
    /// <summary>
    /// Copied into shotsLeftToStopAiming when a burst starts. Each minigun hit that does not
    /// destroy it lowers the count, and at zero the burst and turret tracking stop.
    /// </summary>
    [SerializeField] [Range(1, 10)] private int shotsToStopMinigunAiming = 3;
    /// <summary>
    /// Sizes the pools. Launches reuse the slots round-robin, so at most this many rockets exist,
    /// and a new launch clears whatever occupied its slot.
    /// </summary>
    [SerializeField] [Range(10, 50)] private int rocketsToPool = 50;
    [SerializeField] [Range(10, 50)] private int minesToPool = 50;

    [Space(10)]
    [Header("- Boss Scores:")]
    [SerializeField] private int destroyedRocketPoints = 1000;
    [SerializeField] private int destroyedMinigunPoints = 2000;

    /*-------------------------------------*/
    /*			CAMERA PROPERTIES		   */

    private float defaultFOV = 45;
    private float defaultCameraTurnSpeed = 4;

    [Space(10)]
    [Header("- Boss Timeline Controls:")]
    [SerializeField] private bool cameraFollowAttacks;
    [SerializeField] private bool cameraFollowNewTarget;
    [SerializeField] private bool cameraFollowsBOSS;

    /// <summary>
    /// Field of view while any follow flag is set; it is also written straight to the camera in
    /// edit mode.
    /// </summary>
    [SerializeField][Range(1f, 120f)] private float newFOV = 45;
    [SerializeField][Range(0.5f, 10f)] private float timeToTurnCameraToTarget = 4;


    /*-------------------------------------*/
    /*				   		 			   */

    private Vector3 v3Temp;
    /// <summary>
    /// Edit-mode preview anchor, captured in editor Start or from the context menu, and restored
    /// when no follow flag is set.
    /// </summary>
    private Vector3 targetAnimationInitialPosition;
    /// <summary>
    /// Scale given to every pooled explosion that ExplosionFX places.
    /// </summary>
    private Vector3 explosionScale = new Vector3(.0254f, .0254f, .0254f);
    /// <summary>
    /// Running sum and then average of active attack positions, built in
    /// UpdateCenterPointOfAllAttacks.
    /// </summary>
    private Vector3 centerPointOfAllAttacks;
    /// <summary>
    /// Current total life; every damaging hit lowers it, and it is clamped to 0 at death.
    /// </summary>
    private float actualLife;
    private float minigunTurnSpeed;
    /// <summary>
    /// Degrees the turret and barrel may rotate in one tick of MinigunTurnRoutine.
    /// </summary>
    private float minigunTurnStep;
    private float stepIncremented;
    private float stepIncrementer;

    /*-------------------------------------*/
    /*				   		 			   */

    private Transform transformTemp;
    private Transform targetTransform;
    /// <summary>
    /// Helper transform created in Awake. It is reparented under the turret's and barrel's parents
    /// to compute the local rotation that would face the target.
    /// </summary>
    private Transform finalRotationToTarget;
    private Transform targetAnimationTransform;
    /// <summary>
    /// Cached transform of centerOfAllAttacksObject, moved to the attack average or to the boss
    /// body.
    /// </summary>
    private Transform centerOfAllAttacksTransform;
    private Transform pooledExplosionTransform;
    private Transform internalCloneTransform;
    /// <summary>
    /// Index-aligned with rocketPoolControllers, so slot i's position is read from here.
    /// </summary>
    private Transform[] rocketsTransforms;
    /// <summary>
    /// Holds each mine's GetPhysicsAndRenderTransform result rather than its root; these positions
    /// are what the attack average uses.
    /// </summary>
    private Transform[] minesTransforms;

    private GameObject obj;
    private GameObject pooledExplosion;
    private GameObject internalClone;

    /// <summary>
    /// Lists of the instantiated pool objects, filled in Populate.
    /// </summary>
    private List<GameObject> rocketPool;
    private List<GameObject> minePool;

    /// <summary>
    /// Copies of the original shared materials, one per renderer, taken in Awake before any blink
    /// can replace them.
    /// </summary>
    private Material[] bossNeutralBodyMaterials;
    private Material[] leftRocketLauncherMaterials;
    private Material[] rightRocketLauncherMaterials;
    private Material[] minigunMaterials;

    private Animator myAnimator;

    private RaycastHit hitTemp;

    /// <summary>
    /// Coroutine handles are kept so they can be stopped; a null handle is the "not running" test
    /// in the start and stop methods.
    /// </summary>
    private IEnumerator minigunShootRoutine;
    private IEnumerator minigunTurnRoutine;
    private IEnumerator damageVFXRoutine;
    private IEnumerator randomExplosionFXRoutine;

    /// <summary>
    /// Once true, TakeShot, LaunchRocket, DropMine and FireMinigun ignore their calls.
    /// </summary>
    private bool dead = false;
    private bool leftRocketLauncherDestroyed = false;
    private bool rightRocketLauncherDestroyed = false;
    private bool rocketsShown = false;
    private bool minigunDestroyed = false;
    private bool minigunTurnEnabled = false;
    private bool minigunShooting = false;
    private bool minigunShown = false;
    /// <summary>
    /// Set by ConditionalPause or ConditionalAnimate and consumed by CheckAllAttacksAreDone once
    /// all attacks have ended.
    /// </summary>
    private bool conditionalPauseActivated = false;
    private bool conditionalAnimateActivated = false;
    private bool minesShown = false;

    /// <summary>
    /// Shared loop index used by Awake, Populate, CancelEveryAttack and other methods instead of
    /// local counters.
    /// </summary>
    private int i = 0;
    private int activeAttacksNow;
    /// <summary>
    /// Both pool cursors start at 0 and advance before use, so the first rocket or mine takes slot
    /// 1 and slot 0 is used last in each cycle.
    /// </summary>
    private int rocketPoolerIncrementer = 0;
    private int minePoolerIncrementer = 0;
    private int shotsLeftToStopAiming;
    /// <summary>
    /// Raised on each launch or drop and lowered by the public Decrement methods; zero or below
    /// counts as no live attack of that kind.
    /// </summary>
    private int rocketsSpawnedQuantity = 0;
    private int minesSpawnedQuantity = 0;

    private BOSSRocketController rocketTemp;
    private BOSSRocketController[] rocketPoolControllers;
    private BOSSMineController[] minePoolControllers;
    /// <summary>
    /// Filled with the same controllers as minePoolControllers and exposed through
    /// GetMinePoolControllersActive; this class does not change it afterwards.
    /// </summary>
    private BOSSMineController[] minePoolControllersActive;

    /// <summary>
    /// Cached in Start; in edit mode and at death its field of view is set directly.
    /// </summary>
    private Camera mainCamera;

    private int mapperCounter;
    private bool input_A;
    private bool input_B;
    private bool input_X;
    private bool input_Y;
    private bool input_L;
    private bool input_R;
    private bool input_Select;
    private bool input_Start;

    #endregion
    /*############################################################################*/



    /*############################################################################*/
    /*                             GETS AND SETS				                 */

    #region Gets and Sets

    public BOSSRocketController[] GetRocketPoolControllers
    {
        get { return rocketPoolControllers; }
    }

    public BOSSMineController[] GetMinePoolControllersActive
    {
        get { return minePoolControllersActive; }
    }

    public Transform GetRightRocketLauncherObject
    {
        // Returns the right spawner transform that rockets launch from.
        get { return rightRocketSpawnerTransform; }
    }

    public Transform GetLeftRocketLauncherObject
    {
        get { return leftRocketSpawnerTransform; }
    }

    public bool GetLeftRocketLauncherDestroyed
    {
        get { return leftRocketLauncherDestroyed; }
    }

    public bool GetRightRocketLauncherDestroyed
    {
        get { return rightRocketLauncherDestroyed; }
    }
    public bool GetRocketsShown
    {
        get { return rocketsShown; }
    }
    public bool GetMinigunShownAndWhole
    {
        get
        {
            // True only while the minigun is out and not destroyed; after destruction the shown
            // flag stays set, so this getter is the one that reflects both.
            if (minigunShown && !minigunDestroyed)
            {
                return true;
            }
            return false;
        }
    }
    public bool GetMinesShown
    {
        get { return minesShown; }
    }

    public Transform GetMinigunObject
    {
        // Returns the barrel transform, the part that pitches.
        get { return minigunModelTransform; }
    }

    public Transform GetMinesTransform
    {
        get { return minesTransform; }
    }

    public Transform GetBossBody
    {
        get { return bossHelicopterTransform; }
    }

    public int GetBossStage
    {
        get { return bossStage; }
    }

    #endregion
    /*############################################################################*/



    /*############################################################################*/
    /*							GENERAL UNITY METHODS  							  */

    #region General Unity Methods
    // Use this for initialization
    void Awake()
    {
        // Searched for once here; the minigun methods repeat the search whenever this is still
        // null.
        minigunCrosshair = FindObjectOfType<CrosshairUI>();

        // Cleared so StopMinigunRoutine does nothing until a burst has actually started.
        minigunShootRoutine = null;
        actualLife = totalLife;
        centerOfAllAttacksTransform = centerOfAllAttacksObject.transform;

        // Pools, the Animator and material copies exist only in play mode, so every attack and
        // damage method depends on this branch having run.
        if (Application.isPlaying)
        {
            myAnimator = GetComponent<Animator>();

            // Creates a new scene object each play-mode Awake, used only as the aiming helper.
            finalRotationToTarget = new GameObject("BOSS_FinalRotationToTarget").transform;

            // Must run before any launch, drop or cancel, since those index straight into the pool
            // arrays.
            Populate();

            // Copies are taken from sharedMaterial so a blink can put back the exact original;
            // copy i always belongs to renderer i.
            bossNeutralBodyMaterials = new Material[bossNeutralBodyMeshRenderers.Length];
            for (i = 0; i < bossNeutralBodyMaterials.Length; i++)
            {
                bossNeutralBodyMaterials[i] = bossNeutralBodyMeshRenderers[i].sharedMaterial;
            }

            leftRocketLauncherMaterials = new Material[leftRocketLauncherMeshRenderers.Length];
            for (i = 0; i < leftRocketLauncherMaterials.Length; i++)
            {
                leftRocketLauncherMaterials[i] = leftRocketLauncherMeshRenderers[i].sharedMaterial;
            }

            rightRocketLauncherMaterials = new Material[rightRocketLauncherMeshRenderers.Length];
            for (i = 0; i < rightRocketLauncherMaterials.Length; i++)
            {
                rightRocketLauncherMaterials[i] = rightRocketLauncherMeshRenderers[i].sharedMaterial;
            }

            minigunMaterials = new Material[minigunMeshRenderers.Length];
            for (i = 0; i < minigunMaterials.Length; i++)
            {
                minigunMaterials[i] = minigunMeshRenderers[i].sharedMaterial;
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        mainCamera = Camera.main;
        // Looked up by name in both modes; a scene object named "Target Animation" with that name
        // must exist, or this line fails.
        targetAnimationTransform = GameObject.Find("Target Animation").GetComponent<Transform>();

        if (Application.isPlaying)
        {
            // The main camera is the target the minigun turret and barrel turn toward.
            targetTransform = Camera.main.transform;

            // In play mode, starts with the realtime follow tracking the boss body, zooms the
            // look-at animation and starts the ocean splash.
            SetTargetRealtimeToBoss();
            MasterController.instance.LookAtTargetPLAY.TurnOnAnimationZoom();

            oceanSplashScript.StartSplashParticleVFX();
        }
        else
        {
            // In the editor, remembers where the preview target starts so Update can return it
            // there.
            targetAnimationInitialPosition = targetAnimationTransform.position;
        }

        // Checked for null here, unlike the other MasterController uses in this class.
        if (MasterController.instance && MasterController.instance.GameOverController)
        {
            MasterController.instance.GameOverController.SetIsBossMission(true);
        }
    }

    void Update()
    {
        // Any follow flag means follow. The play branch re-runs StartCameraFollow each frame, so
        // changes in live attacks or flags take effect on the next frame.
        if (cameraFollowAttacks || cameraFollowNewTarget || cameraFollowsBOSS)
        {
            if (Application.isPlaying)
            {
                StartCameraFollow();
                MasterController.instance.LookAtTargetPLAY.SetDefaultFOV(newFOV);
                MasterController.instance.LookAtTargetPLAY.SetSmoothSeconds(timeToTurnCameraToTarget);
            }
            else
            {
                // In the editor preview, the new target wins over the boss; cameraFollowAttacks
                // alone leaves the preview target where it is and only sets the FOV.
                if (cameraFollowNewTarget)
                {
                    targetAnimationTransform.position = newCameraTargetTransform.position;
                }
                else if (cameraFollowsBOSS)
                {
                    targetAnimationTransform.position = bossHelicopterTransform.position;
                }

                mainCamera.fieldOfView = newFOV;
            }
        }
        else
        {
            // With no flag set, play mode reapplies the default FOV and turn speed every frame and
            // turns the look-at off.
            if (Application.isPlaying)
            {
                MasterController.instance.LookAtTargetPLAY.SetDefaultFOV(defaultFOV);
                MasterController.instance.LookAtTargetPLAY.SetSmoothSeconds(defaultCameraTurnSpeed);
                StopCameraFollow();
            }
            else
            {
                // The editor preview snaps back to the captured anchor position.
                targetAnimationTransform.position = targetAnimationInitialPosition;
                mainCamera.fieldOfView = newFOV;
            }
        }
    }
    #endregion
    /*############################################################################*/



    /*############################################################################*/
    /*							BOSS ATTACK METHODS  							  */

    #region Boss Attack Methods 

    /*----------------------------------------*/
    /*			POPULATE PREFABS METHODS	  */

    #region Boss Populate Prefabs

    private void Populate()
    {
        // Builds the rocket pool; each instance sits at the launchers' parent with zero local pose
        // until a launch resets it.
        rocketPool = new List<GameObject>();
        rocketPoolControllers = new BOSSRocketController[rocketsToPool];
        rocketsTransforms = new Transform[rocketsToPool];

        for (i = 0; i < rocketsToPool; i++)
        {
            obj = Instantiate(rocketPrefab);
            transformTemp = obj.transform;
            transformTemp.parent = rocketLaunchersFatherTransform;
            transformTemp.localPosition = Vector3.zero;
            transformTemp.localRotation = Quaternion.identity;

            rocketPool.Add(obj);
            // Each rocket prefab must have a BOSSRocketController, since launches and cancels call
            // it by slot index.
            rocketPoolControllers[i] = obj.GetComponent<BOSSRocketController>();
            rocketsTransforms[i] = transformTemp;
        }

        minePool = new List<GameObject>();
        minePoolControllers = new BOSSMineController[minesToPool];
        minePoolControllersActive = new BOSSMineController[minesToPool];
        minesTransforms = new Transform[minesToPool];

        // Builds the mine pool the same way under minesTransform.
        for (i = 0; i < minesToPool; i++)
        {
            obj = Instantiate(minePrefab);
            transformTemp = obj.transform;
            transformTemp.parent = minesTransform;
            transformTemp.localPosition = Vector3.zero; ;
            transformTemp.localRotation = Quaternion.identity;

            minePool.Add(obj);
            minePoolControllers[i] = obj.GetComponent<BOSSMineController>();
            // The same controller instance is stored in both mine arrays.
            minePoolControllersActive[i] = obj.GetComponent<BOSSMineController>();
            minesTransforms[i] = minePoolControllers[i].GetPhysicsAndRenderTransform();
        }
    }
    #endregion
    /*----------------------------------------*/



    /*----------------------------------------*/
    /*			BOSS ATACK ANIMATIONS		  */

    #region Boss Individual Attacks

    public void ShowRocketLaunchers()
    {
        // Guarded by the flag, so repeated calls do not retrigger the Animator bool or the sound.
        if (!rocketsShown)
        {
            rocketsShown = true;
            myAnimator.SetBool(AnimatorStrings.hash_t_RocketLauncherShown, true);

           SoundController.instance.PlayBossRocketShowing();
        }
    }

    public void HideRocketLaunchers()
    {
        if (rocketsShown)
        {
            rocketsShown = false;
            myAnimator.SetBool(AnimatorStrings.hash_t_RocketLauncherShown, false);

           SoundController.instance.PlayBossRocketHiding();
        }
    }

    public void ShowMinigun()
    {
        // Does nothing once the minigun is destroyed.
        if (!minigunDestroyed && !minigunShown)
        {
            minigunShown = true;
            myAnimator.SetBool(AnimatorStrings.hash_t_MinigunShown, true);

            SoundController.instance.PlayBossMinigunShowing();
            SoundController.instance.PlayBossMinigunRotating();
        }
    }

    public void HideMinigun()
    {
        // Hiding also cancels any burst and turret tracking, and snaps the turret back to its rest
        // rotation before the hide animation plays.
        if (!minigunDestroyed && minigunShown)
        {
            minigunShown = false;
            StopMinigunRoutine();
            StopMinigunTurnRoutine();
            minigunTurretTransform.localRotation = Quaternion.identity;
            myAnimator.SetBool(AnimatorStrings.hash_t_MinigunShown, false);

            SoundController.instance.PlayBossMinigunHiding();
            SoundController.instance.StopBossMinigunRotating();
        }
    }

    public void ShowMines()
    {
        // Opens the doors once; DropMine calls this itself when they are closed.
        if (!minesShown)
        {
            minesShown = true;
            myAnimator.SetBool(AnimatorStrings.hash_t_MinesShown, true);

            SoundController.instance.PlayBossMineDoorOpen();
        }
    }

    public void HideMines()
    {
        // Closes the doors only when they are open, playing the close sound.
        if (minesShown)
        {
            minesShown = false;
            myAnimator.SetBool(AnimatorStrings.hash_t_MinesShown, false);

            SoundController.instance.PlayBossMineDoorClose();
        }
    }

    public void CancelEveryAttack()
    {
        // Visits every pool slot whether or not it is active, then stops the minigun burst and
        // tracking; the launchers, minigun and doors stay shown.
        for (i = 0; i < rocketsToPool; i++)
        {
            rocketPoolControllers[i].RemoveRocket();
        }
        for (i = 0; i < minesToPool; i++)
        {
            minePoolControllers[i].RemoveMine();
        }
        StopMinigunRoutine();
        StopMinigunTurnRoutine();
    }
    #endregion
    /*----------------------------------------*/



    /*----------------------------------------*/
    /*			BOSS ATACK GUN SHOTS		  */

    #region Boss Take Shot

    public void TakeShot(float damage, BOSSBodyPart.BodyPartType bodyPartHit, RaycastHit hit)
    {
        // Shots on a dead boss are ignored entirely, including the hit count.
        if (!dead)
        {
            // Every shot on a living boss counts as a hit, even on a part already destroyed.
            MasterController.instance.GameController.IncrementBossHits();
            switch (bodyPartHit)
            {
                case BOSSBodyPart.BodyPartType.LeftRocketLauncher:
                    // A hit on a destroyed launcher gives no damage or score, but the blink
                    // further down still runs.
                    if (!leftRocketLauncherDestroyed)
                    {
                        MasterController.instance.GameController.IncrementScore(damage * damageMultiplierRockets);
                        actualLife -= damage * damageMultiplierRockets;
                        // Example with 500 life and multiplier 1: hits of 200 leave 300, then 100,
                        // then -100, which destroys the launcher and clamps it to 0. The full 200
                        // of the last hit still came off total life.
                        leftRocketLauncherLife -= damage * damageMultiplierRockets;
                        if (leftRocketLauncherLife <= 0)
                        {
                            leftRocketLauncherDestroyed = true;
                            leftRocketLauncherLife = 0;
                            DestroyedLeftRocketLauncher();
                        }
                        else
                        {
                            leftRocketLauncherShakeScript.Shake();
                            // Only non-destroying hits shake and spawn the body-shot effect; the
                            // destroying hit uses the explosion in the destroy method instead.
                            CriticalDamageFX(hit.point);
                        }
                    }
                    break;

                case BOSSBodyPart.BodyPartType.RightRocketLauncher:
                    if (!rightRocketLauncherDestroyed)
                    {
                        MasterController.instance.GameController.IncrementScore(damage * damageMultiplierRockets);
                        actualLife -= damage * damageMultiplierRockets;
                        rightRocketLauncherLife -= damage * damageMultiplierRockets;
                        if (rightRocketLauncherLife <= 0)
                        {
                            rightRocketLauncherDestroyed = true;
                            rightRocketLauncherLife = 0;
                            DestroyedRightRocketLauncher();
                        }
                        else
                        {
                            rightRocketLauncherShakeScript.Shake();
                            CriticalDamageFX(hit.point);
                        }
                    }
                    break;

                case BOSSBodyPart.BodyPartType.Minigun:
                    if (!minigunDestroyed)
                    {
                        MasterController.instance.GameController.IncrementScore(damage * damageMultiplierMinigun);
                        actualLife -= damage * damageMultiplierMinigun;
                        minigunLife -= damage * damageMultiplierMinigun;
                        if (minigunLife <= 0)
                        {
                            minigunDestroyed = true;
                            minigunLife = 0;
                            DestroyedMinigun();
                        }
                        else
                        {
                            minigunShakeScript.Shake();
                            CriticalDamageFX(hit.point);
                            // Counts down the hits allowed during a burst; see
                            // shotsToStopMinigunAiming.
                            shotsLeftToStopAiming--;
                            if (shotsLeftToStopAiming <= 0)
                            {
                                StopMinigunRoutine();
                                StopMinigunTurnRoutine();
                            }
                        }
                    }
                    break;

                // The mines holder has no life of its own, so every hit there goes straight to
                // total life.
                case BOSSBodyPart.BodyPartType.MinesHolder:
                    actualLife -= damage * damageMultiplierMinesHolder;
                    MasterController.instance.GameController.IncrementScore(damage * damageMultiplierMinesHolder);
                    bodyShakeScript.Shake();
                    CriticalDamageFX(hit.point);
                    break;

                // Any other part is treated as the body: it shakes but spawns no body-shot effect.
                default:
                    actualLife -= damage * damageMultiplierBody;
                    MasterController.instance.GameController.IncrementScore(damage * damageMultiplierBody);
                    bodyShakeScript.Shake();
                    break;
            }

            // The checks nest from the highest threshold down. With 3500 life, a fall to 2000
            // gives stage 2, 1000 gives stage 3 and 0 gives death. One big hit from 3000 to 1000
            // goes straight to stage 3 without firing the stage 2 trigger.
            if (actualLife <= totalLife * PercentageLifeToStage2)
            {
                if (actualLife <= totalLife * PercentageLifeToStage3)
                {
                    if (actualLife <= 0)
                    {
                        // dead is set before Die, so further shots are ignored even though Die
                        // itself does nothing while a cutscene is rolling.
                        actualLife = 0;
                        dead = true;
                        MasterController.instance.GameController.IncrementGangsters();

                        Die();
                    }
                    else
                    {
                        if (bossStage < 3)
                        {
                            // Stage 3 is entered only once, so its trigger and the music change
                            // happen a single time.
                            bossStage = 3;

                            myAnimator.SetTrigger(AnimatorStrings.hash_t_BOSS_GOTOSTAGE3);

                            SoundController.instance.BGMCrossFade(false);
                            SoundController.instance.SetBGMLoopStartTime(2,3.2f);
                        }
                    }
                }
                else
                {
                    if (bossStage < 2)
                    {
                        bossStage = 2;

                        myAnimator.SetTrigger(AnimatorStrings.hash_t_BOSS_GOTOSTAGE2);
                    }
                }
            }

            // Starts a fresh blink coroutine for every counted hit; overlapping blinks all restore
            // from the same material copies.
            StartCoroutine(TakeDamageBlinkVFX(bodyPartHit));

            // Reports life as a fraction, e.g. 1050 / 3500 = 0.3.
            MasterController.instance.GameController.UpdateBossLife(actualLife / totalLife);
        }
    }

    /*_____________________*/
    /*			DIE		   */

    private void Die()
    {
        // The whole death sequence is skipped while a cutscene is rolling.
        if (!MasterController.instance.TimeController.CutsceneRolling())
        {
            // Order matters: attacks are cleared, blink materials are reset so no part stays
            // flashing, and the explosion loop starts before this component is disabled.
            CancelEveryAttack();
            ResetAllMaterials();
            StartExplosionFX();

            // Disabling this component stops Update from overriding the camera, but coroutines it
            // has already started, such as the explosion loop, keep running.
            myAnimator.enabled = false;
            enabled = false;

            SoundController.instance.StopBossMinigunRotating();
            SoundController.instance.StopBossMinigunShooting();


            MasterController.instance.TimeControllerHeaders.BlockShooting();

            MasterController.instance.TimeControllerHeaders.CloseTarges();
            MasterController.instance.TimeControllerHeaders.AnimationUnpause();

            MasterController.instance.TimeControllerHeaders.StopLookAtTargetRealTime();
            MasterController.instance.TimeControllerHeaders.ResetFOV();
            // Resets the camera settings, and Update no longer restores them, so this last
            // assignment is the one that holds.
            newFOV = defaultFOV;
            timeToTurnCameraToTarget = 0;
            MasterController.instance.LookAtTargetPLAY.SetHighSpeedTracking();
            MasterController.instance.LookAtTargetPLAY.SetDefaultFOV(newFOV);
            StopCameraFollow();

            mainCamera.fieldOfView = newFOV;
        }
    }

    public void CHEAT_Die()
    {
        // Skips damage and drives the same death path as a fatal shot, reporting a life fraction
        // of 0.
        if (!dead)
        {
            actualLife = 0;
            dead = true;
            MasterController.instance.GameController.IncrementGangsters();

            Die();

            MasterController.instance.GameController.UpdateBossLife(actualLife / totalLife);
        }
    }

    #endregion
    /*----------------------------------------*/



    /*----------------------------------------*/
    /*			BOSS ATACK METHODS		  */

    #region Boss Attack Methods

    /*----------------------------------------*/
    /*			BOSS ATACK FXs				  */

    #region Boss VFX and Attacks Fired

    /*_______________________*/
    /*			EXPLOSION	 */

    #region Explosion
    public void StartExplosionFX()
    {
        // Only one explosion loop runs at a time; the handle is kept so StopExplosionFX can end
        // it.
        if (randomExplosionFXRoutine == null)
        {
            randomExplosionFXRoutine = ExplosionFXRepeating(1f, 0.15f, 0.15f);
            StartCoroutine(randomExplosionFXRoutine);
        }
    }

    public void StopExplosionFX()
    {
        if (randomExplosionFXRoutine != null)
        {
            // Stops the loop and clears the handle so StartExplosionFX can begin a new one.
            StopCoroutine(randomExplosionFXRoutine);
            randomExplosionFXRoutine = null;
        }
    }
    #endregion



    /*_______________________*/
    /*			DAMAGE		 */
    public void DamageMultiplierIncrement(float increment)
    {
        damageMultiplier += increment;
    }

    public void DamageMultiplierDecrement(float increment)
    {
        damageMultiplier -= increment;
    }



    /*_______________________*/
    /*		ROCKETS			 */

    public void LaunchRocket(float newSpeed, float newTurnSpeed, float launchAngleRangeX, float launchAngleRangeY, BOSSBodyPart.BodyPartType rocketPosition)
    {
        // Ignored when dead or when the launchers are hidden.
        if (!dead)
        {
            if (rocketsShown)
            {
                // A named side returns silently if that launcher is destroyed. Any other value
                // falls back to the left launcher, then the right, without playing smoke.
                switch (rocketPosition)
                {
                    case BOSSBodyPart.BodyPartType.RightRocketLauncher:
                        if (!rightRocketLauncherDestroyed)
                        {
                            rightRocketSmoke.Play();
                            transformTemp = rightRocketSpawnerTransform;
                        }
                        else
                        {
                            return;
                        }
                        break;
                    case BOSSBodyPart.BodyPartType.LeftRocketLauncher:
                        if (!leftRocketLauncherDestroyed)
                        {
                            leftRocketSmoke.Play();
                            transformTemp = leftRocketSpawnerTransform;
                        }
                        else
                        {
                            return;
                        }
                        break;
                    default:
                        if (!leftRocketLauncherDestroyed)
                        {
                            transformTemp = leftRocketSpawnerTransform;
                        }
                        else if (!rightRocketLauncherDestroyed)
                        {
                            transformTemp = rightRocketSpawnerTransform;
                        }
                        else
                        {
                            return;
                        }
                        break;
                }

                // Round-robin slot choice: with 50 slots, after slot 49 comes slot 0. The slot is
                // cleared before Reset, so a rocket still flying there is removed.
                rocketPoolerIncrementer = (rocketPoolerIncrementer + 1) % rocketsToPool;
                rocketPoolControllers[rocketPoolerIncrementer].RemoveRocket();
                rocketPoolControllers[rocketPoolerIncrementer].Reset(transformTemp, newSpeed, newTurnSpeed, launchAngleRangeX, launchAngleRangeY);

                // Counted as live until DecrementRocketsSpawnedQuantity is called for it.
                rocketsSpawnedQuantity++;

                // Re-centres the camera's attack target to include the new rocket.
                UpdateCenterPointOfAllAttacks();

                SoundController.instance.PlayRocketLaunch();
            }
        }
    }

    /*_______________________*/
    /*			MINES		 */

    public void DropMine()
    {
        // Opens the doors first if they are closed; this happens even when dead, while the drop
        // itself is gated by dead.
        if (!minesShown)
        {
            ShowMines();
        }
        if (minesShown)
        {
            if (!dead)
            {
                // Same round-robin reuse as rockets, over minesToPool slots.
                minePoolerIncrementer = (minePoolerIncrementer + 1) % minesToPool;
                minePoolControllers[minePoolerIncrementer].RemoveMine();
                minePoolControllers[minePoolerIncrementer].Reset();

                minesSpawnedQuantity++;

                UpdateCenterPointOfAllAttacks();
            }
        }
        else
        {
            DebugOnEditor.Log("[WARNING] To drop mines the doors must be open.");
        }
    }

    /*_______________________*/
    /*		MINIGUN			 */

    public void FireMinigun(float aimTime, bool useCameraAim, float cameraAimTime)
    {
    // A new burst starts only if the boss is alive, the minigun is shown and intact, and no burst
    // is running.
    if (!dead)
        {
            if (minigunShown)
            {
                if (!minigunDestroyed)
                {
                    if (!minigunShooting)
                    {
                        // Clears any leftover burst handle before the new one is created.
                        StopMinigunRoutine();

                        // The wrapper coroutine delays the burst by one frame before it begins.
                        StartCoroutine(FireMinigunRoutine(aimTime, useCameraAim, cameraAimTime));
                    }
                }
            }
        }
    }

    IEnumerator FireMinigunRoutine(float aimTime, bool useCameraAim, float cameraAimTime)
    {
        // Waits one frame, then resets the hit counter that can cut the burst short and starts the
        // burst.
        yield return null;

        minigunShootRoutine = MinigunShootingRoutine(aimTime, useCameraAim, cameraAimTime);

        shotsLeftToStopAiming = shotsToStopMinigunAiming;

        StartCoroutine(minigunShootRoutine);

        // Re-centres the attack target now that the turret counts as an active attack.
        UpdateCenterPointOfAllAttacks();
    }

    private void StopMinigunRoutine()
    {
        // Acts only while a burst handle exists. It hides the crosshair, points the realtime
        // follow back at the boss, stops the fire particles and clears the shooting flag, which
        // can release a conditional pause.
        if (minigunShootRoutine != null)
        {
            StopCoroutine(minigunShootRoutine);
            if (minigunCrosshair == null)
            {
                minigunCrosshair = FindObjectOfType<CrosshairUI>();
            }
            minigunCrosshair.BossSetCrosshairActive(false, 0, minigunColliderObject.transform);
            SetTargetRealtimeToBoss();

            minigunFireFXFlame.Stop();
            minigunFireFXProjectile.Stop();
            minigunFireFXBullets.Stop();

            SetMinigunShooting(false);
            minigunShootRoutine = null;
        }
    }

    IEnumerator MinigunShootingRoutine(float aimTime, bool useCameraAim, float cameraAimTime)
    {
        // Marks the burst as active, which starts the shooting sound and keeps
        // CheckAllAttacksAreDone from reporting done.
        SetMinigunShooting(true);

        minigunFireFXFlame.Play();
        minigunFireFXProjectile.Play();
        minigunFireFXBullets.Play();

        // Starts turret tracking toward the target for the whole aim time.
        StartMinigunTurnRoutine(aimTime);

        if (minigunCrosshair == null)
        {
            minigunCrosshair = FindObjectOfType<CrosshairUI>();
        }
        // Shows the crosshair on the minigun collider, counting down aimTime.
        minigunCrosshair.BossSetCrosshairActive(true, aimTime, minigunColliderObject.transform);

        // If the burst is not stopped during this wait, for example by hits reaching the stop
        // count, the player loses a life when it ends.
        yield return new WaitForSeconds(aimTime);

        SoundController.instance.StopBossMinigunShooting();
        minigunFireFXFlame.Stop();
        minigunFireFXProjectile.Stop();
        minigunFireFXBullets.Stop();

        MasterController.instance.GameController.LoseLife(true);

         if (minigunCrosshair == null)
        {
            minigunCrosshair = FindObjectOfType<CrosshairUI>();
        }
        minigunCrosshair.BossSetCrosshairActive(false, 0, minigunColliderObject.transform);

        // Holds for half a second after firing before the shooting flag clears and the turret
        // starts easing back to rest.
        yield return new WaitForSeconds(0.5f);

        SetMinigunShooting(false);
        StopMinigunTurnRoutine();
        SetTargetRealtimeToBoss();
    }

    private void StartMinigunTurnRoutine(float aimTime)
    {
        // The flag is set even if a loop is already running, for example still easing back; that
        // loop then resumes tracking with the aimTime it was started with.
        minigunTurnEnabled = true;
        if (minigunTurnRoutine == null)
        {
            minigunTurnRoutine = MinigunTurnRoutine(aimTime);
            StartCoroutine(minigunTurnRoutine);
        }
    }

    private void StopMinigunTurnRoutine()
    {
        // Only clears the flag; the running loop eases the parts back to rest and ends itself.
        minigunTurnEnabled = false;
        SoundController.instance.StopBossMinigunRotating();
    }

    IEnumerator MinigunTurnRoutine(float aimTime)
    {
        while (true)
        {
            if (minigunTurnEnabled)
            {
                // A half turn takes aimTime seconds of tracking. Example: aimTime 2 with a 0.0166
                // s frame gives about 1.49 degrees per tick.
                minigunTurnStep = 180 * Time.deltaTime / aimTime;

                // The helper is placed where the turret sits under the same parent and aimed at
                // the target; only yaw is kept, and the turret rotates toward it by at most one
                // step.
                finalRotationToTarget.parent = minigunTurretTransform.parent;
                finalRotationToTarget.localPosition = minigunTurretTransform.localPosition;
                finalRotationToTarget.LookAt(targetTransform);
                v3Temp = finalRotationToTarget.localRotation.eulerAngles;
                v3Temp.x = 0;
                v3Temp.z = 0;
                finalRotationToTarget.localRotation = Quaternion.Euler(v3Temp);
                minigunTurretTransform.localRotation = Quaternion.RotateTowards(minigunTurretTransform.localRotation, finalRotationToTarget.localRotation, minigunTurnStep);

                // The same is done for the barrel, keeping only pitch, so the turret and barrel
                // together aim without roll.
                finalRotationToTarget.parent = minigunModelTransform.parent;
                finalRotationToTarget.localPosition = minigunModelTransform.localPosition;
                finalRotationToTarget.LookAt(targetTransform);
                v3Temp = finalRotationToTarget.localRotation.eulerAngles;
                v3Temp.y = 0;
                v3Temp.z = 0;
                finalRotationToTarget.localRotation = Quaternion.Euler(v3Temp);
                minigunModelTransform.localRotation = Quaternion.RotateTowards(minigunModelTransform.localRotation, finalRotationToTarget.localRotation, minigunTurnStep);

                // Damps the Animator rotation-speed float toward 3 over about half a second.
                myAnimator.SetFloat(AnimatorStrings.hash_t_MinigunRotationSpeed, 3, 0.5f, Time.deltaTime);
            }
            else
            {
                // Returning to rest always runs at 180 degrees per second, whatever aimTime was.
                minigunTurnStep = 180 * Time.deltaTime;

                stepIncrementer = 0;

                minigunTurretTransform.localRotation = Quaternion.RotateTowards(minigunTurretTransform.localRotation, Quaternion.identity, minigunTurnStep);
                minigunModelTransform.localRotation = Quaternion.RotateTowards(minigunModelTransform.localRotation, Quaternion.identity, minigunTurnStep);

                myAnimator.SetFloat(AnimatorStrings.hash_t_MinigunRotationSpeed, 0, 1, Time.deltaTime);

                // The loop ends once the turret's local rotation equals the helicopter transform's
                // local rotation and the speed float has damped below 0.2. The handle is then
                // cleared so the next start creates a new loop.
                if (minigunTurretTransform.localRotation == bossHelicopterTransform.localRotation
                    && myAnimator.GetFloat(AnimatorStrings.hash_t_MinigunRotationSpeed) < 0.2f
                    )
                {
                    myAnimator.SetFloat(AnimatorStrings.hash_t_MinigunRotationSpeed, 0);

                    minigunTurnRoutine = null;
                    stepIncrementer = 0;
                    break;
                }
            }

            // Ticks about sixty times a second, though WaitForSeconds can only resume on a frame.
            yield return new WaitForSeconds(0.0166f);
        }
        yield return null;
    }

    private void TurretLookAt()
    {
        minigunTurretTransform.LookAt(targetTransform);
        v3Temp = minigunTurretTransform.localRotation.eulerAngles;
        v3Temp.x = 0;
        v3Temp.z = 0;
        minigunTurretTransform.localRotation = Quaternion.Euler(v3Temp);
    }

    private void MinigunLookAt()
    {
        minigunModelTransform.LookAt(targetTransform);
        v3Temp = minigunModelTransform.localRotation.eulerAngles;
        v3Temp.y = 0;
        v3Temp.z = 0;
        minigunModelTransform.localRotation = Quaternion.Euler(v3Temp);
    }

    #endregion
    /*----------------------------------------*/



    /*----------------------------------------*/
    /*			BOSS ATACK DESTROYED		  */

    #region Boss Destroyed Part

    private void DestroyedLeftRocketLauncher()
    {
        // Sets the destroyed Animator bool and adds the bonus score.
        myAnimator.SetBool(AnimatorStrings.hash_b_DestroyedLeftRocket, true);
        MasterController.instance.GameController.IncrementScore(destroyedRocketPoints);

        ExplosionFX(RocketLauncher_LeftBrokenTransform.position);

        // Swaps the intact launcher for the broken copy, detaches it to the shared null parent,
        // pushes it outward along its negative right axis and adds a random spin; the broken copy
        // is hidden five seconds later.
        leftRocketLauncherObject.SetActive(false);
        RocketLauncher_LeftBrokenTransform.gameObject.SetActive(true);
        RocketLauncher_LeftBrokenTransform.parent = MasterController.instance.NullParentController.GetTransform();
        RocketLauncher_LeftBrokenRigidbody.AddForce(-RocketLauncher_LeftBrokenTransform.right * 10f, ForceMode.Impulse);
        RocketLauncher_LeftBrokenRigidbody.AddTorque(RocketLauncher_LeftBrokenTransform.forward * Random.Range(-5f, 5f) +
            RocketLauncher_LeftBrokenTransform.up * Random.Range(-3f, 3f), ForceMode.Impulse);
        StartCoroutine(DeactivateObjectAfterTime(RocketLauncher_LeftBrokenTransform.gameObject, 5));

        destroyedLeftRocketFX.SetActive(true);
    }

    private void DestroyedRightRocketLauncher()
    {
        myAnimator.SetBool(AnimatorStrings.hash_b_DestroyedRightRocket, true);
        MasterController.instance.GameController.IncrementScore(destroyedRocketPoints);

        ExplosionFX(RocketLauncher_RightBrokenTransform.position);

        rightRocketLauncherObject.SetActive(false);
        RocketLauncher_RightBrokenTransform.gameObject.SetActive(true);
        RocketLauncher_RightBrokenTransform.parent = MasterController.instance.NullParentController.GetTransform();
        // Mirror of the left side: the push goes along the positive right axis.
        RocketLauncher_RightBrokenRigidbody.AddForce(RocketLauncher_RightBrokenTransform.right * 10f, ForceMode.Impulse);
        RocketLauncher_RightBrokenRigidbody.AddTorque(RocketLauncher_RightBrokenTransform.forward * Random.Range(-5f, 5f) +
            RocketLauncher_RightBrokenTransform.up * Random.Range(-3f, 3f), ForceMode.Impulse);
        StartCoroutine(DeactivateObjectAfterTime(RocketLauncher_RightBrokenTransform.gameObject, 5));

        destroyedRightRocketFX.SetActive(true);
    }

    private void DestroyedMinigun()
    {
        myAnimator.SetBool(AnimatorStrings.hash_b_DestroyedMinigun, true);
        MasterController.instance.GameController.IncrementScore(destroyedMinigunPoints);

        // Silences both minigun loops before the turret is detached.
        SoundController.instance.StopBossMinigunRotating();
        SoundController.instance.StopBossMinigunShooting();

        ExplosionFX(minigunTurretTransform.position);
        StopMinigunRoutine();
        StopMinigunTurnRoutine();

        // The turret is detached and made physical with only a random torque, so gravity alone
        // carries it down.
        minigunTurretTransform.parent = MasterController.instance.NullParentController.GetTransform();
        minigunTurretRigidbody.useGravity = true;
        minigunTurretRigidbody.isKinematic = false;
        minigunTurretRigidbody.AddTorque(minigunTurretTransform.forward * Random.Range(-5f, 5f) +
            minigunTurretTransform.up * Random.Range(-3f, 3f), ForceMode.Impulse);

        // Swaps the gun's hit collider for its water collider.
        minigunColliderObject.SetActive(false);
        minigunWaterColliderObject.SetActive(true);

        // Drops the Animator's shown bool, while minigunShown stays true; GetMinigunShownAndWhole
        // accounts for this.
        myAnimator.SetBool(AnimatorStrings.hash_t_MinigunShown, false);

        StartCoroutine(DeactivateObjectAfterTime(minigunTurretTransform.gameObject, 5));

        destroyedMinigunFX.SetActive(true);

        for (i = 0; i < minigunPartsToHideWhenDestroyed.Length; i++)
        {
            minigunPartsToHideWhenDestroyed[i].SetActive(false);
        }
    }

    private void SetTargetRealtimeToBoss()
    {
        // Skipped when the player is dead, so the realtime follow is left as it was.
        if (!MasterController.instance.GameController.GetPlayerIsDead())
        {
            MasterController.instance.GameController.SetCharacterThatWillShoot(null);
            MasterController.instance.TargetRealtimeFollow.SetTrackedObject(BOSS_HelicopterObject);
        }
    }

    private void SetTargetRealtimeToMinigun(float aimTime, bool cameraFollow, float cameraAimTime)
    {
        if (!MasterController.instance.GameController.GetPlayerIsDead())
        {
            MasterController.instance.GameController.SetCharacterThatWillShoot(minigunObject);
            MasterController.instance.TargetRealtimeFollow.UpdateCharacterThatWillShoot();
            MasterController.instance.TargetRealtimeFollow.SetTrackedObject(minigunObject);

           if (minigunCrosshair == null)
            {
                minigunCrosshair = FindObjectOfType<CrosshairUI>();
            }
            minigunCrosshair.BossSetCrosshairActive(false, 0, minigunColliderObject.transform);
            minigunCrosshair.BossSetCrosshairActive(true, aimTime, minigunColliderObject.transform);
        }
    }

    public void StartCameraFollow() {
        if (!MasterController.instance.GameController.GetPlayerIsDead())
        {
            // Priority order: live attacks first, then the new target, then the boss, otherwise
            // the look-at is turned off. Example: with both the attack and boss flags set and
            // nothing live, the boss is tracked.
            if (cameraFollowAttacks && (minesSpawnedQuantity + rocketsSpawnedQuantity != 0 || minigunShooting))
            {
                MasterController.instance.TargetRealtimeFollow.SetTrackedObject(centerOfAllAttacksObject);
                MasterController.instance.TimeController.setLookAtTargetPlay(true);
            }
            else if (cameraFollowNewTarget)
            {
                MasterController.instance.TargetRealtimeFollow.SetTrackedObject(NewCameraTargetObject);
                MasterController.instance.TimeController.setLookAtTargetPlay(true);
            }
            else if (cameraFollowsBOSS)
            {
                MasterController.instance.TargetRealtimeFollow.SetTrackedObject(BOSS_HelicopterObject);
                MasterController.instance.TimeController.setLookAtTargetPlay(true);
            }
            else
            {
                MasterController.instance.TimeController.setLookAtTargetPlay(false);
            }
        }
    }

    public void StopCameraFollow() {
        // Turns the look-at off only while the player is alive.
        if (!MasterController.instance.GameController.GetPlayerIsDead())
        {
            MasterController.instance.TimeController.setLookAtTargetPlay(false);
        }
    }

    public void Animate()
    {
        myAnimator.SetTrigger(AnimatorStrings.hash_t_ANIMATE);
    }

    public void DoEvent(int index)
    {
        // Forwards the event index to the time controller without checking it.
        MasterController.instance.TimeController.DoEvent(index);
    }

    public void AnimationUnpause()
    {
        MasterController.instance.TimeController.UnpauseAnimation();
    }

    public void DecrementRocketsSpawnedQuantity()
    {
        // Each ended rocket lowers the count and may release a waiting pause or animate request.
        rocketsSpawnedQuantity -= 1;
        CheckAllAttacksAreDone();
    }

    public void DecrementMinesSpawnedQuantity()
    {
        minesSpawnedQuantity -= 1;
        CheckAllAttacksAreDone();
    }

    private void SetMinigunShooting(bool state)
    {
        // Every change of the shooting flag rechecks whether all attacks are done.
        minigunShooting = state;
        if (state)
        {
            SoundController.instance.PlayBossMinigunShooting();
        }
        else
        {
            SoundController.instance.StopBossMinigunShooting();
        }
        CheckAllAttacksAreDone();
    }

    public void ConditionalPause()
    {
        // A pause request cancels any pending animate request.
        conditionalPauseActivated = true;
        conditionalAnimateActivated = false;

        if (CheckAllAttacksAreDone())
        { //To use ConditionalAnimate before animator pause
        }
        else
        {
            // The Animator freezes at speed 0 until the counters reach zero and
            // CheckAllAttacksAreDone sets it back to 1.
            myAnimator.speed = 0;
        }
    }

    public void ConditionalAnimate()
    {
        // Fires the ANIMATE trigger as soon as all attacks are done, which is immediately if they
        // already are.
        conditionalPauseActivated = false;
        conditionalAnimateActivated = true;

        CheckAllAttacksAreDone();
    }

    private bool CheckAllAttacksAreDone()
    {
        // Done means no burst is running and both counters are at or below zero; each pending
        // request is consumed once, and the result is also returned.
        if (!minigunShooting && rocketsSpawnedQuantity <= 0 && minesSpawnedQuantity <= 0)
        {
            if (conditionalPauseActivated)
            {
                conditionalPauseActivated = false;
                myAnimator.speed = 1;
            }
            if (conditionalAnimateActivated)
            {
                conditionalAnimateActivated = false;
                myAnimator.SetTrigger(AnimatorStrings.hash_t_ANIMATE);
            }
            return true;
        }
        return false;
    }

    public void StartSlowMotionOnAnimation()
    {
        // Forwards slow-motion on and off to the time controller.
        MasterController.instance.TimeController.SetSlowMotionAnimation(true);
    }

    public void StopSlowMotionOnAnimation()
    {
        MasterController.instance.TimeController.SetSlowMotionAnimation(false);
    }

    #endregion


    /*----------------------------------------*/
    /*			BOSS ATACK UTILITIES		  */

    #region Boss Attack Utilities


    /*_______________________*/
    /*		CAMERA FOLLOW	 */
    private void UpdateCenterPointOfAllAttacks()
    {
        // Averages the positions of active rockets, active mines and the turret if it is shooting.
        // Example: rockets at x 0 and 4 with a shooting turret at x 8 give x 4. With nothing
        // active, the target sits on the boss body.
        centerPointOfAllAttacks = Vector3.zero;
        activeAttacksNow = 0;

        // The pool scans are skipped entirely when their counter is not positive.
        if (rocketsSpawnedQuantity > 0)
        {
            for (i = 0; i < rocketsToPool; i++)
            {
                if (rocketPoolControllers[i].GetRocketActive())
                {
                    centerPointOfAllAttacks.x += rocketsTransforms[i].position.x;
                    centerPointOfAllAttacks.y += rocketsTransforms[i].position.y;
                    centerPointOfAllAttacks.z += rocketsTransforms[i].position.z;
                    activeAttacksNow++;
                }
            }
        }
        if (minesSpawnedQuantity > 0)
        {
            for (i = 0; i < minesToPool; i++)
            {
                if (minePoolControllers[i].GetMineActive())
                {
                    centerPointOfAllAttacks.x += minesTransforms[i].position.x;
                    centerPointOfAllAttacks.y += minesTransforms[i].position.y;
                    centerPointOfAllAttacks.z += minesTransforms[i].position.z;
                    activeAttacksNow++;
                }
            }
        }
        if (minigunShooting)
        {
            centerPointOfAllAttacks.x += minigunTurretTransform.position.x;
            centerPointOfAllAttacks.y += minigunTurretTransform.position.y;
            centerPointOfAllAttacks.z += minigunTurretTransform.position.z;
            activeAttacksNow++;
        }

        if (activeAttacksNow > 0)
        {
            centerPointOfAllAttacks.x = centerPointOfAllAttacks.x / activeAttacksNow;
            centerPointOfAllAttacks.y = centerPointOfAllAttacks.y / activeAttacksNow;
            centerPointOfAllAttacks.z = centerPointOfAllAttacks.z / activeAttacksNow;
            centerOfAllAttacksTransform.position = centerPointOfAllAttacks;
        }
        else
        {
            centerOfAllAttacksTransform.position = bossHelicopterTransform.position;
        }
    }

    IEnumerator UpdateCenterPointOfAllAttacksRoutine()
    {
        while (true)
        {
            UpdateCenterPointOfAllAttacks();
            yield return new WaitForEndOfFrame();
        }
    }



    /*_______________________*/
    /*			FXs			 */

    /*----------------------------------------*/
    /*			BOSS DAMAGE VFX				  */

    #region Boss Damage VFX

    IEnumerator TakeDamageBlinkVFX(BOSSBodyPart.BodyPartType partsToBlink)
    {
        MeshRenderer[] partsToBlinkRenderers;
        Material[] materialsToBlink;
        int blinkIterator;
        int blinkTimesCounter = 0;

        // The mines holder and any other body part fall to the default case and blink the body
        // renderers.
        switch (partsToBlink)
        {
            case BOSSBodyPart.BodyPartType.LeftRocketLauncher:
                partsToBlinkRenderers = leftRocketLauncherMeshRenderers;
                materialsToBlink = leftRocketLauncherMaterials;
                break;
            case BOSSBodyPart.BodyPartType.RightRocketLauncher:
                partsToBlinkRenderers = rightRocketLauncherMeshRenderers;
                materialsToBlink = rightRocketLauncherMaterials;
                break;
            case BOSSBodyPart.BodyPartType.Minigun:
                partsToBlinkRenderers = minigunMeshRenderers;
                materialsToBlink = minigunMaterials;
                break;
            default:
                partsToBlinkRenderers = bossNeutralBodyMeshRenderers;
                materialsToBlink = bossNeutralBodyMaterials;
                break;
        }

        // Three blinks, each holding the blink material for two end-of-frame waits and the
        // original for two more, about twelve frames in all.
        while (blinkTimesCounter < 3)
        {
            for (blinkIterator = 0; blinkIterator < partsToBlinkRenderers.Length; blinkIterator++)
            {
                partsToBlinkRenderers[blinkIterator].sharedMaterial = damageBlinkMaterial;
            }
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            for (blinkIterator = 0; blinkIterator < partsToBlinkRenderers.Length; blinkIterator++)
            {
                // Restores by index, so each material array must be at least as long as its
                // renderer array.
                partsToBlinkRenderers[blinkIterator].sharedMaterial = materialsToBlink[blinkIterator];
            }
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            blinkTimesCounter += 1;
        }
    }

    void ResetAllMaterials()
    {
        // Puts every part back on its original shared material, undoing any blink that is cut off
        // mid-flash.
        for (i = 0; i < bossNeutralBodyMeshRenderers.Length; i++)
        {
            bossNeutralBodyMeshRenderers[i].sharedMaterial = bossNeutralBodyMaterials[i];
        }
        for (i = 0; i < leftRocketLauncherMeshRenderers.Length; i++)
        {
            leftRocketLauncherMeshRenderers[i].sharedMaterial = leftRocketLauncherMaterials[i];
        }
        for (i = 0; i < rightRocketLauncherMeshRenderers.Length; i++)
        {
            rightRocketLauncherMeshRenderers[i].sharedMaterial = rightRocketLauncherMaterials[i];
        }
        for (i = 0; i < minigunMeshRenderers.Length; i++)
        {
            minigunMeshRenderers[i].sharedMaterial = minigunMaterials[i];
        }
    }

    #endregion
    /*----------------------------------------*/

    IEnumerator DeactivateObjectAfterTime(GameObject objectToDeactivate, float seconds)
    {
        // Deactivates rather than destroys, so the detached part stays in the scene hidden.
        yield return new WaitForSeconds(seconds);
        objectToDeactivate.SetActive(false);
    }

    IEnumerator ExplosionFXRepeating(float startFrequency, float targetFrequency, float frequencyDecrement)
    {
        // Example with (1, 0.15, 0.15): the first explosion is immediate, then the waits are 0.85,
        // 0.7, 0.55, 0.4, 0.25 and 0.15 from then on, because the floor stops the drop at the
        // target.
        float actualFrequency = startFrequency;

        while (true)
        {
            ExplosionFX();
            actualFrequency -= frequencyDecrement;
            actualFrequency = Mathf.Max(actualFrequency, targetFrequency);
            yield return new WaitForSeconds(actualFrequency);
        }
    }

    private void ExplosionFX()
    {
        // Picks a point within one unit on each axis around the boss body.
        v3Temp = bossHelicopterTransform.position;
        v3Temp.x += Random.Range(-1f, 1f);
        v3Temp.y += Random.Range(-1f, 1f);
        v3Temp.z += Random.Range(-1f, 1f);
        ExplosionFX(v3Temp);
    }

    private void ExplosionFX(Vector3 explosionPosition)
    {
        // Shakes the camera and places a pooled explosion at the point.
        MasterController.instance.CameraShake.Use(1, 0.2f);

        pooledExplosion = MasterController.instance.ShotController.FXExplosionPoolerScript.GetPooledObject();

        pooledExplosionTransform = pooledExplosion.transform;
        pooledExplosionTransform.position = explosionPosition;
        pooledExplosionTransform.localScale = explosionScale;
        // Toggling the object off then on restarts it even if the pool returned an already active
        // object.
        pooledExplosion.SetActive(false);
        pooledExplosion.SetActive(true);
    }

    private void CriticalDamageFX(Vector3 hitPoint)
    {
        // The pooled body-shot effect is parented to the boss so it moves with it, then scaled up
        // threefold.
        internalClone = MasterController.instance.ShotController.FXBodyShotPoolerScript.GetPooledObject();

        internalCloneTransform = internalClone.transform;
        internalCloneTransform.parent = bossHelicopterTransform;
        internalCloneTransform.position = hitPoint;
        internalCloneTransform.localScale = Vector3.one * 3f;

        // Uses DontRequireReceiver, so a pooled object without an Animate method gives no error.
        internalClone.SendMessage("Animate", SendMessageOptions.DontRequireReceiver);
    }
    #endregion
    /*----------------------------------------*/

    #endregion
    /*----------------------------------------*/

    #endregion
    /*############################################################################*/



    /*############################################################################*/
    /*							CAMERA MOVEMENT  					              */

    #region Camera Movement 

    [ContextMenu("ResetTargetAnimationInitialPosition();")]
    private void ResetTargetAnimationInitialPosition()
    {
        // Context-menu action that re-captures the preview anchor at the target's current
        // position.
        targetAnimationInitialPosition = targetAnimationTransform.position;
    }

    #endregion
    /*############################################################################*/



    /*############################################################################*/
    /*							MISC  					                          */

    #region Misc

    public void StopOceanSplashVFX()
    {
        oceanSplashScript.StopSplashParticleVFX();
    }

    public float GetNormalizedLife()
    {
        // Same fraction reported to the game controller, e.g. 0 after death.
        return actualLife / totalLife;
    }

    #endregion
    /*############################################################################*/
}
