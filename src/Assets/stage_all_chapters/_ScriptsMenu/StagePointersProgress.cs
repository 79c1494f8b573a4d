using UnityEngine;
using System.Collections.Generic;

public class StagePointersProgress : MonoBehaviour
{
    #region Variables
    //Photos of the acts on the desk, in act order (act 1 first). When empty they are found by name: "Pointer" + act + "Action"
    [SerializeField]
    private List<LevelsPointer> levelsPointers = new List<LevelsPointer>();

    //Camera of the desk
    [SerializeField]
    private Transform cameraTransform;
    [SerializeField]
    private Vector3 cameraFinalOffset = new Vector3(0f, 2f, 0f);
    [SerializeField]
    private Vector3 cameraBoardOffset = new Vector3(0f, 5f, 0f);
    [SerializeField]
    private float cameraTransitionSpeed = 6f;

    //2D token slot shown with the back panel, where the token is spent to start the mission
    [SerializeField]
    private GameObject TokenSlot2D;

    //Part of the screen width a drag must cover to change the chapter
    [SerializeField]
    private float swipeScreenFraction = 0.15f;

    private const int maxActs = 30;
    private const float proximityTolerance = 0.001f;

    private bool started;
    private bool allowSwipe = true;
    private bool dontUpdateColliders;
    private bool cameraOnPhoto;
    private bool swiping;

    private int levelBack;

    private Vector3 cameraInitialPosition;
    private Vector3 cameraTargetPosition;
    private Vector3 swipeStartPosition;

    private BoxCollider focusedCollider;
    #endregion

    #region Local functions
    void Awake()
    {
        cameraInitialPosition = cameraTransform.position;
        cameraTargetPosition = cameraInitialPosition;

        if (TokenSlot2D != null) TokenSlot2D.SetActive(false);
    }

    void Update()
    {
        CameraAnimation();
        SwipeChapters();
    }

    void CameraAnimation()
    {
        if (Vector3.Distance(cameraTransform.position, cameraTargetPosition) > proximityTolerance)
        {
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, cameraTargetPosition, Mathf.Clamp01(cameraTransitionSpeed * Time.unscaledDeltaTime));
        }
        else if (cameraTransform.position != cameraTargetPosition)
        {
            cameraTransform.position = cameraTargetPosition;
        }
    }

    //Dragging over the desk changes the chapter, only while no photo is selected
    void SwipeChapters()
    {
        if (!allowSwipe || levelBack > 0 || MasterController.instance == null || MasterController.instance.MenuLevelPlay == null)
        {
            swiping = false;
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            swiping = true;
            swipeStartPosition = Input.mousePosition;
        }
        else if (swiping && Input.GetMouseButtonUp(0))
        {
            swiping = false;

            float swipeDistance = Input.mousePosition.x - swipeStartPosition.x;

            if (Mathf.Abs(swipeDistance) >= Screen.width * swipeScreenFraction)
            {
                if (swipeDistance < 0)
                {
                    MasterController.instance.MenuLevelPlay.NextChapter();
                }
                else
                {
                    MasterController.instance.MenuLevelPlay.PreviousChapter();
                }
            }
        }
    }

    void FindLevelsPointers()
    {
        if (levelsPointers.Count > 0)
        {
            return;
        }

        for (int act = 1; act <= maxActs; act++)
        {
            GameObject pointerObject = GameObject.Find("Pointer" + act + "Action");

            if (pointerObject == null)
            {
                break;
            }

            levelsPointers.Add(pointerObject.GetComponent<LevelsPointer>());
        }
    }

    //Only the photos that can be clicked keep their colliders: every revealed photo on the desk, or only the selected one
    void UpdateColliders()
    {
        if (dontUpdateColliders)
        {
            return;
        }

        for (int i = 0; i < levelsPointers.Count; i++)
        {
            if (levelsPointers[i] == null)
            {
                continue;
            }

            BoxCollider pointerCollider = levelsPointers[i].GetComponent<BoxCollider>();

            if (pointerCollider != null)
            {
                pointerCollider.enabled = levelsPointers[i].GetPointerActive && (focusedCollider == null || pointerCollider == focusedCollider);
            }
        }
    }

    void HidePanels()
    {
        if (MasterController.instance.MenuLevelPlay == null)
        {
            return;
        }

        MasterController.instance.MenuLevelPlay.PanelFrontController.DisableMyGameobject();
        MasterController.instance.MenuLevelPlay.PanelBackController.DisableMyGameobject();
    }
    #endregion

    #region Public functions
    //Reveals the photos of the acts the player reached and places the camera over the desk
    public void ActionStart()
    {
        FindLevelsPointers();

        for (int i = 0; i < levelsPointers.Count; i++)
        {
            if (levelsPointers[i] == null)
            {
                continue;
            }

            if (GetDevDebuggerActivated() || i + 1 <= Mathf.Max(1, GetPlayerCurrentStage()))
            {
                levelsPointers[i].SetPhotoRevealed();
            }
            else
            {
                levelsPointers[i].SetPhotoNotRevealed();
            }
        }

        started = true;

        SetCameraToInitial();
        CheckLevelBack();
    }

    public void SetDontUpdateColliders(bool newState)
    {
        dontUpdateColliders = newState;

        if (!dontUpdateColliders && started)
        {
            UpdateColliders();
        }
    }

    public void SetAllowSwipeActive(bool newState)
    {
        allowSwipe = newState;

        if (!allowSwipe)
        {
            swiping = false;
        }
    }

    public void SetCameraToInitial()
    {
        cameraTargetPosition = cameraInitialPosition;
        cameraOnPhoto = false;
        focusedCollider = null;

        HidePanels();
        SetActiveTokenSlot2D(false);

        if (MasterController.instance.MenuLevelBtHome != null)
        {
            MasterController.instance.MenuLevelBtHome.SetPanelActive(false);
        }

        UpdateColliders();
    }

    public void SetCameraToBoardChap2(Vector3 boardPosition)
    {
        cameraTargetPosition = boardPosition + cameraBoardOffset;
        cameraOnPhoto = false;
        focusedCollider = null;

        HidePanels();
        SetActiveTokenSlot2D(false);

        UpdateColliders();
    }

    public void SetCameraToFinal(Vector3 newPosition, BoxCollider newCollider)
    {
        cameraTargetPosition = newPosition + cameraFinalOffset;
        cameraOnPhoto = true;
        focusedCollider = newCollider;

        UpdateColliders();
    }

    //The front panel with the mission buttons of the selected photo
    public void ShowPanelFront()
    {
        MasterController.instance.MenuLevelPlay.PanelBackController.DisableMyGameobject();
        MasterController.instance.MenuLevelPlay.PanelFrontController.EnableMyGameobject();

        SetActiveTokenSlot2D(false);
    }

    //The back panel, with the selected mission and the token slot, turns back to the front panel
    public void BackToFrontAnimation()
    {
        ShowPanelFront();
    }

    public int GetPlayerCurrentStage()
    {
        return InventoryController.instance.GetCurrentStage();
    }

    public bool GetDevDebuggerActivated()
    {
        return DevDebugger.instance != null && DevDebugger.instance.activated && PlayerLevelController.artificialIntelligence == 0;
    }

    public void SetActiveTokenSlot2D(bool newState)
    {
        if (TokenSlot2D != null)
        {
            TokenSlot2D.SetActive(newState);
        }
    }

    //0: the desk, where home leaves the scene. 1: a photo is selected, where home goes back to the desk
    public void CheckLevelBack()
    {
        levelBack = cameraOnPhoto ? 1 : 0;

        if (MasterController.instance.MenuLevelBtHome != null)
        {
            MasterController.instance.MenuLevelBtHome.SwitchIcon(levelBack > 0);
        }
    }

    public int GetLevelBack()
    {
        return levelBack;
    }
    #endregion
}
