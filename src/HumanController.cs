/*
 * Runs one shootable character, either an enemy or a hostage, from spawn through hits and death to
 * reuse. Awake caches scene objects and components, and builds per-bone collider and rigidbody
 * lists. Start then has enemies take a gun from the shared weapons pooler. Setting iSkipQueue or
 * calling StartPeriodicShoot starts an enemy's shooting coroutine: it counts down myShootTimer,
 * fires, and then refires every myShootingDelay seconds until the character dies. Every hit enters
 * through Animate with a body-part name, which applies damage and score through MasterController,
 * may pause shooting, and on death hands the bones to physics. ResetHuman and SleepOnPooler
 * restore or park the character for reuse.
 */
using UnityEngine;

using System.Collections;

using System.Collections.Generic;



public class HumanController : MonoBehaviour

{

    [SerializeField]

    int myCharactersOnEventIndexTime;

    [SerializeField]

    int myActiveCharactersIndexGame;

    public enum CharacterColliderSize

    {

        Standing,

        Crouching

    }



    public enum HumanType

    {

        Enemy,

        Hostage

    }



    public HumanType humanType;

    /// <summary>
    /// Enemies whose hit reaches the body-part switch die after a delay while shotsTaken is below
    /// this value, and at once when it is reached.
    /// </summary>
    int maxShotsTaken = 3;

    /// <summary>
    /// Current health. TakeDamage lowers it, and at zero or below an enemy hit becomes lethal.
    /// Example: with 2 life and 1 damage, a chest hit leaves 1 and a head hit (double damage)
    /// leaves 0.
    /// </summary>
    [SerializeField]

    int lifeAmount = 2;

    /// <summary>
    /// Maximum health, passed to the crosshair life bar. SetTotalLife clamps it to at least 2 and
    /// refills lifeAmount.
    /// </summary>
    [SerializeField]

    int totalLife = 2;

    /// <summary>
    /// Set from outside. Enemy paths call it without a null check, so it must be assigned before an
    /// enemy shoots or is hit.
    /// </summary>
    public CrosshairUI crosshairUI

    {

        get

        {

            return _crosshairUI;

        }

        set

        {

            _crosshairUI = value;

        }

    }

    /// <summary>
    /// Setting this to true starts the shooting coroutine at once; setting it to false does not
    /// stop it. While true, Explode and PauseShootRoutine treat this character as the crosshair
    /// owner, even when the game controller's active character is another one.
    /// </summary>
    public bool iSkipQueue

    {

        get

        {

            return _iSkipQueue;

        }

        set

        {

            _iSkipQueue = value;



            if (_iSkipQueue)

            {

                StartPeriodicShoot();

            }

        }

    }

    /// <summary>
    /// True from StartPeriodicShoot (enemies only) until an enemy takes a lethal hit.
    /// </summary>
    public bool GetActive

    {

        get

        {

            return active;

        }

    }

    /// <summary>
    /// Seconds between repeat shots after the first shot.
    /// </summary>
    float myShootingDelay = 5;

    /// <summary>
    /// Time DelayToDie waits before the ragdoll starts. Each body-part branch in Animate overwrites
    /// it (1, 1.2 or 1.6), and the special death sets it to 0.
    /// </summary>
    float maxSecondsToDie = 1.4f;

    /// <summary>
    /// Seconds from the start of PeriodicShootRoutine to the first shot. It is also handed to the
    /// crosshair as its countdown.
    /// </summary>
    float myShootTimer = 5;

    /// <summary>
    /// Seconds after ragdoll activation before delayTurnOffColliders freezes the bones. Only used
    /// when turnOffRagdollAfterDelay is set.
    /// </summary>
    float delayTurnOffRagdollPhysics = 6.0f;

    float myCameraAimTime = 2.0f;

    bool preservParentAfterRagdoll = false;

    bool turnOffRagdollAfterDelay = false;

    bool disappearActorAfterRagdollPhysicsStop = false;

    bool turnOffLimbCollisionAfterRagdollPhysicsStop = false;

    /// <summary>
    /// When set, each ragdoll bone gets an impulse of 1.5 times the root rigidbody's velocity,
    /// captured at the moment of death.
    /// </summary>
    [SerializeField]

    bool inertiaEnabled = false;

    /// <summary>
    /// One-shot flag. The next Animate call takes the falling-death branch and clears it.
    /// </summary>
    [SerializeField]

    bool dieSpecial = false;

    /// <summary>
    /// One-shot flag. After normal hit handling, Animate plays the falling sound and sets life to
    /// -3 instead of applying weapon force.
    /// </summary>
    [SerializeField]

    bool dieFalling = false;



    /// <summary>
    /// Bones, Colliders and Rigidbodies are read by the same index k. Setup appends to the last two
    /// lists, so the indices stay in step only if those lists start empty.
    /// </summary>
    [SerializeField]

    List<GameObject> Bones;

    [SerializeField]

    List<Collider> Colliders;

    [SerializeField]

    List<Rigidbody> Rigidbodies;

    [SerializeField]

    GameObject Body;

    [SerializeField]

    GameObject bodyCenter;

    [SerializeField]

    GameObject belly, neckBone;

    [SerializeField]

    GameObject GunSlot;

    [SerializeField]

    GameObject Head;

    [SerializeField]

    GameObject HandR;

    [SerializeField]

    GameObject ArmL;

    [SerializeField]

    GameObject ArmR;

    [SerializeField]

    GameObject ThighL;

    [SerializeField]

    GameObject ThighR;

    [SerializeField]

    GameObject Chest;



    [SerializeField]

    RuntimeAnimatorController controllerTemp;

    [SerializeField]

    Material blinkDamageMat, blinkDeathMat;

    bool active;

    GameObject AnimationCamera;

    GameObject CameraEnvironment;

    GameObject TargetRealtime;

    GameObject tempObject;

    GameObject Gun;

    /// <summary>
    /// Records the part hit on a special death.
    /// </summary>
    string bodyPartHitFirst;

    /// <summary>
    /// Set once an enemy's lethal hit has been counted with IncrementGangsters. After that, further
    /// enemy hits skip damage and counting. For hostages it is set only when the hostage is
    /// important.
    /// </summary>
    bool iRemovedEnemiesLeftToKill = false;

    bool calledSearchNextEnemyAlready = false;

    bool removedFromActionAlready = false;

    bool tookHandShot = false;

    /// <summary>
    /// While true, PeriodicShootRoutine waits one frame at a time at each of its checkpoints.
    /// </summary>
    bool shootRoutinePaused;

    /// <summary>
    /// dead is set at the end of Animate and by SleepOnPooler, and every shooting step checks it.
    /// </summary>
    bool dead, blockDisarm, blockHeadShot;

    bool _iSkipQueue = false;

    bool enemyTanker = false;

    bool suffering = false;

    /// <summary>
    /// i is a loop counter shared by every bone loop. count is Bones.Count, captured once in Awake.
    /// </summary>
    int i, count, blinkCount;

    /// <summary>
    /// layerActive is the TransparentFX layer and layerInactive is CharacterBody. Bones are moved
    /// between the two as colliders change state.
    /// </summary>
    int layerActive, layerInactive;

    int shotsTaken = 0;

    int myEventID;

    int blinkTimes;

    /// <summary>
    /// Passed to the game controller when the character is removed from action.
    /// </summary>
    float myDelayPosDeath;

    float secondsToDie = 0;

    float calculatedScore;

    /// <summary>
    /// TimerRunning advances timer each frame. PeriodicShootRoutine copies it into oldTimer so a
    /// restarted countdown can subtract the time already waited.
    /// </summary>
    float timer, shootTimerCalculation, shootingDelayCalculation;

    float myGivenScore, oldTimer;

    Rigidbody tempRigidbody, myRigidbody;

    Collider myCollider;

    SphereCollider neckSphereCollider;

    CapsuleCollider bellyCapsuleCollider, myChacarterCollider;

    /// <summary>
    /// Root velocity captured at death and used by SetColliders when inertia is enabled.
    /// </summary>
    Vector3 inertiaForce, tempVector3;

    Transform myTransform, mainCameraTransform;

    CharacterLookAtController characterLookAtControllerScript;

    HostageController myHostageController;

    GunSlot gunSlotScript;

    Animator myAnimator;

    [SerializeField]

    HumanAction myHumanAction;

    ExplodeParameters myExplodeParameters;

    SkinnedMeshRenderer bodySkinnedMeshRenderer;

    GameObject myGameObject;

    Material myInitialMaterial;

    CustomLOD myCustomLod;

    CrosshairUI _crosshairUI;

    /// <summary>
    /// Coroutine handles are kept so each routine can be stopped before it is restarted.
    /// </summary>
    IEnumerator timerRoutine, shootRoutine, blinkRoutine, turnOffCollidersRoutine;

    IEnumerator pauseShootRoutine;



    /// <summary>
    /// Runs before Start. It needs the Animator, Rigidbody, CapsuleCollider and
    /// CharacterLookAtController on this object, plus a main camera in the scene.
    /// </summary>
    void Awake()

    {

        AnimationCamera = GameObject.Find("Animation Camera");

        CameraEnvironment = GameObject.Find("Camera Environment");

        TargetRealtime = GameObject.Find("Target Realtime");

        layerInactive = LayerMask.NameToLayer("CharacterBody");

        layerActive = LayerMask.NameToLayer("TransparentFX");

        // Taken before Setup runs. Bones must keep this size, because every loop runs to count.
        count = Bones.Count;

        Setup();

        // Default parameters so the "explosion" branch can still read an object if
        // Animate("explosion") is called without going through Explode.
        myExplodeParameters = new ExplodeParameters();

        characterLookAtControllerScript = GetComponent<CharacterLookAtController>();

        myHostageController = GetComponent<HostageController>();

        myAnimator = GetComponent<Animator>();

        myRigidbody = GetComponent<Rigidbody>();

        myCollider = GetComponent<Collider>();

        neckSphereCollider = neckBone.GetComponent<SphereCollider>();

        bellyCapsuleCollider = belly.GetComponent<CapsuleCollider>();

        bodySkinnedMeshRenderer = Body.GetComponent<SkinnedMeshRenderer>();

        myCustomLod = Body.GetComponent<CustomLOD>();

        myTransform = GetComponent<Transform>();

        mainCameraTransform = Camera.main.GetComponent<Transform>();

        myGameObject = gameObject;

        myChacarterCollider = GetComponent<CapsuleCollider>();

    }



    /// <summary>
    /// Only enemies take a gun. Hostages keep Gun, gunSlotScript, tempObject and tempRigidbody
    /// null, which is why the gun code is guarded by humanType.
    /// </summary>
    void Start()

    {

        switch (humanType)

        {

            case HumanType.Enemy:

                StartCoroutine(WeaponsFromPooler());

                break;

            case HumanType.Hostage:

                break;

        }

    }

    /// <summary>
    /// Polls once per frame until the pooler reports it is populated, then takes a gun for GunSlot.
    /// tempObject holds the gun model and tempRigidbody its body; DisarmProcedure throws these and
    /// ResetGun puts them back.
    /// </summary>
    IEnumerator WeaponsFromPooler()

    {

        while (!MasterController.instance.EnemyWeaponsPooler.GetIsPopulated())

        {

            yield return null;

        }

        Gun = MasterController.instance.EnemyWeaponsPooler.GetPooledObject(GunSlot);

        gunSlotScript = Gun.GetComponent<GunSlot>();

        tempObject = gunSlotScript.GetGunModel();

        tempRigidbody = tempObject.GetComponent<Rigidbody>();

    }

    /// <summary>
    /// Turns bone colliders on (only if alive) on the CharacterBody layer, keeps them for two
    /// end-of-frame waits, then turns them off on the TransparentFX layer.
    /// </summary>
    IEnumerator BufferBodyColliders()

    {

        TurnBodyCollidersOn();

        yield return new WaitForEndOfFrame();

        yield return new WaitForEndOfFrame();

        TurnBodyCollidersOnOff(false);

    }

    /// <summary>
    /// Disables every bone collider for one frame, then re-enables them. The bones stay on the
    /// TransparentFX layer throughout.
    /// </summary>
    IEnumerator TurnOffOnBodyColliders()

    {

        for (i = 0; i < count; i++)

        {

            Bones[i].layer = layerActive;

            Colliders[i].enabled = false;

        }

        yield return null;

        for (i = 0; i < count; i++)

        {

            Bones[i].layer = layerActive;

            Colliders[i].enabled = true;

        }

    }

    /// <summary>
    /// Fills Colliders and Rigidbodies from the components on each bone. A missing bone is logged
    /// with this object's instance ID and gets nothing appended.
    /// </summary>
    void Setup()

    {

        for (i = 0; i < count; i++)

        {

            if (Bones[i])

            {

                Colliders.Add(Bones[i].GetComponent<Collider>());

                Rigidbodies.Add(Bones[i].GetComponent<Rigidbody>());

            }

            else

            {

                Debug.LogError("Missing Bones[" + i + "] from \"instanceID: " + gameObject.GetInstanceID() + "\"!");

            }

        }

    }

    /// <summary>
    /// Moves all bones to the TransparentFX layer and leaves the colliders as they are.
    /// </summary>
    void ChangeBonesLayerNotShootable()

    {

        for (i = 0; i < count; i++)

        {

            Bones[i].layer = layerActive;

        }

    }



    /// <summary>
    /// true puts the bones into ragdoll mode: TransparentFX layer, colliders on, gravity on,
    /// dynamic, plus the optional inertia impulse. For example, a root velocity of (2,0,0) gives
    /// each bone an impulse of (3,0,0). false returns the bones to the animated pose: CharacterBody
    /// layer, colliders off, kinematic and without gravity.
    /// </summary>
    void SetColliders(bool setActive)

    {

        if (setActive)

        {

            for (i = 0; i < count; i++)

            {

                Bones[i].layer = layerActive;

                Colliders[i].enabled = true;

                Rigidbodies[i].useGravity = true;

                Rigidbodies[i].isKinematic = false;

                if (inertiaEnabled)

                {

                    Rigidbodies[i].AddForce(inertiaForce * 1.5f, ForceMode.Impulse);

                }

            }

        }

        else

        {

            for (i = 0; i < count; i++)

            {

                Bones[i].layer = layerInactive;

                Colliders[i].enabled = false;

                Rigidbodies[i].useGravity = false;

                Rigidbodies[i].isKinematic = true;

            }

        }

    }

    /// <summary>
    /// true makes the bones dynamic and false makes them kinematic. It changes neither gravity nor
    /// colliders.
    /// </summary>
    public void SetKinematics(bool setActive)

    {

        if (setActive)

        {

            for (i = 0; i < count; i++)

            {

                Rigidbodies[i].isKinematic = false;

            }

        }

        else

        {

            for (i = 0; i < count; i++)

            {

                Rigidbodies[i].isKinematic = true;

            }

        }

    }



    /// <summary>
    /// The parameters are stored before Animate runs, because the "explosion" branch reads myRay
    /// and explosionForce from them. The crosshair is hidden only for an enemy that is the current
    /// crosshair owner.
    /// </summary>
    public void Explode(ExplodeParameters explodeParameters)

    {

        myExplodeParameters = explodeParameters;

        Animate("explosion");

        if (iSkipQueue || this.gameObject == MasterController.instance.GameController.GetActiveCharacter())

        {

            switch (humanType)

            {

                case HumanType.Enemy:

                    crosshairUI.SetCrosshairActive(false);

                    break;

                case HumanType.Hostage:

                    break;

                default:

                    break;

            }

        }

    }

    /// <summary>
    /// Central hit handler. An enemy loses life first. A non-lethal hit only blinks, may pause
    /// shooting, and returns. A lethal hit, or any hostage hit, falls through to the death
    /// handling. That handling applies score and multiplier changes for the part named by
    /// bodyPartHit, starts a delayed or immediate ragdoll, and submits myGivenScore to the game
    /// controller.
    /// </summary>
    public void Animate(string bodyPartHit)

    {

        switch (humanType)

        {

            case HumanType.Enemy:

                // Once the enemy's kill has been counted, later hits skip damage and go straight
                // to the death handling below.
                if (!iRemovedEnemiesLeftToKill)

                {

                    MasterController.instance.GameController.IncrementHits();

                    TakeDamage(MasterController.instance.ShotController.GetNormalBulletDamage(), bodyPartHit);

                    if (bodyPartHit != "head")

                    {

                        MasterController.instance.GameController.SetTrueNotAHeadshotKill();

                    }

                    // Lethal hit: counts the kill, hides the life bar, blinks 7 times with the
                    // death material, lets animation root motion move the body, and cancels any
                    // pending shoot pause.
                    if (GetLifeAmount() <= 0)

                    {

                        MasterController.instance.GameController.IncrementGangsters();

                        iRemovedEnemiesLeftToKill = true;

                        crosshairUI.SetLifeActive(false);

                        BlinkRenderer(blinkDeathMat, 7);

                        myAnimator.applyRootMotion = true;

                        active = false;

                        if (pauseShootRoutine != null)

                        {

                            StopCoroutine(pauseShootRoutine);

                        }

                    }

                    else

                    {

                        // Non-lethal hit: blinks 3 times. Unless the enemy is a tanker, it stops
                        // the action, freezes the root and pauses shooting for 2 seconds. The
                        // return means shotsTaken does not count this hit.
                        BlinkRenderer(blinkDamageMat, 3);

                        if (!enemyTanker)

                        {

                            myHumanAction.StopRoutine();

                            myAnimator.applyRootMotion = false;

                            myRigidbody.velocity = Vector3.zero;

                            PauseShoot(2f, bodyPartHit);

                        }

                        return;

                    }

                }

                break;

            case HumanType.Hostage:

                // Shooting a hostage costs 2000 points and one player life, and can trigger the
                // character-kill tutorial once.
                myGivenScore += -2000.0f;

                MasterController.instance.GameController.IncrementCivillians();

                MasterController.instance.GameController.LoseLife();

                MasterController.instance.UIController.MissLifeAnimation();

                MasterController.instance.GameController.SetTrueNotAHeadshotKill();

                if (MasterController.instance.TutorialsControllerRepository && MasterController.instance.TutorialsControllerRepository.GetShowRailsTutorials())

                {

                    if (TutorialsController.instance.SetPresentedTutorialsCustom((int)TutorialsIndex.CharacterKill))

                    {

                        MasterController.instance.GameController.TutorialPause();

                        TutorialsController.instance.ExecuteTutorialEventsCustom((int)TutorialsProperties.TutorialType.CharacterKill);

                    }

                }

                if (myHostageController.imImportant && !iRemovedEnemiesLeftToKill)

                {

                    iRemovedEnemiesLeftToKill = true;

                }

                break;

            default:

                break;

        }

        // For enemies this counts only lethal and post-kill hits, because non-lethal hits returned
        // above. For hostages it counts every hit.
        shotsTaken++;

        characterLookAtControllerScript.rotateCharacterToPlayer = false;

        characterLookAtControllerScript.DisableAIMLookAtPlayer();

        characterLookAtControllerScript.DisableHEADLookAtPlayer();

        myHumanAction.StopRoutine();

        // Special death: life is forced to -1, the falling animation plays at once
        // (maxSecondsToDie 0), the character leaves the action, and the root body becomes dynamic
        // without gravity and with its collider off. Scoring then depends on whether the hit was a
        // right-hand disarm, a headshot or a body shot. The method returns right after submitting
        // the score, so the body-part switch and force tail below are skipped.
        if (dieSpecial)

        {

            SetLifeAmount(-1);

            SoundController.instance.playEnemySuffering();

            dieSpecial = false;

            TurnBodyCollidersOnOff(false);

            characterLookAtControllerScript.rotateCharacterToPlayer = false;

            characterLookAtControllerScript.DisableAIMLookAtPlayer();

            characterLookAtControllerScript.DisableHEADLookAtPlayer();

            maxSecondsToDie = 0;

            myAnimator.SetTrigger(AnimatorStrings.hash_t_DIEFALLING);

            bodyPartHitFirst = bodyPartHit;

            StopPeriodicShoot();

            RemoveCharacterFromAction();

            ChangeBonesLayerNotShootable();

            myRigidbody.isKinematic = false;

            myRigidbody.useGravity = false;

            myCollider.enabled = false;

            switch (bodyPartHit)

            {

                case "hand_R":

                    MasterController.instance.GameController.ResetHeadshotMultiplier();

                    DisarmProcedure();

                    break;

                case "head":

                    if ((InventoryController.instance.GetBigHeadMode()))

                    {

                        MasterController.instance.GameController.ResetDisarmMultiplier();

                        BodyShotProcedure();

                    }

                    else

                    {

                        HeadshotProcedure();

                    }

                    break;

                default:

                    BodyShotProcedure();

                    break;

            }

            MasterController.instance.GameController.IncrementScore(myGivenScore);

            return;

        }



        // Per-part scoring and death timing for ordinary hits.
        switch (bodyPartHit)

        {

            // Enemy torso hit: 300 points. While shotsTaken is below maxShotsTaken and the enemy
            // is not yet dead, the ragdoll starts after 1 second; otherwise it starts at once.
            // Example: the first lethal chest hit has shotsTaken 1, so the enemy waits 1 second.
            case "chest":

            case "belly":

                MasterController.instance.GameController.ResetHeadshotMultiplier();

                MasterController.instance.GameController.ResetDisarmMultiplier();

                switch (humanType)

                {

                    case HumanType.Enemy:

                        maxSecondsToDie = 1f;

                        myGivenScore += 300f;

                        if (shotsTaken < maxShotsTaken)

                        {

                            ResetSecondsToDie();

                            if (!dead)

                            {

                                StartCoroutine(DelayToDie());

                            }

                            else

                            {

                                myGivenScore += 0;

                            }

                        }

                        else

                        {

                            myGivenScore += 0;

                            NormalDeath();

                        }

                        break;

                    case HumanType.Hostage:

                        NormalDeath();

                        break;

                    default:

                        break;

                }

                break;

            case "upper_arm_L":

            case "forearm_L":

            case "hand_L":

                MasterController.instance.GameController.ResetDisarmMultiplier();

                MasterController.instance.GameController.ResetHeadshotMultiplier();

                switch (humanType)

                {

                    case HumanType.Enemy:

                        maxSecondsToDie = 1.2f;

                        myGivenScore += 300f;

                        if (shotsTaken < maxShotsTaken)

                        {

                            ResetSecondsToDie();

                            if (!dead)

                            {

                                StartCoroutine(DelayToDie());

                            }

                            else

                            {

                                myGivenScore += 0;

                            }

                        }

                        else

                        {

                            myGivenScore += 0;

                            NormalDeath();

                        }

                        break;

                    case HumanType.Hostage:

                        NormalDeath();

                        break;

                    default:

                        break;

                }

                break;

            case "upper_arm_R":

            case "forearm_R":

                MasterController.instance.GameController.ResetDisarmMultiplier();

                MasterController.instance.GameController.ResetHeadshotMultiplier();

                switch (humanType)

                {

                    case HumanType.Enemy:

                        maxSecondsToDie = 1.2f;

                        myGivenScore += 300f;

                        if (shotsTaken < maxShotsTaken)

                        {

                            ResetSecondsToDie();

                            if (!dead)

                            {

                                StartCoroutine(DelayToDie());

                            }

                        }

                        else

                        {

                            NormalDeath();

                        }

                        break;

                    case HumanType.Hostage:

                        NormalDeath();

                        break;

                    default:

                        break;

                }

                break;

            // Right-hand shot on a living enemy: disarm (650 points plus multiplier), arm
            // animation, bones made unshootable, ragdoll after 1.6 seconds. On an enemy already
            // marked dead it adds 670 points and waits 1.2 seconds instead.
            case "hand_R":

                MasterController.instance.GameController.ResetHeadshotMultiplier();

                switch (humanType)

                {

                    case HumanType.Enemy:

                        ResetSecondsToDie();

                        if (!dead)

                        {

                            DisarmProcedure();

                            myAnimator.SetTrigger(AnimatorStrings.hash_t_DIEARMR);

                            ChangeBonesLayerNotShootable();

                            maxSecondsToDie = 1.6f;

                            StartCoroutine(DelayToDie());

                        }

                        else

                        {

                            MasterController.instance.GameController.ResetDisarmMultiplier();

                            myGivenScore += 670f;

                            maxSecondsToDie = 1.2f;

                            myAnimator.SetTrigger(AnimatorStrings.hash_t_DIEARMR);

                            StartCoroutine(DelayToDie());

                        }

                        break;

                    case HumanType.Hostage:

                        NormalDeath();

                        break;

                    default:

                        break;

                }

                break;

            // In big-head mode a head hit scores as a body shot; otherwise it scores as a
            // headshot. Either way the ragdoll starts at once, and two impulses throw bones 0 and
            // 2 away from the camera and upward. For example, bone 0 gets 25 along the camera's
            // forward and 37.5 upward, and bone 2 gets 94.5 forward and 52.5 upward.
            case "head":

                MasterController.instance.GameController.ResetDisarmMultiplier();

                switch (humanType)

                {

                    case HumanType.Enemy:

                        if ((InventoryController.instance.GetBigHeadMode()))

                        {

                            BodyShotProcedure();

                        }

                        else

                        {

                            HeadshotProcedure();

                        }

                        break;

                    case HumanType.Hostage:

                        break;

                    default:

                        break;

                }

                NormalDeath();

                Rigidbodies[0].AddForce(((mainCameraTransform.forward * 1) + (Vector3.up * 1.5f)) * 25, ForceMode.Impulse);

                Rigidbodies[2].AddForce(((mainCameraTransform.forward * 2.7f) + (Vector3.up * 1.5f)) * 35, ForceMode.Impulse);

                break;

            case "EnvironmentKill":

                MasterController.instance.GameController.ResetDisarmMultiplier();

                MasterController.instance.GameController.ResetHeadshotMultiplier();

                switch (humanType)

                {

                    case HumanType.Enemy:

                        myGivenScore += 650f;

                        if (dead)

                        {

                            myGivenScore += 0;

                        }

                        break;

                    case HumanType.Hostage:

                        break;

                    default:

                        break;

                }

                NormalDeath();

                break;

            // Enemies earn 650 points. The impulse on bone 2 is the ray direction times
            // explosionForce × 200, plus 100 upward; with explosionForce 1 that is 200 along the
            // ray.
            case "explosion":

                MasterController.instance.GameController.ResetDisarmMultiplier();

                MasterController.instance.GameController.ResetHeadshotMultiplier();

                switch (humanType)

                {

                    case HumanType.Enemy:

                        myGivenScore += 650f;

                        break;

                    case HumanType.Hostage:

                        break;

                    default:

                        break;

                }

                if (dead)

                {

                    myGivenScore += 0;

                }

                NormalDeath();

                Rigidbodies[2].AddForce((myExplodeParameters.myRay.direction * (myExplodeParameters.explosionForce * 200f)) + (Vector3.up * 100f), ForceMode.Impulse);

                break;

            // A single-space part name starts the ragdoll with no scoring and no multiplier reset.
            case " ":

                NormalDeath();

                break;

            // Any other part name resets both multipliers, gives an enemy 300 points, and starts
            // the ragdoll at once.
            default:

                MasterController.instance.GameController.ResetDisarmMultiplier();

                MasterController.instance.GameController.ResetHeadshotMultiplier();

                switch (humanType)

                {

                    case HumanType.Enemy:

                        myGivenScore += 300f;

                        NormalDeath();

                        break;

                    case HumanType.Hostage:

                        NormalDeath();

                        break;

                    default:

                        break;

                }

                if (dead)

                {

                    myGivenScore += 0;

                }

                break;

        }

        if (dieFalling)

        {

            SoundController.instance.playEnemyFalling();

            dieFalling = false;

            SetLifeAmount(-3);

        }

        else

        {

            // Weapons that add force push bone 0 along the camera's forward and upward by the shot
            // controller's amounts before the score is submitted.
            if (MasterController.instance.ShotController.GetWeaponAddForce())

            {

                SoundController.instance.playEnemySuffering();

                Rigidbodies[0].AddForce(mainCameraTransform.forward * MasterController.instance.ShotController.GetForceFoward() + (Vector3.up * MasterController.instance.ShotController.GetForceUp()), ForceMode.Impulse);

                MasterController.instance.GameController.IncrementScore(myGivenScore);

            }

            else

            {

                MasterController.instance.GameController.IncrementScore(myGivenScore);

            }

        }

        // Clearing the score makes the next hit start from zero. Setting dead stops later shooting
        // and changes how later hand shots are scored.
        myGivenScore = 0;

        dead = true;

    }



    /// <summary>
    /// Uses the disarm multiplier before raising it, so with multiplier 2 the score is 650 + 40 =
    /// 690. The gun model is moved under the garbage transform, made dynamic with gravity, and
    /// thrown. The impulse is a random 2 to 3 times (camera forward + 3.4 up + character right),
    /// and the torque multiplier is a random integer from 2 to 7.
    /// </summary>
    void DisarmProcedure()

    {

        SetColliders(false);

        MasterController.instance.SlowMotionController.DoSlowMotion();

        myGivenScore += 650f + (MasterController.instance.GameController.GetDisarmMultiplier() * 20);

        MasterController.instance.GameController.IncrementDisarms();

        MasterController.instance.GameController.RaiseDisarmMultiplier();

        gunSlotScript.StartTrail();

        gunSlotScript.SetCollidersActive(true);

        gunSlotScript.SetBlobShadowActive(true);

        tempObject.transform.parent = MasterController.instance.NullParentController.GetBrokenGarbageTransform();

        FocusCameraOnObject(tempObject);

        tempRigidbody.WakeUp();

        tempRigidbody.isKinematic = false;

        tempRigidbody.useGravity = true;

        tempRigidbody.AddForce(((mainCameraTransform.forward + (Vector3.up * 3.4f) + myTransform.right) * Random.Range(2f, 3f)), ForceMode.Impulse);

        tempRigidbody.AddTorque(((mainCameraTransform.forward + Vector3.up) * Random.Range(2, 8)), ForceMode.Impulse);

    }

    /// <summary>
    /// Adds 500 points, counts the headshot, then raises the headshot multiplier.
    /// </summary>
    void HeadshotProcedure()

    {

        myGivenScore += 500f + (MasterController.instance.GameController.GetHeadshotMultiplier() * 0f);

        MasterController.instance.GameController.IncrementHeadshots();

        MasterController.instance.GameController.RaiseHeadshotMultiplier();

    }

    /// <summary>
    /// A body shot breaks both combos and adds 300 points.
    /// </summary>
    void BodyShotProcedure()

    {

        MasterController.instance.GameController.ResetHeadshotMultiplier();

        MasterController.instance.GameController.ResetDisarmMultiplier();

        myGivenScore += 300f;

    }

    void FocusCameraOnObject(GameObject obj)

    {

    }

    /// <summary>
    /// The character leaves the action at once. The loop then adds the frame time at each end of
    /// frame until maxSecondsToDie is reached; at 60 fps, 1.2 seconds takes about 72 frames. Runs
    /// that overlap share secondsToDie, so starting one restarts the wait for all of them.
    /// </summary>
    IEnumerator DelayToDie() //normal kill

    {

        RemoveCharacterFromAction();

        ResetSecondsToDie();

        while (secondsToDie < maxSecondsToDie)

        {

            yield return new WaitForEndOfFrame();

            secondsToDie += Time.deltaTime;

        }

        ActivateRagdoll();

        yield return null;

    }



    void ResetSecondsToDie()

    {

        secondsToDie = 0;

    }



    /// <summary>
    /// Immediate death: stops the LOD routine, forces the low mesh, leaves the action, and starts
    /// the ragdoll in the same frame.
    /// </summary>
    public void NormalDeath() //killed by bullets..

    {

        myCustomLod.StopMyRoutine();

        myCustomLod.SetLowMesh();

        RemoveCharacterFromAction();

        ActivateRagdoll();

    }



    /// <summary>
    /// Enemy only, since hostages have no gun. It stops the thrown model, makes it kinematic, and
    /// puts it back at the gun's local origin.
    /// </summary>
    void ResetGun()

    {

         if (humanType == HumanType.Enemy)

        {

            tempRigidbody.velocity = Vector3.zero;

            tempRigidbody.Sleep();

            tempRigidbody.isKinematic = true;

            tempRigidbody.useGravity = false;

            tempObject.transform.parent = Gun.transform;

            tempObject.transform.localPosition = Vector3.zero;

            tempObject.transform.localRotation = Quaternion.identity;

            gunSlotScript.SetBlobShadowActive(false);

        }

    }



    /// <summary>
    /// Defers SetColliders until the end of the current frame.
    /// </summary>
    IEnumerator WaitSetColliders(bool condition)

    {

        yield return new WaitForEndOfFrame();

        SetColliders(condition);

    }



    /// <summary>
    /// Runs once per life, guarded by removedFromActionAlready, which ResetHuman clears. It informs
    /// the game controller and the target follower, stops the action routine, and hides an enemy's
    /// crosshair.
    /// </summary>
    public void RemoveCharacterFromAction()

    {

        if (!removedFromActionAlready)

        {

            removedFromActionAlready = true;

            MasterController.instance.GameController.RemoveActiveCharacter(gameObject, myDelayPosDeath);

            MasterController.instance.GameController.IWillShootNoMore(gameObject);

            MasterController.instance.TargetRealtimeFollow.SearchNextEnemy();

            myHumanAction.StopRoutine();

            switch (humanType)

            {

                case HumanType.Enemy:

                    crosshairUI.SetCrosshairActive(false, 0, this);

                    break;

                default:

                    break;

            }

        }

    }



    /// <summary>
    /// The velocity is read before TurnOffCharacterCollider makes the root kinematic, so the
    /// inertia impulse can use it. The animator is disabled so it no longer drives the bones. The
    /// neck and belly colliders are enabled around SetColliders and end disabled. Unless told to
    /// keep its parent, the body is moved under the null parent, and an optional delayed freeze
    /// replaces any earlier one.
    /// </summary>
    public void ActivateRagdoll()

    {

        inertiaForce = myRigidbody.velocity;

        TurnOffCharacterCollider();



        myAnimator.enabled = false;

        TurnOnNeckAndBelly();

        SetColliders(true);

        TurnOffNeckAndBelly();

        if (!preservParentAfterRagdoll)

        {

            myTransform.parent = MasterController.instance.NullParentController.GetTransform();

        }

        if (turnOffRagdollAfterDelay)

        {

            if (turnOffCollidersRoutine != null)

            {

                StopCoroutine(turnOffCollidersRoutine);

            }

            turnOffCollidersRoutine = delayTurnOffColliders();

            StartCoroutine(turnOffCollidersRoutine);

        }

    }



    /// <summary>
    /// After the delay, the bones are frozen. If requested, their colliders are switched off, which
    /// also moves them to CharacterBody. Disappearing toggles the renderer 4 times, each state held
    /// for 3 end-of-frame waits; because the count is even, the renderer ends as it started before
    /// the object is deactivated.
    /// </summary>
    IEnumerator delayTurnOffColliders()

    {

        yield return new WaitForSeconds(delayTurnOffRagdollPhysics);

        SetKinematics(false);

        if (turnOffLimbCollisionAfterRagdollPhysicsStop)

        {

            SetColliders(false);

        }

        if (disappearActorAfterRagdollPhysicsStop)

        {

            for (blinkTimes = 0; blinkTimes < 4; blinkTimes++)

            {

                bodySkinnedMeshRenderer.enabled = !bodySkinnedMeshRenderer.enabled;



                yield return new WaitForEndOfFrame();

                yield return new WaitForEndOfFrame();

                yield return new WaitForEndOfFrame();

            }

            myGameObject.SetActive(false);

        }

    }



    /// <summary>
    /// Parks the character under the FX pooler at its local origin. It marks the character dead so
    /// no shot fires, resets the animator controller, and disables the animator.
    /// </summary>
    public void SleepOnPooler()

    {

        dead = true;

        characterLookAtControllerScript.rotateCharacterToPlayer = false;

        characterLookAtControllerScript.DisableAIMLookAtPlayer();

        characterLookAtControllerScript.DisableHEADLookAtPlayer();

        TurnOffCharacterCollider();

        transform.parent = MasterController.instance.ShotController.FXPoolerObj.transform;

        transform.localPosition = Vector3.zero;

        transform.localRotation = Quaternion.identity;

        ResetAnimator();

        myAnimator.enabled = false;

    }



    /// <summary>
    /// Clears per-life state for reuse. Life is not refilled here; SetTotalLife does that. Setting
    /// iSkipQueue to false does not start shooting. Enemies get a reset trigger, a random aim type
    /// of 0 or 1, and the standing pose. StopAllCoroutines runs last and cancels any shooting,
    /// pause, blink, delayed-death or timer routine still running.
    /// </summary>
    public void ResetHuman()

    {

        myGivenScore = 0;

        shotsTaken = 0;

        timer = 0;

        oldTimer = 0;

        secondsToDie = 0;

        shootRoutinePaused = false;

        dead = false;

        suffering = false;

        tookHandShot = false;

        calledSearchNextEnemyAlready = false;

        removedFromActionAlready = false;

        iRemovedEnemiesLeftToKill = false;

        ResetGun();

        TurnOnCharacterCollider();

        StopTimer();

        myAnimator.enabled = true;

        iSkipQueue = false;

        SetColliders(false);

        switch (humanType)

        {

            case HumanType.Enemy:

                myAnimator.SetBool(AnimatorStrings.hash_b_Reseting, true);

                myAnimator.SetTrigger(AnimatorStrings.hash_t_RESET);

                myAnimator.SetBool(AnimatorStrings.hash_b_Reseting, false);

                myAnimator.SetFloat(AnimatorStrings.hash_f_AimType, Random.Range(0, 2));

                myAnimator.SetFloat(AnimatorStrings.hash_f_StandOrDuck, 0);

                gunSlotScript.SetCollidersActive(false);

                break;

            case HumanType.Hostage:

                break;

            default:

                break;

        }

        StopAllCoroutines();

    }



    /// <summary>
    /// Clearing the controller and assigning it again rebinds the animator, which drops its current
    /// state and parameters.
    /// </summary>
    public void ResetAnimator()

    {

        myAnimator.runtimeAnimatorController = null;

        myAnimator.runtimeAnimatorController = controllerTemp;

    }

    /// <summary>
    /// Enables bone colliders on the CharacterBody layer, but only while the character is alive.
    /// </summary>
    public void TurnBodyCollidersOn()

    {

        if (!dead)

        {

            for (i = 0; i < count; i++)

            {

                Bones[i].layer = layerInactive;

                Colliders[i].enabled = true;

            }

        }

    }

    /// <summary>
    /// Unlike TurnBodyCollidersOn, this always uses the TransparentFX layer and ignores dead.
    /// </summary>
    public void TurnBodyCollidersOnOff(bool newState)

    {

        for (i = 0; i < count; i++)

        {

            Bones[i].layer = layerActive;

            Colliders[i].enabled = newState;

        }

    }

    /// <summary>
    /// Once the root speed drops below 0.005, it freezes the root and disables its collider.
    /// CancelInvoke then stops every pending Invoke on this component.
    /// </summary>
    void VelocityTurnOffCharacterCollider()

    {

        if (myRigidbody.velocity.magnitude < 0.005f)

        {

            myRigidbody.isKinematic = true;

            myCollider.enabled = false;

            CancelInvoke();

        }

    }

    void TurnOnCharacterCollider()

    {

        myRigidbody.isKinematic = false;

        myCollider.enabled = true;

    }

    void TurnOffCharacterCollider()

    {

        myRigidbody.isKinematic = true;

        myCollider.enabled = false;

    }

    /// <summary>
    /// Reports a shot to the game controller, but only for a living enemy.
    /// </summary>
    void Shoot()

    {

        if (!dead && humanType != HumanType.Hostage)

        {

            MasterController.instance.GameController.EnemyShot(myGameObject);

        }

    }

    /// <summary>
    /// Makes no checks of its own; the loop in PeriodicShootRoutine checks dead and hostage before
    /// calling it.
    /// </summary>
    void ShootAgain()

    {

        MasterController.instance.GameController.EnemyShot(myGameObject);

    }

    public void SetShootingDelay(float shootingDelay)

    {

        myShootingDelay = shootingDelay;

    }

    /// <summary>
    /// Head hits do double damage and right-hand hits five times damage; the cast truncates toward
    /// zero. Explosions and environment kills set life straight to -1. Example: 2 life and 1 damage
    /// on the right hand gives -3. The crosshair life bar then shows the new value.
    /// </summary>
    void TakeDamage(int damageAmount, string bodyPartHit)

    {

        switch (bodyPartHit)

        {

            case "head":

                SetLifeAmount((int)(GetLifeAmount() - (damageAmount * 2.0f)));

                break;

            case "hand_R":

                SetLifeAmount((int)(GetLifeAmount() - (damageAmount * 5.0f)));

                break;

            case "explosion":

            case "EnvironmentKill":

                SetLifeAmount(-1);

                break;

            default:

                SetLifeAmount(GetLifeAmount() - damageAmount);

                break;

        }

        crosshairUI.SetLifeActive(true, totalLife, lifeAmount, 1f);

    }

    /// <summary>
    /// Restarts the pause, so a second hit during a pause begins a new full pause.
    /// </summary>
    void PauseShoot(float seconds, string bodyPartHit)

    {

        if (pauseShootRoutine != null)

        {

            StopCoroutine(pauseShootRoutine);

        }

        pauseShootRoutine = PauseShootRoutine(seconds, bodyPartHit);

        StartCoroutine(pauseShootRoutine);

    }



    /// <summary>
    /// Sets the pause flag, which holds PeriodicShootRoutine at its next checkpoint, and plays a
    /// hit reaction for the part. If this character owns the crosshair, the crosshair and the
    /// shooting routine are stopped. With 2 seconds, the aim trigger fires at 1 second and shooting
    /// restarts at 2 seconds.
    /// </summary>
    IEnumerator PauseShootRoutine(float seconds, string bodyPartHit)

    {

        shootRoutinePaused = true;

        switch (bodyPartHit)

        {

            case "upper_arm_L":

            case "forearm_L":

            case "hand_L":

                myAnimator.SetTrigger(AnimatorStrings.hash_t_DIEARML);

                break;

            case "upper_arm_R":

            case "forearm_R":

            case "hand_R":

                myAnimator.SetTrigger(AnimatorStrings.hash_t_DIEARMR);

                break;

            case "chest":

            default:

                myAnimator.SetTrigger(AnimatorStrings.hash_t_DIECHEST);

                break;

        }

        if (iSkipQueue || MasterController.instance.GameController.GetActiveCharacter() == myGameObject)

        {

            crosshairUI.CrosshairPause();

            StopPeriodicShoot();

        }

        suffering = true;

        yield return new WaitForSeconds(seconds * 0.5f);

        myAnimator.SetTrigger(AnimatorStrings.hash_t_AIM);

        yield return new WaitForSeconds(seconds * 0.5f);

        suffering = false;

        if (iSkipQueue || MasterController.instance.GameController.GetActiveCharacter() == myGameObject)

        {

            crosshairUI.CrosshairResume();

            // Starts a fresh PeriodicShootRoutine. Because timer kept its count when the old one
            // stopped, the new countdown waits only what remained. Example: with myShootTimer 5
            // and a hit 3 seconds in, the wait is 2 seconds.
            StartPeriodicShoot();

        }

        shootRoutinePaused = false;

    }

    /// <summary>
    /// Enemies only. It does not stop an earlier shootRoutine, and shootRoutine afterwards refers
    /// to the newest one.
    /// </summary>
    public void StartPeriodicShoot()

    {

        switch (humanType)

        {

            case HumanType.Enemy:

                active = true;

                shootRoutine = PeriodicShootRoutine();

                StartCoroutine(shootRoutine);

                break;

            case HumanType.Hostage:

                break;

            default:

                break;

        }

    }

    /// <summary>
    /// Stops the shooting routine and the timer. timer keeps its value so a restart can subtract
    /// it.
    /// </summary>
    void StopPeriodicShoot()

    {

        if (shootRoutine != null)

        {

            StopCoroutine(shootRoutine);

        }

        StopTimer();

    }



    public void SetInitialMaterial(Material newMaterial)

    {

        myInitialMaterial = newMaterial;

    }

    /// <summary>
    /// Stops any blink in progress, so a death blink replaces a damage blink.
    /// </summary>
    void BlinkRenderer( Material blinkMat, int blinkTimes)

    {

        if (blinkRoutine != null)

        {

            StopCoroutine(blinkRoutine);

        }

        blinkRoutine = BlinkRendererRoutine(blinkMat, blinkTimes);

        StartCoroutine(blinkRoutine);

    }

    /// <summary>
    /// Each blink shows blinkMat for two end-of-frame waits, then myInitialMaterial for two more; 3
    /// blinks take about 12 frames. myInitialMaterial must be set through SetInitialMaterial,
    /// because it is what gets restored.
    /// </summary>
    IEnumerator BlinkRendererRoutine(Material blinkMat, int blinkTimes)

    {

        for (blinkCount = 0; blinkCount < blinkTimes; blinkCount++)

        {

            bodySkinnedMeshRenderer.sharedMaterial = blinkMat;

            yield return new WaitForEndOfFrame();

            yield return new WaitForEndOfFrame();

            bodySkinnedMeshRenderer.sharedMaterial = myInitialMaterial;

            yield return new WaitForEndOfFrame();

            yield return new WaitForEndOfFrame();

        }

    }





    //////////////////////timer

    void StartTimer()

    {

        // Stopping first keeps only one timer counting.
        StopTimer();

        timerRoutine = TimerRunning();

        StartCoroutine(timerRoutine);

    }

    void StopTimer()

    {

        if (timerRoutine != null)

        {

            StopCoroutine(timerRoutine);

        }

    }

    IEnumerator TimerRunning()

    {

        // Counts elapsed seconds from zero, one frame at a time, until stopped.
        timer = 0;

        while (true)

        {

            timer += Time.deltaTime;

            yield return null;

        }

    }



    /// <summary>
    /// Shows the crosshair countdown if it is hidden, and waits out any pause. It then waits
    /// myShootTimer minus the time already counted and plays the first shot, with the hit reported
    /// 0.05 seconds later. After that it loops: wait myShootingDelay, fire, and report 0.05 seconds
    /// later. The loop ends only when the character is dead or a hostage. Each pause check waits
    /// one frame at a time while shootRoutinePaused is set.
    /// </summary>
    IEnumerator PeriodicShootRoutine()

    {

        if (!crosshairUI.isActive)

        {

            crosshairUI.SetCrosshairActive(true, GetMyShootTimer(), this);

        }

        while (shootRoutinePaused)

        {

            yield return null;

        }

        // oldTimer takes the count left over from a stopped run before StartTimer resets timer to
        // zero.
        oldTimer = timer;

        StartTimer();

        yield return new WaitForSeconds(myShootTimer - oldTimer);

        oldTimer = 0;

        StopTimer();

        while (shootRoutinePaused)

        {

            yield return null;

        }

        if (!dead)

        {

            myAnimator.SetBool(AnimatorStrings.hash_b_Aiming, false);

            myAnimator.SetBool(AnimatorStrings.hash_b_Shooting, true);

            gunSlotScript.GunFireShoot();

            SoundController.instance.playEnemyPistol();

        }

        while (shootRoutinePaused)

        {

            yield return null;

        }

        yield return new WaitForSeconds(0.05f);

        while (shootRoutinePaused)

        {

            yield return null;

        }

        if (!dead)

        {

            Shoot();

        }



        while (true)

        {

            while (shootRoutinePaused)

            {

                yield return null;

            }

            yield return new WaitForSeconds(myShootingDelay);

            while (shootRoutinePaused)

            {

                yield return null;

            }



            if (!dead && humanType != HumanType.Hostage)

            {

                myAnimator.SetTrigger(AnimatorStrings.hash_t_SHOOTAGAIN);

                gunSlotScript.GunFireShoot();

                SoundController.instance.playEnemyPistol();

                yield return new WaitForSeconds(0.05f);

                if (!dead)

                {

                    ShootAgain();

                }

            }

            else

            {

                break;

            }

        }

    }

    void TurnOffNeckAndBelly()

    {

        neckSphereCollider.enabled = false;

        bellyCapsuleCollider.enabled = false;

    }

    void TurnOnNeckAndBelly()

    {

        neckSphereCollider.enabled = true;

        bellyCapsuleCollider.enabled = true;

    }

    public float CalculateScore()

    {

        calculatedScore = 100f;

        return calculatedScore;

    }

    public bool GetHumanIsDead()

    {

        return dead;

    }

    public void SetHumanIsDead(bool newState)

    {

        dead = newState;

    }



    public void SetDelayPosDeath(float seconds)

    {

        myDelayPosDeath = seconds;

    }



    public float GetDelayPosDeath()

    {

        return myDelayPosDeath;

    }



    /// <summary>
    /// Values below 2 are raised to 2, so SetTotalLife(1) gives 2. Health is refilled to the new
    /// total.
    /// </summary>
    public void SetTotalLife(int value)

    {

        if (value < 2)

        {

            value = 2;

        }

        totalLife = value;

        lifeAmount = totalLife;

    }

    public int GetTotalLife()

    {

        return totalLife;

    }

    void SetLifeAmount(int value)

    {

        lifeAmount = value;

    }

    public int GetLifeAmount()

    {

        return lifeAmount;

    }



    public void setMaxShotsTaken(int value)

    {

        maxShotsTaken = 1;

    }

    public void SetMyShootTimer(float value)

    {

        myShootTimer = value;

    }

    public float GetMyShootTimer()

    {

        return myShootTimer;

    }



    public Rigidbody GetMyRigidbody()

    {

        return myRigidbody;

    }

    public Collider GetMyCollider()

    {

        return myCollider;

    }

    public CustomLOD GetMyCustomLOD()

    {

        return myCustomLod;

    }

    public Transform GetMyTransform()

    {

        return myTransform;

    }

    public Animator GetMyAnimator()

    {

        return myAnimator;

    }

    public SkinnedMeshRenderer GetMyBodyRenderer()

    {

        return bodySkinnedMeshRenderer;

    }

    public void SetTurnOffRagdollAfterDelay(bool condition)

    {

        turnOffRagdollAfterDelay = condition;

    }

    public void SetPreservParentAfterRagdoll(bool condition)

    {

        preservParentAfterRagdoll = condition;

    }

    public void SetDelayTurnOffRagdollPhysics(float value)

    {

        delayTurnOffRagdollPhysics = value;

    }



    public void SetDisappearActorAfterRagdollPhysicsStop(bool condition)

    {

        disappearActorAfterRagdollPhysicsStop = condition;

    }



    public void SetTurnOffCollidersAfterPhysicsStop(bool condition)

    {

        turnOffLimbCollisionAfterRagdollPhysicsStop = condition;

    }

    public void SetMyCameraAimTime(float value)

    {

        myCameraAimTime = value;

    }

    public float GetMyCameraAimTime()

    {

        return myCameraAimTime;

    }

    public void SetTanker(bool condition)

    {

        enemyTanker = condition;

    }

    public void SetUseGravity(bool condition)

    {

        myRigidbody.useGravity = condition;

    }

    /// <summary>
    /// Only the height and the y of the center change: 1.72 and 0.81 when standing, 1.33 and 0.61
    /// when crouching. x and z of the center are kept.
    /// </summary>
    public void SetCharacterColliderSize(CharacterColliderSize colliderSize)

    {

        switch (colliderSize)

        {

            case CharacterColliderSize.Standing:

                myChacarterCollider.height = 1.72f;

                tempVector3 = myChacarterCollider.center;

                tempVector3.y = 0.81f;

                myChacarterCollider.center = tempVector3;

                break;

            case CharacterColliderSize.Crouching:

                myChacarterCollider.height = 1.33f;

                tempVector3 = myChacarterCollider.center;

                tempVector3.y = 0.61f;

                myChacarterCollider.center = tempVector3;

                break;

            default:

                break;

        }

    }

    public void SetDieSpecial(bool newState)

    {

        dieSpecial = newState;

    }



    public void SetDieFalling(bool newState)

    {

        dieFalling = newState;

    }



    public GameObject GetBodyCenter()

    {

        return bodyCenter;

    }

    public GameObject GetHead()

    {

        return Head;

    }

    public GameObject GetHandR()

    {

        return HandR;

    }

    public GameObject GetArmL()

    {

        return ArmL;

    }

    public GameObject GetArmR()

    {

        return ArmR;

    }



    public GameObject GetThighL()

    {

        return ThighL;

    }



    public GameObject GetThighR()

    {

        return ThighR;

    }



    public GameObject GetChest()

    {

        return Chest;

    }

    /// <summary>
    /// Looks the component up on every call.
    /// </summary>
    public BoxCollider GetHandRCollider()

    {

        return HandR.GetComponent<BoxCollider>();

    }

    public void SetBlockDisarm(bool newState)

    {

        blockDisarm = newState;

    }

    public void SetBlockHeadShot(bool newState)

    {

        blockHeadShot = newState;

    }



    /// <summary>
    /// World-space center of the body renderer's bounds.
    /// </summary>
    public Vector3 GetBoundsCenter()

    {

        return GetMyBodyRenderer().bounds.center;

    }



    public Vector3 GetChestCenter()

    {

        return Chest.transform.position;

    }

    public bool IsSuffering()

    {

        return suffering;

    }



    public void SetEventID(int eventID)

    {

        myEventID = eventID;

    }

    public int GetEventID()

    {

        return myEventID;

    }

}
