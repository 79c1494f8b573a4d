/*
 * Relays cutscene commands to global singletons, mostly the subsystems of
 * MasterController.instance, plus SoundController, FXLoadingAnimationController and
 * GlobalLightController. It also owns per-cutscene arrays (cameras, teleport pairs, animatable
 * objects, cloths and object activators) that index arguments select from by position. Awake
 * resets the field of view and sets a boss-scene flag from the active scene's name. In play mode,
 * Start guarantees at least one clip and hands clip 0 to TimeController as the main animation.
 * Unless the boss flag is set, Update pushes a field of view every frame: in play mode through
 * LookAtTargetPLAY, in edit mode directly onto the main camera. SetCutsceneReferences can swap
 * four of the arrays at runtime.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using DraveZo;

[ExecuteInEditMode]
public class TimeControllerHeaders : MonoBehaviour
{
    [SerializeField] bool overrideFOV;
    [SerializeField] Animation animationCamera;
    [SerializeField] AnimationClip[] sceneAnimations;
    [SerializeField] Transform[] cutsceneCameras;
    /// <summary>
    /// Read by position in ExecuteTeleport and ExecuteTeleportMaintainPosition.
    /// </summary>
    [SerializeField] TeleportParameters[] cutsceneTeleports;
    [SerializeField] GameObject[] ObjectsToAnimate;
    [SerializeField] Cloth[] clothsToReset;
    /// <summary>
    /// Indexed by ActivateObject, DeactivateObject and DestroyObject. SetCutsceneReferences leaves
    /// this array as it is.
    /// </summary>
    [SerializeField] TimelineObjectActivator[] timelineObjectActivators;
    [Range(0.1f, 120)][SerializeField] float newFieldOfView = 45;
    private Camera mainCamera;
    /// <summary>
    /// Counts calls to OpenFirstGate. Nothing here resets it.
    /// </summary>
    private int inputToProceed = 0;
    /// <summary>
    /// Passed as the second argument to CameraShake.Use. It stays 0 until SetShakeAmount runs, and
    /// that method never stores a value of 0 or below.
    /// </summary>
    private float shakeAmount = 0;
    bool isBossScene = false;
    int currentAnimation = 0;

    [Range(0f, 1f)][SerializeField] float newBGMVolume = 1;
    float oldBGMVolume = 1;

    [Range(0.01f, 1f)] float newBgmFadeSmoothness = 0.04f;


    /// <summary>
    /// GetMainAnimation reads this slot. With the default value of 1, sceneAnimations needs at
    /// least two clips, which the one-clip fallback in Start does not provide.
    /// </summary>
    [SerializeField] int mainAnimationIndex = 1;

    /// <summary>
    /// Serializable so that cutsceneTeleports can be edited as an array in the inspector.
    /// </summary>
    [Serializable]
    public struct TeleportParameters
    {
        public bool changeParent;
        public Transform subject, target;
    }

    float initialFOV = 45;

    void Awake()
    {
        initialFOV = 45;
        newFieldOfView = 45;
        // Contains matches a substring, so any active scene whose name includes this marker sets
        // the flag. The flag is set only here and is never cleared.
        if (SceneManager.GetActiveScene().name.Contains("C1_A6"))
        {
            isBossScene = true;
        }
    }

    void Start()
    {
        // Camera.main is looked up once here. The edit-mode branch of Update depends on this
        // cached value.
        mainCamera = Camera.main;

        if (Application.isPlaying)
        {
            // A null array and an empty array both fall back to the default clip of the Animation
            // component on this GameObject, so that component must be present.
            if (sceneAnimations == null)
            {
                sceneAnimations = new AnimationClip[1];
                sceneAnimations[0] = GetComponent<Animation>().clip;
            }

            if (sceneAnimations.Length == 0)
            {
                sceneAnimations = new AnimationClip[1];
                sceneAnimations[0] = GetComponent<Animation>().clip;
            }

            // SetNewAnimation also calls TimeController.SetMainAnimation, so
            // MasterController.instance must already exist when Start runs in play mode.
            SetNewAnimation(0);
        }
    }



    void Update()
    {
        // A boss scene skips all field-of-view handling, in edit mode as well as in play mode.
        if (isBossScene == false)
        {
            if (overrideFOV == true)
            {
                // These calls repeat every frame rather than once on a change, so the chosen zoom
                // state and default FOV are reapplied continuously while the component runs.
                if (Application.isPlaying)
                {
                    MasterController.instance.LookAtTargetPLAY.TurnOnAnimationZoom();
                    MasterController.instance.LookAtTargetPLAY.SetDefaultFOV(newFieldOfView);
                }
                else
                {
                    mainCamera.fieldOfView = newFieldOfView;
                }
            }
            else
            {
                if (Application.isPlaying)
                {
                    // When the override is off, play mode restores initialFOV, which Awake fixed
                    // at 45, before turning animation zoom off.
                    MasterController.instance.LookAtTargetPLAY.SetDefaultFOV(initialFOV);
                    MasterController.instance.LookAtTargetPLAY.TurnOffAnimationZoom();
                }
                else
                {
                    // Edit mode writes newFieldOfView in both branches, so overrideFOV only
                    // matters in play mode.
                    mainCamera.fieldOfView = newFieldOfView;
                }
            }
        }
    }

    // Empty method
    public void None(string placeholderFor)
    {
    }

    public void AllowShooting()
    {
        MasterController.instance.TimeController.AllowShooting();
    }

    public void AnimationPause()
    {
        MasterController.instance.TimeController.PauseAnimation();
    }

    public void AnimationUnpause()
    {
        MasterController.instance.TimeController.UnpauseAnimation();
    }

    public void AnimationPauseConditional()
    {
        MasterController.instance.TimeController.AnimationPauseConditional();
    }

    public void AnimateObject(int index)
    {
        // The null check only handles empty slots. The index must still be within
        // ObjectsToAnimate, and the object needs an Animator.
        if (ObjectsToAnimate[index] != null)
        {
            ObjectsToAnimate[index].GetComponent<Animator>().SetTrigger(AnimatorStrings.hash_t_ANIMATE);
        }
        else
        {
            Debug.LogError("[TimeControllerHeaders]: Invalid index parameter: \"" + index + "\" on \"AnimateObject(index)\"");
        }
    }

    public void AnimateObjectCode(int index)
    {
        // SendMessage calls a method named "Action" on the object's components.
        // DontRequireReceiver keeps Unity silent when none of them has one.
        ObjectsToAnimate[index].SendMessage("Action", SendMessageOptions.DontRequireReceiver);
    }

    public void ActivateObject(int index)
    {
        // An index at or beyond Length logs an error. An empty slot inside the range is skipped
        // without a log.
        if (index < timelineObjectActivators.Length)
        {
            if (timelineObjectActivators[index] != null)
            {
                timelineObjectActivators[index].Activate();
            }
        }
        else
        {
            Debug.LogError("[TimeControllerHeaders]: Invalid index parameter: \"" + index + "\" on \"ActivateObject(index)\"");
        }
    }

    public void DeactivateObject(int index)
    {
        if (index < timelineObjectActivators.Length)
        {
            if (timelineObjectActivators[index] != null)
            {
                timelineObjectActivators[index].Deactivate();
            }
        }
        else
        {
            Debug.LogError("[TimeControllerHeaders]: Invalid index parameter: \"" + index + "\" on \"DeactivateObject(index)\"");
        }
    }

    public void DeactivateAllObjects()
    {
        // Null slots are skipped, so a partly filled array is accepted.
        for (int i = 0; i < timelineObjectActivators.Length; i++)
        {
            if (timelineObjectActivators[i] != null)
            {
                timelineObjectActivators[i].Deactivate();
            }
        }
    }

    public void DestroyObject(int index)
    {
        if (index < timelineObjectActivators.Length)
        {
            if (timelineObjectActivators[index] != null)
            {
                timelineObjectActivators[index].SelfDestruct();
            }
        }
        else
        {
            Debug.LogError("[TimeControllerHeaders]: Invalid index parameter: \"" + index + "\" on \"DestroyObject(index)\"");
        }
    }

    public void BlockShooting()
    {
        MasterController.instance.TimeController.BlockShooting();
    }

    public void BGMPrologueFadeOut()
    {
        SoundController.instance.BGMFadeOut();
    }

    public void CloseTarges()
    {
        // Closes targets and stops the gameplay timer; OpenTarges opens them and starts the timer.
        MasterController.instance.TimeController.CloseTarges();
        MasterController.instance.TimeController.StopCountingTimeGamePlay();
    }

    public void CompleteMission()
    {
        MasterController.instance.TimeController.CompleteMission();
    }

    public void CutsceneInputControllerOff()
    {
        MasterController.instance.TimeController.CutsceneInputControllerOff();
        // Switching cutscene input off also puts animation speed back to 1 and clears the
        // fast-forward effect, so both return to normal even if fast-forward was active.
        MasterController.instance.TimeController.AnimationSpeed(1);
        MasterController.instance.UIController.SetFastForwardEffect(false);
    }

    public void CutsceneInputControllerOn()
    {
        // CutsceneInputControllerOnWithSkip passes true to the same call; this one passes false.
        MasterController.instance.TimeController.CutsceneInputControllerOn(false);
    }

    public void CutsceneInputControllerOnWithSkip()
    {
        MasterController.instance.TimeController.CutsceneInputControllerOn(true);
    }

    public void CameraCutsceneChangeTarget(int targetIndex)
    {
        MasterController.instance.TimeController.CameraCutsceneChangeTarget(targetIndex);
    }

    public void CameraCutsceneChangeTargetCamera(int newCameraIndex)
    {
        // Turns the camera index into a Transform from cutsceneCameras first, whereas
        // CameraCutsceneChangeTarget passes its raw index on.
        MasterController.instance.TimeController.CameraCutsceneChangeTargetCamera(cutsceneCameras[newCameraIndex]);
    }

    public void ChangePlayerSkin(int skinIndex)
    {
        MasterController.instance.TimeController.ChangePlayerSkin(skinIndex);
    }

    public void ChangeCameraEnvironmentFarDistance(float farDistance)
    {
        MasterController.instance.GameController.ChangeCameraEnvironmentFarDistance(farDistance);
    }

    public void DoEvent(int index)
    {
        MasterController.instance.TimeController.DoEvent(index);
        // A Unity object converts to false when it is missing or destroyed, so Shoot runs only
        // when a SureShotIdleController is present.
        if (MasterController.instance.SureShotIdleController)
        {
            MasterController.instance.SureShotIdleController.Shoot();
        }
    }

    public void DestroySceneAssets()
    {
        MasterController.instance.GameController.DestroySceneAssets();
    }

    public void DestroyCutscenePrefab()
    {
        MasterController.instance.GameController.DestroyCutscenePrefab();
    }

    public void DisableCameraEnvironment()
    {
        MasterController.instance.UIController.DisableCameraEnvironment();
    }

    public void EnableCameraEnvironment()
    {
        MasterController.instance.UIController.EnableCameraEnvironment();
    }

    public void EnemyWeaponsPoolerDePopulate()
    {
        MasterController.instance.EnemyWeaponsPooler.DePopulate();
        // The pooler is emptied first, then ClearBrokenGarbage runs on NullParentController.
        MasterController.instance.NullParentController.ClearBrokenGarbage();
    }

    public void ExecuteTeleport(int i)
    {
        // Both teleport variants pass the three fields of the same cutsceneTeleports entry to
        // TimeController.
        MasterController.instance.TimeController.ExecuteTeleport(cutsceneTeleports[i].changeParent, cutsceneTeleports[i].subject, cutsceneTeleports[i].target);
    }

    public void ExecuteTeleportMaintainPosition(int i)
    {
        MasterController.instance.TimeController.ExecuteTeleportMaintainPosition(cutsceneTeleports[i].changeParent, cutsceneTeleports[i].subject, cutsceneTeleports[i].target);
    }

    public void FadeOutBGM()
    {
        SoundController.instance.CutsceneBGMFadeOut();
    }

    public void FadeInBGM()
    {
        SoundController.instance.CutsceneBGMFadeIn();
    }

    public AnimationClip GetMainAnimation()
    {
        return sceneAnimations[mainAnimationIndex];
    }

    public void GI_ActivateDarkness()
    {
        MasterController.instance.GIController.ActivateDarkness(45, 65);
    }

    public void GI_DeactivateDarkness()
    {
        MasterController.instance.GIController.DeactivateDarkness();
    }

    public void HideMainCharacter()
    {
        MasterController.instance.TimeController.HideMainCharacter();
    }

    public void HideMagazineAndLives()
    {
        MasterController.instance.UIController.HideMagazineAndLives();
    }

    public void HideSubtitle()
    {
        MasterController.instance.SubtitleController.HideSubtitles();
    }

    public void InstantiateCutscenePrefab()
    {
        MasterController.instance.GameController.InstantiateCutscenePrefab();
    }

    public void LoadFlyByScene()
    {
        FXLoadingAnimationController.instance.LoadFlyByScene();
    }

    public void OpenTarges()
    {
        MasterController.instance.TimeController.OpenTarges();
        MasterController.instance.TimeController.StartCountingTimeGamePlay();
    }

    public void OpenFirstGate()
    {
        // Example: the first call raises the count to 1 and does nothing; the second raises it to
        // 2 and unpauses; every later call unpauses again.
        inputToProceed++;
        if (inputToProceed >= 2)
        {
            MasterController.instance.TimeController.UnpauseAnimation();
        }
    }

    public void OverrideStartMainAmmo(int newAmmo)
    {
        // Compares the exact full scene name. In any other scene it only logs through
        // DebugOnEditor.
        if (SceneManager.GetActiveScene().name == "C1_A1_M1_D1")
        {
            MasterController.instance.GameController.OverrideStartMainAmmo(newAmmo);
        }
        else
        {
            DebugOnEditor.Log("TimeControllerHeaders tried to override main weapon ammo but failed");
        }
    }

    public void PlaySound(AudioClip soundClip)
    {
        SoundController.instance.playCutsceneSound(soundClip);
    }

    public void PlaySoundPitchVariation(AudioClip soundClip)
    {
        SoundController.instance.playCutsceneSoundPitchVariation(soundClip);
    }

    public void ReloadActiveWeapon()
    {
        MasterController.instance.GameController.Reload();
    }

    public void ResetFOV()
    {
        MasterController.instance.TimeController.ResetFOV();
    }

    public void ResetCameraCutsceneTarget()
    {
        MasterController.instance.TimeController.ResetCameraCutsceneTarget();
    }

    public void ResetClothSimulation(int targetClothIndex)
    {
        // An index outside the range is ignored without any log, unlike the activator methods.
        if (targetClothIndex < clothsToReset.Length)
        {
            // Disables and then re-enables the Cloth within one call.
            clothsToReset[targetClothIndex].enabled = false;
            clothsToReset[targetClothIndex].enabled = true;
        }
    }

    public void ResetGameValues()
    {
        MasterController.instance.GameController.ResetGameValues();
    }

    public void ShowMainCharacter()
    {
        MasterController.instance.TimeController.ShowMainCharacter();
    }

    public void ShowMagazineAndLives()
    {
        MasterController.instance.UIController.ShowMagazineAndLives();
    }

    public void ShakeCamera(float newShake)
    {
        // newShake is the first argument; the value stored by SetShakeAmount is the second.
        MasterController.instance.CameraShake.Use(newShake, shakeAmount);
    }

    public void SetShakeAmount(float newShakeAmount)
    {
        shakeAmount = newShakeAmount;

        // Example: 0.5 is stored as 0.5, while 0 or -2 becomes 0.1.
        if (newShakeAmount <= 0)
        {
            shakeAmount = 0.1f;
        }
    }

    public void ShotControllerOff()
    {
        MasterController.instance.TimeController.ShotControllerOff();
    }

    public void ShotControllerOn()
    {
        MasterController.instance.TimeController.ShotControllerOn();
    }

    public void StartLookAtTargetRealTime()
    {
        MasterController.instance.TimeController.setLookAtTargetPlay(true);
    }

    public void StopLookAtTargetRealTime()
    {
        MasterController.instance.TimeController.setLookAtTargetPlay(false);
    }

    public void StartSlowMotionOnAnimation()
    {
        MasterController.instance.TimeController.SetSlowMotionAnimation(true);
    }

    public void StopSlowMotionOnAnimation()
    {
        MasterController.instance.TimeController.SetSlowMotionAnimation(false);
    }

    public void ShowSubtitle()
    {
        MasterController.instance.SubtitleController.ShowSubtitles();
    }

    public void ShowSubtitleByIndex(int subtitleIndex)
    {
        MasterController.instance.SubtitleController.ShowSubtitleByIndex(subtitleIndex);
    }

    public void SetNewAnimation(int i)
    {
        currentAnimation = i;
        // i must be a valid index into sceneAnimations.
        MasterController.instance.TimeController.SetMainAnimation(sceneAnimations[i]);
    }

    public void SetNextAnimation()
    {
        // The index is incremented before it is read. For example, with two clips, a call from
        // index 0 loads sceneAnimations[1], and another call would read past the end.
        currentAnimation++;
        MasterController.instance.TimeController.SetMainAnimation(sceneAnimations[currentAnimation]);
    }

    public void SoundControllerUpdateBgmClips()
    {
        MasterController.instance.SoundControllerRepository.UpdateBgmClips();
    }

    public void SetChildsDadIsShooting()
    {
        MasterController.instance.GameController.SetChildsDadIsShooting(true);
    }

    public void SetCutsceneReferences(CutsceneReferences.References newReferences)
    {
        // Replaces four arrays. sceneAnimations and timelineObjectActivators keep their current
        // contents.
        cutsceneCameras = newReferences.cutsceneCameras;
        cutsceneTeleports = newReferences.cutsceneTeleports;
        ObjectsToAnimate = newReferences.ObjectsToAnimate;
        clothsToReset = newReferences.clothsToReset;
    }

    public void ShowBossLife()
    {
        MasterController.instance.UIController.ShowBossLife();
    }

    public void WeaponButtonAppear()
    {
        MasterController.instance.UIController.ChangeWeaponButtonActive(true);
    }

    public void WeaponButtonHide()
    {
        MasterController.instance.UIController.ChangeWeaponButtonActive(false);
    }

    public AnimationClip[] GetSceneAnimations()
    {
        // Returns the array itself, so changes a caller makes to its elements show up in this
        // component; the other two getters behave the same way.
        return sceneAnimations;
    }

    public Transform[] GetCutsceneCameras()
    {
        return cutsceneCameras;
    }

    public GameObject[] GetObjectsToAnimate()
    {
        return ObjectsToAnimate;
    }

    public void MainCameraEnable()
    {
        // Makes the same UIController call as EnableCameraEnvironment; MainCameraDisable mirrors
        // DisableCameraEnvironment.
        MasterController.instance.UIController.EnableCameraEnvironment();
    }

    public void MainCameraDisable()
    {
        MasterController.instance.UIController.DisableCameraEnvironment();
    }

    public void SetVolumetricColor_String(string colorHEX)
    {
        // The hex string is passed on unchanged.
        GlobalLightController.SetVolumetricColor_String(colorHEX);
    }
}
