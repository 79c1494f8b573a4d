/*
 * Runs scripted tutorial steps on top of a scene and freezes the view behind them. A single
 * persistent instance is created in Awake and reads a saved flag that turns all tutorials on or
 * off. Scene code first calls SetSceneTutorials and ConfigTutorialsController, then
 * SetPresentedTutorials or SetPresentedTutorialsCustom, which copy one tutorial's UIEvents into
 * eventsToPlay and bind the controller to the scene camera. ExecuteTutorialEvents then starts a
 * coroutine that runs each event's Action and waits until PressedProceed sets the proceed flag.
 * PaintBG, meanwhile, can snapshot the cameras into a dimmed background and lift a target object
 * onto the tutorial layer, and RecycleTutorial undoes all of that between steps and at the end.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class TutorialsController : MonoBehaviour
{
    /// <summary>
    /// Singleton reference; Awake keeps the first instance and destroys any later copy, so scene
    /// objects can reach this controller through it.
    /// </summary>
    public static TutorialsController instance;

    /// <summary>
    /// i is a loop counter shared by several methods. None of the loops that use it yields partway
    /// through, so coroutines do not clash over it.
    /// </summary>
    private int i, intTemp, currentEvent, eventsLength, screenWidth, screenHeight, allCamerasBKPLength;

    /// <summary>
    /// Polled each frame by the event coroutines; only PressedProceed sets it true, and the
    /// coroutines reset it to false after each step.
    /// </summary>
    [SerializeField]
    private bool proceed;

    /// <summary>
    /// tutorialPresent mirrors the saved flag; tutorialsControllerConfig gates
    /// SetConfigTutorialsController; backedUpCameras makes PaintBG skip its work until
    /// RecycleTutorial clears it.
    /// </summary>
    private bool tutorialPresent, tutorialsControllerConfig, backedUpCameras, targetMaterialSet,
        copyTargetTemp, changeMaterialTemp, usingTargetObj, useSnapshot, showingTutorial;

    /// <summary>
    /// cameraMagazinesDepth keeps the magazines camera's own depth while SetTargetObjs raises it to
    /// 6, so RecycleTutorial can put it back.
    /// </summary>
    private float canvasPlaneDistanceTemp, cameraMagazinesDepth;

    [SerializeField]
    private GameObject CameraUIEvents, FingerPointer, Mask, Information, InformationText, ProceedButton, 
        ProceedButtonAnimated, SkipButton, TargetFingerPointer, skipStepButton, skipStepText, InterfaceBlockerObj,
        CameraTransformTemp;

    [SerializeField]
    private Canvas canvas, tutorialCanvasTemp;

    [SerializeField]
    private Transform panelCanvasTransform;

    [SerializeField]
    private Image backgroundImage, backgroundImageColored;

    [SerializeField]
    private Material targetTutorialMaterial;

    private GameObject sceneMainCameraObj, targetTemp, newTargetTemp, targetCopy, objTargetTemp, objToCopyTemp, proceedButtonAnimatedTarget;

    private Camera cameraUIEvents, sceneMainCamera, cameraMagazines;

    /// <summary>
    /// Fixed ten slots for the cameras PaintBG disables after taking the snapshot; only the first
    /// allCamerasBKPLength entries are valid.
    /// </summary>
    private Camera[] allCamerasBKP = new Camera[10];

    private BoxCollider interfaceBlocker3D;

    private Button interfaceBlocker2D;

    private RectTransform informationRectTransform, skipButtonRectTransform, fingerPointerRectTransform, skipStepButtonRectTransform;

    private ProceedButtonScript proceedButtonScript;

    private Text informationTextComponent;

    private LayerMask layerTutorial;

    private RenderTexture rt;

    private Rect rectTemp;

    private Texture2D screenshot;

    private Sprite spriteTemp;

    private Material targetMaterial;

    private Outline outlineTemp;

    private MagazineController magazineController;

    /// <summary>
    /// One saved layer per Transform in the target hierarchy, in GetComponentsInChildren order with
    /// the root first, so RecycleTutorial can restore them by the same index.
    /// </summary>
    private LayerMask[] layersOriginal;

    private Tutorial[] sceneTutorials;

    /// <summary>
    /// The steps currently queued; the foreach in ExecuteEventsRoutine walks this list, so it must
    /// not be cleared or extended while that coroutine runs.
    /// </summary>
    public List<UIEvent> eventsToPlay;

    private void Awake()
    {
        // A second controller loaded with a new scene destroys itself at once and returns before
        // any setup, so the first instance keeps its state.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        CheckTutorialPresent();

        interfaceBlocker2D = InterfaceBlockerObj.GetComponent<Button>();
        interfaceBlocker3D = InterfaceBlockerObj.GetComponent<BoxCollider>();
        informationRectTransform = Information.GetComponent<RectTransform>();
        skipButtonRectTransform = SkipButton.GetComponent<RectTransform>();
        fingerPointerRectTransform = FingerPointer.GetComponent<RectTransform>();
        skipStepButtonRectTransform = skipStepButton.GetComponent<RectTransform>();
        proceedButtonScript = ProceedButton.GetComponent<ProceedButtonScript>();
        informationTextComponent = InformationText.GetComponent<Text>();

        // The controller persists across scene loads, which is why scene-bound references are
        // cleared in UnloadEveryReference and looked up again later.
        DontDestroyOnLoad(gameObject);

        layerTutorial = LayerMask.NameToLayer("UIEvents");

        // Snapshots are taken at a third of the screen size. For example, 1920x1080 gives a
        // 640x360 capture rect. The size is fixed here, so a later resolution change is not picked
        // up.
        screenWidth = Screen.width / 3;
        screenHeight = Screen.height / 3;

        rectTemp = new Rect(0, 0, screenWidth, screenHeight);

        backgroundImage.enabled = false;
        backgroundImageColored.enabled = false;
    }

    /// <summary>
    /// Drops references to objects owned by the current scene, so the persistent controller does
    /// not hold objects after they are destroyed on unload.
    /// </summary>
    public void UnloadEveryReference()
    {
        TargetFingerPointer = null;
        CameraTransformTemp = null;
        tutorialCanvasTemp = null;
        sceneMainCameraObj = null;
        targetTemp = null;
        newTargetTemp = null;
        targetCopy = null;
        objTargetTemp = null;
        objToCopyTemp = null;
        cameraUIEvents = null;
        sceneMainCamera = null;
        sceneTutorials = null;
    }

    private void CheckTutorialPresent()
    {
        // A missing key counts as tutorials on, and 1 is saved so later launches find it. Any
        // saved value other than 1 turns every tutorial off.
        if (PlayerPrefs.HasKey("TUT_present"))
        {
            if (PlayerPrefsEncrypted.GetInt("TUT_present", 1) == 1)
            {
                tutorialPresent = true;
            }
            else
            {
                tutorialPresent = false;
            }
        }
        else
        {
            tutorialPresent = true;
            PlayerPrefsEncrypted.SetInt("TUT_present", 1);
        }
    }

    public void DeleteGameObject()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Only stores the settings. They take effect when SetConfigTutorialsController runs after a
    /// tutorial has been chosen, so call this before SetPresentedTutorials.
    /// </summary>
    public void ConfigTutorialsController(GameObject CameraTransform, Canvas tutorialCanvas, 
        float canvasPlaneDistance, bool newUseSnapshot)
    {
        CameraTransformTemp = CameraTransform;
        tutorialCanvasTemp = tutorialCanvas;
        canvasPlaneDistanceTemp = canvasPlaneDistance;
        useSnapshot = newUseSnapshot;
    }

    private void SetConfigTutorialsController()
    {
        // Does nothing until a SetPresented method has set tutorialsControllerConfig. A null
        // CameraTransform falls back to the object tagged MainCamera.
        if (tutorialsControllerConfig)
        {
            if (CameraTransformTemp)
            {
                sceneMainCameraObj = CameraTransformTemp;
                sceneMainCamera = CameraTransformTemp.GetComponent<Camera>();
            }
            else
            {
                sceneMainCameraObj = GameObject.FindGameObjectWithTag("MainCamera");
                sceneMainCamera = sceneMainCameraObj.GetComponent<Camera>();
            }

            cameraUIEvents = CameraUIEvents.GetComponent<Camera>();

            // Outside rails mode, the controller is parented to the scene camera with a zeroed
            // local transform, and its UI camera copies the projection, so lifted objects line up
            // with the real view.
            if (!MasterController.instance.TutorialsControllerRepository.GetShowRailsTutorials())
            {
                gameObject.transform.parent = sceneMainCameraObj.transform;
                gameObject.transform.localPosition = Vector3.zero;
                gameObject.transform.localRotation = Quaternion.identity;
                gameObject.transform.localScale = Vector3.one;

                cameraUIEvents.orthographic = sceneMainCamera.orthographic;
                cameraUIEvents.fieldOfView = sceneMainCamera.fieldOfView;
                cameraUIEvents.nearClipPlane = sceneMainCamera.nearClipPlane;
            }
            else
            {
                // In rails mode the UI camera is not reparented. It only gets a very short near
                // plane, and the scene's own tutorial canvas is hidden.
                cameraUIEvents.nearClipPlane = 0.01f;

                if (tutorialCanvasTemp)
                {
                    tutorialCanvasTemp.enabled = false;
                }
            }

            canvas.planeDistance = canvasPlaneDistanceTemp;
        }
    }

    /// <summary>
    /// Clearing eventsToPlay here stops events from a previous scene being played with the new
    /// tutorial set.
    /// </summary>
    public void SetSceneTutorials(Tutorial[] newTutorials)
    {
        sceneTutorials = null;
        ClearTutorialEvents();
        sceneTutorials = new Tutorial[newTutorials.Length];
        sceneTutorials = newTutorials;
    }

    /// <summary>
    /// Picks the first tutorial in array order whose CheckAvailability passes. It marks it through
    /// SetPlayerPrefs(1), appends its events, configures the controller and returns true. It
    /// returns false if tutorials are off or none is available.
    /// </summary>
    public bool SetPresentedTutorials()
    {
        if (!tutorialPresent)
        {
            return false;
        }

        // The list is not cleared first, so events are appended to whatever is already queued.
        for (i = 0; i < sceneTutorials.Length; i++)
        {
            if (sceneTutorials[i].CheckAvailability())
            {
                sceneTutorials[i].SetPlayerPrefs(1);
                InsertTutorialEvents(sceneTutorials[i]);
                tutorialsControllerConfig = true;
                SetConfigTutorialsController();
                return true;
            }
        }

        return false;
    }

    private bool CheckPresentedTutorials()
    {
        if (!tutorialPresent)
        {
            return false;
        }

        for (i = 0; i < sceneTutorials.Length; i++)
        {
            if (sceneTutorials[i].CheckAvailability())
            {
                return true;
            }
        }

        return false;
    }

    public bool SetPresentedTutorialsCustom(int tutorialIndex)
    {
        return SetPresentedTutorialsCustom(tutorialIndex, false);
    }

    /// <summary>
    /// Plays one tutorial by index. With skipCheckAvailability true it ignores CheckAvailability.
    /// An index at or beyond the array length returns false, and a negative index is not checked.
    /// </summary>
    public bool SetPresentedTutorialsCustom(int tutorialIndex, bool skipCheckAvailability)
    {
        if (!tutorialPresent)
        {
            return false;
        }

        if (tutorialIndex < sceneTutorials.Length)
        {
            tutorialsControllerConfig = true;

            if (skipCheckAvailability)
            {
                SetConfigTutorialsController();
                sceneTutorials[tutorialIndex].SetPlayerPrefs(1);
                // Clearing before inserting puts this tutorial's first event at index 0, which is
                // the only event ExecuteEventsRoutineCustom runs.
                ClearTutorialEvents();
                InsertTutorialEvents(sceneTutorials[tutorialIndex]);
                return true;
            }
            else
            {
                if (sceneTutorials[tutorialIndex].CheckAvailability())
                {
                    SetConfigTutorialsController();
                    sceneTutorials[tutorialIndex].SetPlayerPrefs(1);
                    ClearTutorialEvents();
                    InsertTutorialEvents(sceneTutorials[tutorialIndex]);
                    return true;
                }
            }
        }

        return false;
    }

    private void CheckPresentedTutorials(int index)
    {
        sceneTutorials[index].SetPlayerPrefs(1);
        InsertTutorialEvents(sceneTutorials[index]);
    }

    private int CheckPlayerPrefs(string keyName, int type)
    {
        if (PlayerPrefs.HasKey(keyName))
        {
            type = PlayerPrefs.GetInt(keyName);
        }
        else
        {
            type = 0;
            PlayerPrefs.SetInt(keyName, type);
        }

        return type;
    }
    private bool CheckPlayerPrefs(string keyName, bool type)
    {
        if (PlayerPrefs.HasKey(keyName))
        {
            intTemp = PlayerPrefs.GetInt(keyName);
        }
        else
        {
            intTemp = 0;
            PlayerPrefs.SetInt(keyName, intTemp);
        }

        if (intTemp == 0)
        {
            type = false;
        }
        else
        {
            type = true;
        }

        return type;
    }

    public void ClearTutorialEvents()
    {
        if (eventsToPlay != null)
        {
            eventsToPlay.Clear();
        }
    }

    /// <summary>
    /// eventsLength caches the queue size; PressedProceed compares currentEvent against it in the
    /// Menu scene.
    /// </summary>
    public void InsertTutorialEvents(Tutorial tuto)
    {
        foreach (UIEvent item in tuto.events)
        {
            eventsToPlay.Add(item);
        }

        eventsLength = eventsToPlay.Count;
    }

    public void ExecuteTutorialEvents()
    {
        ExecuteTutorialEvents(true);
    }
    /// <summary>
    /// freezeBg true starts PaintBG to build the snapshot background. With false, the panel is
    /// shown at once with only the tinted image, and no target object is lifted because
    /// SetTargetObjs runs only inside PaintBG.
    /// </summary>
    public void ExecuteTutorialEvents(bool freezeBg)
    {
        enabled = true;
        CameraUIEvents.SetActive(true);
        cameraUIEvents.enabled = true;

        panelCanvasTransform.gameObject.SetActive(false);

        // Stopping earlier coroutines first keeps two event loops from waiting on the same proceed
        // flag.
        StopAllCoroutines();

        showingTutorial = true;
        // currentEvent is reset here, but it only advances through IncreaseCurrentEvent.
        currentEvent = 0;

        if (tutorialPresent)
        {
            StartCoroutine(ExecuteEventsRoutine());

            if (freezeBg)
            {
                StartCoroutine(PaintBG());
            }
            else
            {
                panelCanvasTransform.gameObject.SetActive(true);
                backgroundImage.enabled = false;
                backgroundImageColored.enabled = true;
            }
        }
        else
        {
            // With tutorials off, this acts as though the player had pressed proceed, so the scene
            // is unpaused or unblocked without showing anything.
            PressedProceed();
        }
    }

    public void ExecuteTutorialEventsCustom(int tutorialIndex)
    {
        ExecuteTutorialEventsCustom(tutorialIndex, true);
    }
    /// <summary>
    /// Same setup as ExecuteTutorialEvents, but it leaves currentEvent as it is and runs only the
    /// first queued event.
    /// </summary>
    public void ExecuteTutorialEventsCustom(int tutorialIndex, bool freezeBg)
    {
        enabled = true;
        CameraUIEvents.SetActive(true);
        cameraUIEvents.enabled = true;

        panelCanvasTransform.gameObject.SetActive(false);

        StopAllCoroutines();

        showingTutorial = true;

        if (tutorialPresent)
        {
            StartCoroutine(ExecuteEventsRoutineCustom(tutorialIndex));

            if (freezeBg)
            {
                StartCoroutine(PaintBG());
            }
        }
        else
        {
            PressedProceed();
        }
    }

    /// <summary>
    /// Aborts the whole tutorial: stops the event loop, releases whatever the active scene blocked,
    /// then restores layers, materials and cameras through RecycleTutorial.
    /// </summary>
    public void SkipButtonAction()
    {
        enabled = false;
        StopAllCoroutines();

        CameraUIEvents.SetActive(false);

        switch (SceneManager.GetActiveScene().name)
        {
            case "Menu":
                MasterController.instance.MenuPopUpController.SetInterfaceBlockerActive(false);
                MasterController.instance.MenuUIController.SetMenuRotateObjsActive(true);
                MasterController.instance.ExecuteEvents();
                break;
            case "MenuLevel":
                MasterController.instance.InterfaceBlocker.Deactivate();
                break;
            default:
                MasterController.instance.GameController.TutorialUnPause();
                break;
        }

        RecycleTutorial();
    }

    private IEnumerator ExecuteEventsRoutine()
    {
        proceed = false;

        // Each step switches the UI camera on, lets the event set up its own UI through Action,
        // and then waits frame by frame for PressedProceed.
        foreach (UIEvent item in eventsToPlay)
        {
            CameraUIEvents.SetActive(true);
            cameraUIEvents.enabled = true;

            item.Action();

            while (!proceed)
            {
                yield return null;
            }

            // Each controller is checked for null because it exists only in some scenes.
            if (MasterController.instance.MenuPopUpController)
            {
                MasterController.instance.MenuPopUpController.SetInterfaceBlockerActive(false);
            }
            if (MasterController.instance.MenuUIController)
            {
                MasterController.instance.MenuUIController.SetMenuRotateObjsActive(true);
            }

            if (MasterController.instance.InterfaceBlocker)
            {
                MasterController.instance.InterfaceBlocker.Deactivate();
            }

            proceed = false;
            CameraUIEvents.SetActive(false);
        }

        // After the last event, the controller switches itself off until the next Execute call.
        RecycleTutorial();
        enabled = false;
        yield return null;
    }

    private IEnumerator ExecuteEventsRoutineCustom(int tutorialIndex)
    {
        proceed = false;

        CameraUIEvents.SetActive(true);
        cameraUIEvents.enabled = true;

        eventsToPlay[0].Action();

        while (!proceed)
        {
            yield return null;
        }

        // Only the Menu scene has a blocker to release here. Other scenes rely on the work
        // PressedProceed already did.
        switch (SceneManager.GetActiveScene().name)
        {
            case "Menu":
                MasterController.instance.MenuPopUpController.SetInterfaceBlockerActive(false);
                break;
        }

        proceed = false;
        CameraUIEvents.SetActive(false);
        RecycleTutorial();
        enabled = false;
        yield return null;
    }

    /// <summary>
    /// The coroutine sees proceed on its next frame, so the scene-specific work below runs first.
    /// </summary>
    public void PressedProceed()
    {
        proceed = true;

        switch (SceneManager.GetActiveScene().name)
        {
            case "Menu":
                // In the Menu scene, a step that is not the last clears the previous step and
                // starts a fresh PaintBG for the next one. Callers advance currentEvent with
                // IncreaseCurrentEvent. For example, with 3 events and currentEvent at 3, nothing
                // is repainted.
                if (currentEvent < eventsLength)
                {
                    RecycleTutorial();
                    StartCoroutine(PaintBG());
                }
                break;
            case "MenuLevel":
                RecycleTutorial();
                MasterController.instance.StagePointersProgress.SetDontUpdateColliders(false);
                break;
            default:
                CameraUIEvents.SetActive(false);

                // The camera is looked up again if it was unloaded or never configured.
                if (sceneMainCamera == null)
                {
                    sceneMainCameraObj = GameObject.FindGameObjectWithTag("MainCamera");
                    sceneMainCamera = sceneMainCameraObj.GetComponent<Camera>();
                }

                sceneMainCamera.enabled = true;
                MasterController.instance.GameController.TutorialUnPause();
                // Shows the scene's tutorial canvas again, which SetConfigTutorialsController hid
                // in rails mode.
                tutorialCanvasTemp.enabled = true;
                break;
        }
    }

    public void IncreaseCurrentEvent()
    {
        currentEvent++;
    }

    public int getCurrentEvent()
    {
        return currentEvent;
    }

    public void SetFingerPointerPosition(Vector3 newPosition)
    {

    }

    public void SetProceedButtonPosition(Vector3 newPosition)
    {
        SetProceedButtonPosition(newPosition, newPosition);
    }
    /// <summary>
    /// The one-argument overload places both buttons at the same point. This one lets the animated
    /// button sit over a different object.
    /// </summary>
    public void SetProceedButtonPosition(Vector3 newPosition, Vector3 newPositionAnimated)
    {
        ProceedButton.transform.position = newPosition;
        ProceedButtonAnimated.transform.position = newPositionAnimated;
    }

    /// <summary>
    /// Undoes PaintBG and SetTargetObjs. It restores the magazines camera depth, puts back the
    /// original layers and material, re-enables the snapshot cameras and clears the per-step target
    /// settings, so the next PaintBG starts clean.
    /// </summary>
    public void RecycleTutorial()
    {
        if (MasterController.instance.TutorialsControllerRepository.GetShowRailsTutorials())
        {
            if (cameraMagazines == null)
            {
                cameraMagazines = GameObject.Find("CameraMagazines").GetComponent<Camera>();
            }
            // The depth is restored only if it is still 6, the value SetTargetObjs set. A depth
            // changed elsewhere in the meantime is left alone.
            if (cameraMagazines.depth == 6)
            {
                cameraMagazines.depth = cameraMagazinesDepth;
            }

            if (magazineController == null)
            {
                magazineController = FindObjectOfType<MagazineController>();
            }

            magazineController.ChangeBulletsLayer();
        }

        if (targetTemp != null)
        {
            // Layers are written back by index into the current child list, so this relies on the
            // hierarchy being unchanged since SetTargetObjs saved them.
            for (i = 0; i < layersOriginal.Length; i++)
            {
                targetTemp.GetComponentsInChildren<Transform>()[i].gameObject.layer = layersOriginal[i];

                // targetMaterialSet was reset to false at the end of SetTargetObjs, so this
                // restores the first MeshRenderer it finds at a matching index and then stops.
                if (changeMaterialTemp && !targetMaterialSet)
                {
                    if (targetTemp.GetComponentsInChildren<MeshRenderer>().Length > 0 &&
                        targetTemp.GetComponentsInChildren<MeshRenderer>()[i] != null)
                    {
                        targetTemp.GetComponentsInChildren<MeshRenderer>()[i].sharedMaterial = targetMaterial;
                        targetMaterialSet = true;
                    }
                }
            }
        }

        for (i = 0; i < allCamerasBKPLength; i++)
        {
            allCamerasBKP[i].enabled = true;
        }

        // Setting the count to zero stops a later RecycleTutorial from enabling the same cameras
        // again.
        allCamerasBKPLength = 0;

        backgroundImage.enabled = false;
        backgroundImageColored.enabled = false;
        
        targetMaterialSet = false;
        backedUpCameras = false;
        ProceedButton.SetActive(false);
        ProceedButtonAnimated.SetActive(false);
        objTargetTemp = null;
        objToCopyTemp = null;
        copyTargetTemp = false;
        changeMaterialTemp = false;

        showingTutorial = false;
    }

    public void SetTargetFingerPointer(GameObject newTargetObj)
    {
        // The single-object form uses the same object as target and as source, with no copy and no
        // material change.
        SetTargetFingerPointer(newTargetObj, newTargetObj, false, false);
    }
    public void SetTargetFingerPointer(GameObject newTargetObj, GameObject objToCopy, bool copyTarget, bool changeMaterial)
    {
        SetTargetFingerPointer(newTargetObj, objToCopy, null, copyTarget, changeMaterial);
    }
    /// <summary>
    /// Only stores the choice. PaintBG applies it through SetTargetObjs, and RecycleTutorial clears
    /// it. usingTargetObj is true if either object is given, and it also decides whether the
    /// proceed buttons are shown.
    /// </summary>
    public void SetTargetFingerPointer(GameObject newTargetObj, GameObject objToCopy, 
        GameObject proceedButtonAnimatedTargetTemp, bool copyTarget, bool changeMaterial)
    {
        usingTargetObj = false;

        if (newTargetObj)
        {
            usingTargetObj = true;
            objTargetTemp = newTargetObj;
        }
        if (objToCopy)
        {
            usingTargetObj = true;
            objToCopyTemp = objToCopy;
        }
        
        // Reset on every call so an animated-button anchor from an earlier step is not reused.
        proceedButtonAnimatedTarget = null;
        if (proceedButtonAnimatedTargetTemp)
        {
            proceedButtonAnimatedTarget = proceedButtonAnimatedTargetTemp;
        }
        
        copyTargetTemp = copyTarget;
        changeMaterialTemp = changeMaterial;
    }

    /// <summary>
    /// In copy mode, a clone of objToCopy is shown on the panel canvas while the proceed button
    /// follows objTargetTemp. Otherwise the real object hierarchy moves to the UIEvents layer, so
    /// the tutorial camera draws it above the frozen background.
    /// </summary>
    private void SetTargetObjs()
    {
        if (!usingTargetObj)
        {
            return;
        }

        if (copyTargetTemp)
        {
            // The copy is made a frame later inside the coroutine, so it does not exist yet when
            // this method returns.
            StartCoroutine(TargetCopyCoroutine(objToCopyTemp));
            newTargetTemp = objTargetTemp;
        }
        else
        {
            layersOriginal = new LayerMask[objToCopyTemp.GetComponentsInChildren<Transform>().Length];

            for (i = 0; i < layersOriginal.Length; i++)
            {
                layersOriginal[i] = objToCopyTemp.GetComponentsInChildren<Transform>()[i].gameObject.layer;
                objToCopyTemp.GetComponentsInChildren<Transform>()[i].gameObject.layer = layerTutorial;

                // Only the first matching MeshRenderer gets the tutorial material. It carries over
                // that renderer's main texture, and the original is kept in targetMaterial for
                // RecycleTutorial.
                if (changeMaterialTemp && !targetMaterialSet)
                {
                    if (objToCopyTemp.GetComponentsInChildren<MeshRenderer>().Length > 0 && 
                        objToCopyTemp.GetComponentsInChildren<MeshRenderer>()[i] != null)
                    {
                        targetMaterial = objToCopyTemp.GetComponentsInChildren<MeshRenderer>()[i].sharedMaterial;
                        targetTutorialMaterial.mainTexture = objToCopyTemp.GetComponentsInChildren<MeshRenderer>()[i].sharedMaterial.mainTexture;
                        objToCopyTemp.GetComponentsInChildren<MeshRenderer>()[i].sharedMaterial = targetTutorialMaterial;                        
                        targetMaterialSet = true;
                    }
                }
            }

            targetTemp = objToCopyTemp;
            newTargetTemp = objToCopyTemp;
            // Reset so RecycleTutorial's check can pass and put the original material back.
            targetMaterialSet = false;
        }

        // In rails mode, the magazines camera is lifted to depth 6 and the bullets are moved to
        // the Default layer so they stay visible over the snapshot.
        if (MasterController.instance.TutorialsControllerRepository.GetShowRailsTutorials())
        {
            if (cameraMagazines == null)
            {
                cameraMagazines = GameObject.Find("CameraMagazines").GetComponent<Camera>();
            }

            cameraMagazinesDepth = cameraMagazines.depth;
            cameraMagazines.depth = 6;
            cameraMagazines.enabled = true;

            if (magazineController == null)
            {
                magazineController = FindObjectOfType<MagazineController>();
            }

            magazineController.ChangeBulletsLayer(LayerMask.NameToLayer("Default"));
        }
    }

    /// <summary>
    /// Replaces any earlier copy. The one-frame wait lets Destroy finish before the new instance is
    /// created.
    /// </summary>
    private IEnumerator TargetCopyCoroutine(GameObject objToCopy)
    {
        if (targetCopy)
        {
            Destroy(targetCopy);
        }

        yield return null;

        //Instantiates the target to be presented on TutorialEvents
        targetCopy = Instantiate(objToCopy, panelCanvasTransform);

        //Assigns the 'objToCopy' position to the copy
        targetCopy.transform.position = objToCopy.transform.position;

        //Config it
        targetCopy.SetActive(true);
        // The white outline, offset by 3 pixels right and down, marks the copy. Turning off
        // raycastTarget keeps it from catching clicks meant for the buttons.
        outlineTemp = targetCopy.AddComponent<Outline>();
        outlineTemp.effectColor = Color.white;
        outlineTemp.effectDistance = new Vector2(3, -3);
        targetCopy.layer = layerTutorial;

        if (targetCopy.GetComponent<Image>() != null)
        {
            targetCopy.GetComponent<Image>().raycastTarget = false;
        }

        // Moving the animated proceed button to the last sibling draws it above the copy just
        // added to the same panel.
        ProceedButtonAnimated.GetComponent<RectTransform>().SetAsLastSibling();
    }

    private IEnumerator DelayedSetTargetFingerPointer(GameObject newTarget)
    {
        yield return new WaitForSeconds(1f);

        ProceedButton.transform.localPosition = new Vector3(
            newTarget.transform.localPosition.x,
            newTarget.transform.localPosition.y,
            0
            );
    }

    public Text GetInformationTextComponent()
    {
        return informationTextComponent;
    }
    public RectTransform GetInformationRectTransform()
    {
        return informationRectTransform;
    }
    public RectTransform GetSkipButtonRectTransform()
    {
        return skipButtonRectTransform;
    }
    public RectTransform GetFingerPointerRectTransform()
    {
        return fingerPointerRectTransform;
    }
    public RectTransform GetSkipStepButtonRectTransform()
    {
        return skipStepButtonRectTransform;
    }
    public ProceedButtonScript GetProceedButtonScript()
    {
        return proceedButtonScript;
    }
    public void SetInterfaceBlocker3DActive(bool newState)
    {
        interfaceBlocker3D.enabled = newState;
    }
    public void SetInterfaceBlocker2DActive(bool newState)
    {
        interfaceBlocker2D.enabled = newState;
    }

    /// <summary>
    /// Builds the background for one step. It hides the tutorial UI, waits, lifts the target, then
    /// optionally renders the cameras into a low-resolution texture and disables them, so the
    /// frozen image replaces the live view. It does nothing while backedUpCameras is still set from
    /// an earlier snapshot.
    /// </summary>
    private IEnumerator PaintBG()
    {
        if (!backedUpCameras)
        {
            if (MasterController.instance.UIController)
            {
                MasterController.instance.UIController.StopReloadWarning();
                yield return null;
            }

            // The tutorial images, UI camera and info box are hidden so they do not end up in the
            // snapshot.
            backgroundImage.enabled = false;
            backgroundImageColored.enabled = false;
            cameraUIEvents.enabled = false;
            Information.SetActive(false);

            if (useSnapshot)
            {
                // A new render texture and screenshot are created on every snapshot, sized to the
                // capture rect set in Awake.
                rt = new RenderTexture(screenWidth, screenHeight, 24);
                screenshot = new Texture2D(screenWidth, screenHeight, TextureFormat.RGB24, false);
            }

            yield return CoroutineUtil.WaitForRealSeconds(0.4f); //Para as coisas que usam camera do tipo ScreenCapture nao ficarem movendo ao ativar tutorial

            // The target is lifted after the wait, so layer and material changes happen once the
            // scene has settled.
            SetTargetObjs();

            if (newTargetTemp)
            {
                if (proceedButtonAnimatedTarget)
                {
                    SetProceedButtonPosition(proceedButtonAnimatedTarget.transform.position);
                }
                else
                {
                    SetProceedButtonPosition(newTargetTemp.transform.position);
                }
            }

            if (useSnapshot)
            {
                backedUpCameras = true;

                // In rails mode only Camera.main is captured and later disabled. Otherwise every
                // enabled camera is, in Camera.allCameras order.
                if (MasterController.instance.TutorialsControllerRepository.GetShowRailsTutorials())
                {
                    allCamerasBKPLength = 1;
                }
                else
                {
                    allCamerasBKPLength = Camera.allCameras.Length;
                }

                for (i = 0; i < allCamerasBKPLength; i++)
                {
                    if (MasterController.instance.TutorialsControllerRepository.GetShowRailsTutorials())
                    {
                        allCamerasBKP[i] = Camera.main;
                    }
                    else
                    {
                        allCamerasBKP[i] = Camera.allCameras[i];
                    }

                    // Each camera renders into the shared texture, and the full rect is read back
                    // after each one. The screenshot ends up holding the last read, which includes
                    // whatever earlier renders left in the texture.
                    allCamerasBKP[i].targetTexture = rt;
                    allCamerasBKP[i].Render();
                    RenderTexture.active = rt;
                    screenshot.ReadPixels(rectTemp, 0, 0);
                    allCamerasBKP[i].targetTexture = null;
                    RenderTexture.active = null;
                }

                // Cameras are disabled only after all of them have rendered, so none is missing
                // from the capture.
                for (i = 0; i < allCamerasBKPLength; i++)
                {
                    allCamerasBKP[i].enabled = false;
                }

                screenshot.Apply();
            }

            cameraUIEvents.enabled = true;
            panelCanvasTransform.gameObject.SetActive(true);

            ProceedButton.SetActive(usingTargetObj);
            ProceedButtonAnimated.SetActive(usingTargetObj);
            Information.SetActive(true);

            if (useSnapshot)
            {
                // The same sprite feeds two images: a grey 60% copy behind, and a full-colour copy
                // that the tutorial UI can show through.
                spriteTemp = Sprite.Create(screenshot, rectTemp, Vector2.zero);
                backgroundImage.sprite = spriteTemp;
                backgroundImage.color = new Color(.6f, .6f, .6f, 1);
                backgroundImage.enabled = true;

                backgroundImageColored.color = Color.white;
                backgroundImageColored.sprite = spriteTemp;
                backgroundImageColored.enabled = true;
            }
            else
            {
                // Without a snapshot, the live scene stays visible under a 60% black overlay.
                backgroundImage.enabled = false;
                backgroundImageColored.color = new Color(0,0,0,.6f);
                backgroundImageColored.enabled = true;
            }

            yield return null;
        }
    }

    public bool GetShowingTutorial()
    {
        return showingTutorial;
    }
}
