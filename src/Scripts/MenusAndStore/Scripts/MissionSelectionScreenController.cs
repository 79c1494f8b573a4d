/*
 * Runs a menu screen where a camera glides between 3D chapter boards and act photos while a row of
 * UI panels (mission list, mission info, equipment, inventory) slides in from the side. Start
 * fills reusable button pools, wires listeners, unlocks act photos through StartElements and
 * frames the board that holds the player's current stage. Per-frame work goes through the
 * customUpdate event: Update invokes it, and each Start_/Stop_ pair adds or removes an easing
 * method (camera, panels, outer button alpha) that removes itself once it reaches its target.
 * Click handlers record action strings in previousActions, and ClickEvent_Back reads the last one
 * to undo a single step. Selecting a mission can lock weapons and items to the mission's own
 * setup, and those lock flags then drive the ammo, weight bar and avatar displays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace DraveZo
{
    public class MissionSelectionScreenController : MonoBehaviour
    {
        private delegate void CustomUpdate();
        /// <summary>
        /// Update invokes this every frame with no null check; Start subscribes the empty Return
        /// method, so the invocation list is not empty by the first Update. The easing methods are
        /// added and removed only through their Start_/Stop_ helpers, and each helper checks an
        /// animating flag first, so an easing method is never subscribed twice.
        /// </summary>
        private event CustomUpdate customUpdate;

        /// <summary>
        /// Groups the scene references shared by every screen state so the inspector can assign
        /// them as one block; none of them are created at runtime.
        /// </summary>
        [System.Serializable]
        public struct CommonInterface
        {
            public Transform cameraTransform;
            public Transform equipments3DTransform;
            public Camera mainCamera;
            public RectTransform mainScrollViewRectTransform;
            public RelationshipLineController relationshipLineController;

            public GameObject mainCanvas;
            public GameObject panels;
            public GameObject nextMissionObject;
            public GameObject playObject;
            public GameObject outerButtonObject;
            public GameObject socialLoginObject;
            public GameObject socialStatusObject;
            public GameObject adAvailableObject;
            public GameObject backButtonObject;
            public GameObject genericStoreButtonObject;
            public GameObject weaponsStoreButtonObject;
            public GameObject itemsStoreButtonObject;
            public GameObject selectButtonObject;
            public Animator playButtonAnimator;
            public Image outerButtonImage;
            public Image playButtonBlockedIcon;
            public Image raycastBlocker;
            public RawImage tokensBarBG;
            public RawImage tokensBarFilled;
            public RawImage userAvatar;
            public RectTransform panelsRectTransform;
            public RectTransform mainScrollRectTransform;
            public RectTransform tokensBarBGRectTransform;
            public RectTransform tokensBarFilledRectTransform;
            public Button backButton;
            public Button settingsButton;
            public Button loginButton;
            public Button achievementsButton;
            public Button leaderboardsButton;
            public Button storeButton;
            public Button storeWeaponsButton;
            public Button storeItemsButton;
            public Button eventsButton;
            public Button outerButton;
            public Button nextMissionButton;
            public Button playButton;
            public Button diamondsStoreButton;
            public Button adAvailableButton;
            public Button selectButton;
            public Text playerTotalStarsText;
            public Text playerBountyText;
            public Text playerCashText;
            public Text playerDiamondsText;
            public Text loginText;
            public Text storeText;
            public Text weapons;
            public Text items;
            public Text eventsText;
            public Text nextMissionText;
            public Text playButtonText;
            public Text adAvailableText;
            public Text selectButtonText;
            /// <summary>
            /// Indexed from zero; Start writes each label as the translated chapter word followed
            /// by the index plus one.
            /// </summary>
            public Text[] chapterTexts;
            public Button[] previousChapterButtons;
            public Button[] nextChapterButtons;
            /// <summary>
            /// Indexed by boardIndex, which the chapter arrows clamp to 0..Length-1; every camera
            /// target for the boards and side menus is worked out from the board at that index.
            /// </summary>
            public Transform[] chapterBoards;
            /// <summary>
            /// A flat list with one photo per act across all chapters in database order: with
            /// chapters of 3 and 4 acts, the second act of the second chapter is photo 4.
            /// StartElements and Start both count acts in this same order to find a photo.
            /// </summary>
            public ActPhotoController[] actPhotos;
            /// <summary>
            /// Start expects at least two entries here: entry 1 becomes the pointer-down handler
            /// and entry 0 the pointer-up handler.
            /// </summary>
            public EventTrigger swipeChapterBoardsEventTrigger;
            /// <summary>
            /// Enabled only between pointer down and pointer up on the trigger above, so swipes
            /// count only while the board area is being pressed.
            /// </summary>
            public SwipeChapterBoards swipeChapterBoards;
        }

        [System.Serializable]
        public struct MissionSelectPanel
        {
            /// <summary>
            /// Instantiated once for each pool slot by PopulateMissionButtonPool.
            /// </summary>
            public GameObject missionButtonPrefab;
            public GameObject gameObject;
            /// <summary>
            /// Holds the pooled mission buttons that the current act does not use;
            /// ClickEvent_PhotoButton moves the used ones under content and parks the rest here.
            /// </summary>
            public Transform missionButtonPoolContainer;
            public RectTransform rectTransform;
            /// <summary>
            /// Its height decides whether ClickEvent_PhotoButton scrolls the list to the player's
            /// current mission or resets it to the top.
            /// </summary>
            public RectTransform content;
            public Text title;
            public Image maskImage;
        }

        [System.Serializable]
        public struct MissionInfoPanel
        {
            public GameObject gameObject;
            public RectTransform rectTransform;
            public Text name;
            public Text description;
            public Text reward;
            public Text xp;
            public Text cash;
            public Image maskImage;
        }

        [System.Serializable]
        public struct EquipmentPanel
        {
            public PlayerAvatarController playerAvatarController;
            /// <summary>
            /// Enabled by ClickEvent_Select and disabled by ClickEvent_OuterButton and the back
            /// step that closes the equipment panel, so the avatar is rendered only while this
            /// panel is open.
            /// </summary>
            public Camera avatarCamera;
            public GameObject gameObject;
            public GameObject weightBarObject;
            public GameObject shieldsObject;
            public GameObject bulletsObject;
            public Transform mainWeaponTransform;
            public Transform specialWeaponTransform;
            public RectTransform rectTransform;
            public RectTransform weightRectTransform;
            /// <summary>
            /// Only anchorMax.y is changed, as a 0..1 fill fraction; x is read back and kept.
            /// </summary>
            public RectTransform weightBarRectTransform;
            /// <summary>
            /// Resized between weightIconMinSize and weightIconMaxSize by WeightBarAnimation, or to
            /// the maximum plus 25 when the load is over the limit.
            /// </summary>
            public RectTransform maxWeightIconRectTransform;
            public Image maskImage;
            public Image levelProgressBar;
            public Image mainWeaponIcon;
            public Image specialWeaponIcon;
            public Image maxWeightIcon;
            public Image actualWeightBarImage;
            public Image actualWeighBarTextField;
            public Image locked_main;
            public Image locked_special;
            public Image locked_items;
            public Image mainWeaponButtonImage;
            public Image specialWeaponButtonImage;
            public Text level;
            public Text xp;
            public Text lives;
            public Text shields;
            public Text bullets;
            public Text weight;
            public Text maxWeight;
            public Text items;
            public Button mainWeaponButton;
            public Button specialWeaponButton;
            public Button swapButton;
            public Button itemsButton;
            public Sprite noWeaponIcon;
            /// <summary>
            /// Like the swipe trigger, this needs entries at index 0 and 1; Start turns them into
            /// pointer-up and pointer-down handlers that start and stop the avatar drag rotation.
            /// </summary>
            public EventTrigger buttonRotatePlayerEventTrigger;
            public SimpleRotation playerAvatarSimpleRotation;
        }

        [System.Serializable]
        public struct InventorySelectPanel
        {
            public GameObject inventoryButtonPrefab;
            public GameObject inventoryItemPrefab;
            public GameObject gameObject;
            public GameObject unequipButtonObject;
            public RectTransform rectTransform;
            public RectTransform content;
            public RectTransform storeButtonRectTransform;
            public RectTransform unequipButtonRectTransform;
            /// <summary>
            /// Holds both the weapon buttons and the item buttons while they are hidden; each
            /// inventory list parks the other kind here before filling content.
            /// </summary>
            public Transform buttonPoolContainer;
            public Text title;
            public Text store;
            public Text unequip;
            public Button storeButton;
            public Button unequipButton;
        }

        /// <summary>
        /// Only the alpha of these two colors is eased by OuterButtonColorAnimation; the RGB of the
        /// target is applied in the final snap.
        /// </summary>
        [SerializeField]
        private Color outerButtonInitialColor;
        [SerializeField]
        private Color outerButtonDarkerColor;
        /// <summary>
        /// Tints the weapon slot buttons: available when unlocked, unavailable when a mission fixes
        /// the weapon.
        /// </summary>
        [SerializeField]
        private Color weaponAvailableColor;
        [SerializeField]
        private Color weaponUnavailableColor;

        [Header("References")]
        [SerializeField]
        private MissionSelectPanel missionSelectPanel;
        [SerializeField]
        private MissionInfoPanel missionInfoPanel;
        [SerializeField]
        private EquipmentPanel equipmentPanel;
        [SerializeField]
        private InventorySelectPanel inventorySelectPanel;
        [SerializeField]
        private CommonInterface commonInterface;
        [Header("Controllers")]
        [SerializeField]
        private MenuStoreController menuStoreController;
        [SerializeField]
        private MenuStorePacksController menuStorePacksController;
        [SerializeField]
        private MenuSettingsPanelController menuSettingsPanelController;
        [SerializeField]
        private TokenSpriteAnimations tokenSpriteAnimations;

        [Header("Parameters")]
        [SerializeField]
        private float cameraTransitionSpeed = 8f;
        [SerializeField]
        private float nextMissionAnimationDelay = 0.15f;
        [SerializeField]
        private Vector3 cameraBoardReposition = new Vector3(0.0f, 0.0f, -4.0f);
        [SerializeField]
        private Vector3 cameraPhotoReposition = new Vector3(0.0f, 0.0f, -4.0f);
        [SerializeField]
        private Vector3 cameraWeaponsReposition = new Vector3(2.0f, -3.5f, -6.0f);
        [SerializeField]
        private Vector3 cameraItemsReposition = new Vector3(-2.0f, -3.5f, -6.0f);
        [SerializeField]
        private Vector3 cameraSettingsReposition = new Vector3(2.0f, 3.5f, -6.0f);
        [SerializeField]
        private Vector3 cameraPakcsReposition = new Vector3(-2.0f, 3.5f, -6.0f);
        [SerializeField]
        private Vector3 cameraWeaponsRotation = new Vector3(15.0f, 20.0f, 0.0f);
        [SerializeField]
        private Vector3 cameraItemsRotation = new Vector3(15.0f, -20.0f, 0.0f);
        [SerializeField]
        private Vector3 cameraSettingsRotation = new Vector3(-15.0f, 20.0f, 0.0f);
        [SerializeField]
        private Vector3 cameraPacksRotation = new Vector3(-15.0f, -20.0f, 0.0f);
        [SerializeField]
        private float cameraMenusFOV = 45.0f;
        [SerializeField]
        private float cameraBoardsFOV = 60.0f;

        /// <summary>
        /// Scratch flags reused by StartElements, ClickEvent_PhotoButton and
        /// CheckAddAndSubtractButtonState; each method sets them again before reading them.
        /// </summary>
        bool condition;
        bool condition_Add;
        bool condition_Subtract;
        bool hasTag;
        /// <summary>
        /// Read from DevDebugger once in Start, before StartElements, so every unlock check treats
        /// all acts and missions as open when it is set.
        /// </summary>
        bool cheating;
        bool showStarsToUnlock;
        /// <summary>
        /// True while the next-mission coroutine is between its first step and its end;
        /// ClickEvent_NextMission checks it before starting a new run.
        /// </summary>
        bool animatingNextMission;
        bool animatingCamera;
        bool animatingPanels;
        bool animatingOuterButtonColor;
        bool playClicked;
        /// <summary>
        /// Tracks which of the two music tracks is current, so Play_BGM_1 and Play_BGM_2 crossfade
        /// only when the track actually changes.
        /// </summary>
        bool playingBGM1;
        /// <summary>
        /// Set by the Lock_ helpers from the chosen mission's data and cleared at the start of
        /// ClickEvent_Select; the equipment buttons, ammo count, weight bar and avatar all read
        /// these flags.
        /// </summary>
        bool mainWeaponLocked;
        bool specialWeaponLocked;
        bool itemsLocked;

        /// <summary>
        /// Distance below which an easing method stops moving a value and snaps it to its target.
        /// </summary>
        const float proximityTolerance = 0.001f;
        /// <summary>
        /// Loop counters kept as fields and shared by several methods; a method that loops on one
        /// of them must not call another method that loops on the same field mid-loop.
        /// </summary>
        int i;
        int c;
        int a;
        int m;
        /// <summary>
        /// Left equal to the act's mission count after the ClickEvent_PhotoButton loop, which is
        /// where the parking loop that hides unused pool buttons starts.
        /// </summary>
        int mission;
        /// <summary>
        /// In Start it is a running total of acts, used to find the board of the current stage; in
        /// StartElements it is the flat photo index of the act being visited.
        /// </summary>
        int actCounter;
        int starsCounter;
        int starsTemp;
        int currentMissionStageTemp;
        /// <summary>
        /// Index of the chapter board the camera frames; the board and side menu camera targets are
        /// all measured from it.
        /// </summary>
        int boardIndex;
        /// <summary>
        /// Zero-based photo, chapter and act of the last unlocked act found by StartElements; the
        /// next-mission sequence opens this act unless the release logic picks another.
        /// </summary>
        int nextPhotoIndex;
        int nextChapterIndex;
        int nextActIndex;
        int nextMissionIndex;
        float completionProgress;
        /// <summary>
        /// The token bar texture holds four segments side by side, so the UV width is the token
        /// count divided by four: 3 tokens give 0.75 of the texture.
        /// </summary>
        const float tokenBarsOnTexture = 4.0f;
        float fillMissionSelectTemp;
        float fillMissionSelectTarget;
        /// <summary>
        /// The panels' anchored x with no side panel open; PanelsAnimation subtracts the width of
        /// each open panel from it to get the slide target.
        /// </summary>
        float panelsInitialMargin;
        float weightPercentage;
        float sizeCalculation;
        /// <summary>
        /// The 36 used in WeightBarAnimation is the gap between these two sizes, so a load from
        /// empty to full maps the icon from 64 to 100.
        /// </summary>
        const float weightIconMinSize = 64.0f;
        const float weightIconMaxSize = 100.0f;
        float targetFOV;
        float FOVTemp;

        string stringTemp;
        string stringTemp2;
        /// <summary>
        /// Cached by GetChapterTextTranslated so the chapter word is translated only on first use.
        /// </summary>
        string chapterTranslated;

        Vector2 panelsAnchorTemp;
        Vector2 panelsAnchorTarget;
        Vector2 v2Temp;

        Vector3 targetPosition;
        Vector3 positionTemp;
        Vector3 v3Temp;
        Vector3 v3TempRot;
        Vector3 targetRotation;
        Vector3 rotationTemp;

        Quaternion quaternionTemp;

        Rect rectTemp;

        Color outerButtonColorTemp;
        Color outerButtonColorTarget;
        /// <summary>
        /// Captured in Start, and WeightBarAnimation restores them before deciding whether to paint
        /// the overweight red.
        /// </summary>
        Color initialWeightIconColor;
        Color initialActualWeightBarColor;

        /// <summary>
        /// Created in Awake without being started; StopNextMissionAnimation stops it and sets it to
        /// null, and ClickEvent_NextMission creates a new one for each run.
        /// </summary>
        IEnumerator nextMissionAnimationRoutine;
        /// <summary>
        /// Ordered history of screen steps in which each string appears at most once; the last
        /// entry decides what ClickEvent_Back closes.
        /// </summary>
        List<string> previousActions;

        /// <summary>
        /// The last inventory button clicked; the next weapon pick or unequip sets it interactable
        /// again.
        /// </summary>
        Button previousInventoryButton;
        SaveDataMissionProgress saveDataMissionProgressTemp;
        /// <summary>
        /// The mission button shown as pressed, so a different mission or the back step can release
        /// it.
        /// </summary>
        MissionButtonController previousButton;
        /// <summary>
        /// Sized to the largest mission count of any act, so one pool serves every act; these
        /// arrays stay parallel to missionButtonPool.
        /// </summary>
        MissionButtonController[] missionButtonControllerPool;
        InventoryButtonController[] inventoryButtonControllerPool;
        InventoryItemButtonController[] inventoryItemButtonControllerPool;
        WeaponInventory mainWeaponTemp;
        WeaponInventory specialWeaponTemp;

        GameObject[] missionButtonPool;
        GameObject[] inventoryButtonPool;
        GameObject[] inventoryItemPool;

        AvailableWeapons.Weapons availableMainWeaponTemp;
        AvailableWeapons.Weapons availableSpecialWeaponTemp;
        /// <summary>
        /// The mission chosen in ClickEvent_Select; RefreshBullets reads its weapon and item keys
        /// while the locks are on.
        /// </summary>
        MissionsDatabase.Mission selectedMissionTemp;

        /// <summary>
        /// Runs before Start: it prepares the coroutine enumerator, shows the main canvas and hides
        /// the panels container until an act photo is opened.
        /// </summary>
        void Awake()
        {
            nextMissionAnimationRoutine = NexMissionAnimationDelayed();

            commonInterface.mainCanvas.SetActive(true);

            commonInterface.panels.SetActive(false);
        }

        /// <summary>
        /// Order matters here: the pools must exist before any handler indexes them, the debug flag
        /// must be read before StartElements, and boardIndex must be computed before the camera is
        /// sent to it.
        /// </summary>
        void Start()
        {
            PopulateMissionButtonPool();
            PopulateInventoryButtonPool();
            PopulateInventoryItemPool();

            cheating = DevDebugger.instance.activated;

            StartElements();

            RemoteSettings.ForceUpdate();

            // Starting the eased position at the camera's current position makes the first camera
            // move glide from where the scene placed it.
            targetPosition = commonInterface.cameraTransform.position;
            positionTemp = targetPosition;

            FOVTemp = cameraBoardsFOV;

            actCounter = 0;

            previousActions = new List<string>();

            initialWeightIconColor = equipmentPanel.maxWeightIcon.color;
            initialActualWeightBarColor = equipmentPanel.actualWeightBarImage.color;

            // Finds the board of the player's current stage by comparing it with running act
            // totals. With chapters of 3, 3 and 3 acts and stage 5: after chapter 0 the total is 3
            // and 5 > 3 gives board 1; after chapter 1 the total is 6, so the board stays 1. Stage
            // 0 leaves board 0.
            for (c = 0; c < MenuManager.instance.GetMissionsDatabase().chapters.Length; c++)
            {
                actCounter += MenuManager.instance.GetMissionsDatabase().chapters[c].acts.Length;
                if (MenuManager.instance.GetCurrentStage() > actCounter)
                {
                    boardIndex = c + 1;
                }
            }

            for (i = 0; i < commonInterface.chapterTexts.Length; i++)
            {
                commonInterface.chapterTexts[i].text = GetChapterTextTranslated() + " " + (i + 1);
            }

            //Translations
            commonInterface.loginText.text = MenuManager.instance.TranslateAndChangeCase("titleLogin", TextController.ChangeCase.Upper);
            commonInterface.storeText.text = MenuManager.instance.TranslateAndChangeCase("titleStoreTab", TextController.ChangeCase.Upper);
            commonInterface.eventsText.text = MenuManager.instance.TranslateAndChangeCase("titleEvents", TextController.ChangeCase.Upper);
            commonInterface.nextMissionText.text= MenuManager.instance.TranslateAndChangeCase("titleNextMission", TextController.ChangeCase.Upper);
            commonInterface.playButtonText.text = MenuManager.instance.TranslateAndChangeCase("titlePlay", TextController.ChangeCase.Upper);
            commonInterface.adAvailableText.text = MenuManager.instance.TranslateAndChangeCase("titleFreeDiamonds", TextController.ChangeCase.Upper);
            commonInterface.weapons.text = MenuManager.instance.TranslateAndChangeCase("titleWeapons", TextController.ChangeCase.Upper);
            commonInterface.items.text = MenuManager.instance.TranslateAndChangeCase("titleItems", TextController.ChangeCase.Upper);

            missionSelectPanel.title.text = MenuManager.instance.TranslateAndChangeCase("titleMissionSelect", TextController.ChangeCase.Upper);
            missionInfoPanel.reward.text = MenuManager.instance.TranslateAndChangeCase("titleReward", TextController.ChangeCase.Upper);

            commonInterface.selectButtonText.text = MenuManager.instance.TranslateAndChangeCase("titleSelect", TextController.ChangeCase.Upper);

            equipmentPanel.items.text = MenuManager.instance.TranslateAndChangeCase("titleItems", TextController.ChangeCase.Upper);
            inventorySelectPanel.unequip.text = MenuManager.instance.TranslateAndChangeCase("titleUnequip", TextController.ChangeCase.Upper);

            RefreshTopBarValues();

            // Existing listeners are removed first so each chapter arrow ends up with exactly one
            // handler.
            foreach (Button o in commonInterface.previousChapterButtons)
            {
                o.onClick.RemoveAllListeners();
                o.onClick.AddListener(ClickEvent_PreviousChapter);
            }
            foreach (Button o in commonInterface.nextChapterButtons)
            {
                o.onClick.RemoveAllListeners();
                o.onClick.AddListener(ClickEvent_NextChapter);
            }

            // These listeners are added without removing earlier ones, which relies on Start
            // running once per component.
            commonInterface.backButton.onClick.AddListener(ClickEvent_Back);
            commonInterface.settingsButton.onClick.AddListener(ClickEvent_Settings);
            commonInterface.loginButton.onClick.AddListener(ClickEvent_Login);
            commonInterface.achievementsButton.onClick.AddListener(ClickEvent_Achievements);
            commonInterface.leaderboardsButton.onClick.AddListener(ClickEvent_Leaderboards);
            commonInterface.storeButton.onClick.AddListener(ClickEvent_Store);
            commonInterface.storeWeaponsButton.onClick.AddListener(ClickEvent_Store_Weapons);
            commonInterface.storeItemsButton.onClick.AddListener(ClickEvent_Store_Items);
            commonInterface.eventsButton.onClick.AddListener(ClickEvent_Events);
            commonInterface.nextMissionButton.onClick.AddListener(ClickEvent_NextMission);
            commonInterface.diamondsStoreButton.onClick.AddListener(ClickEvent_PacksStore);
            commonInterface.adAvailableButton.onClick.AddListener(ClickEvent_AdAvailable);

            equipmentPanel.mainWeaponButton.onClick.AddListener(ClickEvent_MainWeapon);
            equipmentPanel.specialWeaponButton.onClick.AddListener(ClickEvent_SpecialWeapon);
            equipmentPanel.swapButton.onClick.AddListener(ClickEvent_SwapWeapons);
            equipmentPanel.itemsButton.onClick.AddListener(ClickEvent_Items);

            // The screen opens on the board view with only the next-mission button; play and back
            // appear after a mission is selected or an action is recorded.
            commonInterface.playObject.SetActive(false);
            commonInterface.nextMissionObject.SetActive(true);
            commonInterface.backButtonObject.SetActive(false);

            commonInterface.outerButtonImage.color = outerButtonInitialColor;

            commonInterface.mainCamera.fieldOfView = FOVTemp;

            inventorySelectPanel.store.text = MenuManager.instance.TranslateAndChangeCase("titleStoreTab", TextController.ChangeCase.Upper);

            outerButtonColorTemp = outerButtonInitialColor;

            // The entry's eventID is overwritten, so whatever event the inspector gave it, entry 1
            // handles pointer down and entry 0 pointer up.
            EventTrigger.Entry playerAvatarDragTrigger_MouseDown = equipmentPanel.buttonRotatePlayerEventTrigger.triggers[1];
            playerAvatarDragTrigger_MouseDown.eventID = EventTriggerType.PointerDown;
            playerAvatarDragTrigger_MouseDown.callback.AddListener((data) => {
                equipmentPanel.playerAvatarSimpleRotation.SetMouseIsDownAndEnable(true);
            });
            EventTrigger.Entry playerAvatarDragTrigger_MouseUp = equipmentPanel.buttonRotatePlayerEventTrigger.triggers[0];
            playerAvatarDragTrigger_MouseUp.eventID = EventTriggerType.PointerUp;
            playerAvatarDragTrigger_MouseUp.callback.AddListener((data) => {
                equipmentPanel.playerAvatarSimpleRotation.SetMouseIsDownAndEnable(false);
            });

            // Swiping starts disabled and only the pointer-down handler turns it on.
            commonInterface.swipeChapterBoards.SetEnable(false);
            EventTrigger.Entry swipeChapterBoards_MouseDown = commonInterface.swipeChapterBoardsEventTrigger.triggers[1];
            swipeChapterBoards_MouseDown.eventID = EventTriggerType.PointerDown;
            swipeChapterBoards_MouseDown.callback.AddListener((data) => {
                commonInterface.swipeChapterBoards.SetEnable(true);
            });
            commonInterface.swipeChapterBoardsEventTrigger.triggers.Add(swipeChapterBoards_MouseDown);
            EventTrigger.Entry swipeChapterBoards_MouseUp = commonInterface.swipeChapterBoardsEventTrigger.triggers[0];
            swipeChapterBoards_MouseUp.eventID = EventTriggerType.PointerUp;
            swipeChapterBoards_MouseUp.callback.AddListener((data) => {
                commonInterface.swipeChapterBoards.SetEnable(false);
            });
            commonInterface.swipeChapterBoardsEventTrigger.triggers.Add(swipeChapterBoards_MouseUp);

            MoveCameraToBoard(boardIndex);

            WeightBarAnimation();

            // Subscribes the no-op so customUpdate has at least one handler when Update runs.
            customUpdate += Return;

            MenuManager.instance.Login();

            playingBGM1 = true;

            //If the released mission was never played, a post-it with the release date is placed on the photo of its act.
            MissionsDatabase modeInfoContainerTemp = MenuManager.instance.GetMissionsDatabase();
            if (!string.IsNullOrEmpty(MenuManager.instance.GetReleaseSceneName()))
            {
                MissionsDatabase.MissionIndexInfo releaseMissionInfoTemp = modeInfoContainerTemp.GetMissionInfo(MenuManager.instance.GetReleaseSceneName());
                // Builds the save key from the release mission's chapter and act with fixed
                // mission and difficulty parts, e.g. chapter 2 act 3 gives "C2_A3_M1_D1"; the
                // post-it is added only while that save has never been played.
                string releaseMissionKeyTemp = "C" + releaseMissionInfoTemp.chapter + "_A" + releaseMissionInfoTemp.act + "_M1_D1";
                if (PlayerLevelController.instance.GetMissionsSave(releaseMissionKeyTemp).timesPlayed == 0)
                {
                    int actCounterTemp = 0;
                    bool foundActTemp = false;
                    // Counts the acts before the one that holds the release scene to get its flat
                    // photo index: with chapters of 3 and 4 acts and the release in the second
                    // chapter's first act, the count stops at 3.
                    for (int c = 0; c < modeInfoContainerTemp.chapters.Length; c++)
                    {
                        for (int a = 0; a < modeInfoContainerTemp.chapters[c].acts.Length; a++)
                        {
                            for (int m = 0; m < modeInfoContainerTemp.chapters[c].acts[a].missions.Length; m++)
                            {
                                if (modeInfoContainerTemp.chapters[c].acts[a].missions[m].sceneFileName == MenuManager.instance.GetReleaseSceneName())
                                {
                                    foundActTemp = true;
                                    break;
                                }
                            }
                            if (foundActTemp)
                            {
                                break;
                            }
                            else
                            {
                                actCounterTemp++;
                            }
                        }
                        if (foundActTemp)
                        {
                            break;
                        }
                    }
                    // The index check keeps the post-it from being placed when more acts exist
                    // than photos in the scene.
                    if (foundActTemp && actCounterTemp < commonInterface.actPhotos.Length)
                    {
                        // Loads the post-it prefab by name from a Resources folder and parents it
                        // to the act photo; ToShortDateString formats the date in the current
                        // culture.
                        GameObject postItPrefab = Resources.Load<GameObject>("PostIt");
                        GameObject postITIntance = Instantiate(postItPrefab, commonInterface.actPhotos[actCounterTemp].transform);
                        postITIntance.GetComponent<PostIt>().SetPostIt(MenuManager.instance.GetReleaseDate().ToShortDateString());
                    }
                }
            }
        }

        /// <summary>
        /// Keyboard shortcuts work only when no finger is on the screen; Escape, Backspace and the
        /// right mouse button all run the back step.
        /// </summary>
        void Update()
        {
            if (Input.touchCount < 1)
            {
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    ClickEvent_NextChapter();
                }

                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    ClickEvent_PreviousChapter();
                }

                if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.Mouse1))
                {
                    ClickEvent_Back();
                }
            }

            customUpdate();
        }

        /// <summary>
        /// Walks every act in flat order and sets up its photo: unlocked when cheating, when the
        /// current stage reaches the act's flat position plus one, or when the stage is 0, and also
        /// when the player has enough total stars. Unlocked photos get a click handler and a
        /// completion value; the last one unlocked becomes the next-mission target.
        /// </summary>
        public void StartElements()
        {
            List<Transform> relationShipLineTransformList = new List<Transform>();
            actCounter = 0;

            for (c = 0; c < MenuManager.instance.GetMissionsDatabase().chapters.Length; c++)
            {
                for (a = 0; a < MenuManager.instance.GetMissionsDatabase().chapters[c].acts.Length; a++)
                {
                    // The index check lets the database have more acts than photos in the scene;
                    // the counter still moves on so later acts keep their flat positions.
                    if (actCounter < commonInterface.actPhotos.Length && commonInterface.actPhotos[actCounter] != null)
                    {
                        condition = false;
                        showStarsToUnlock = false;

                        // Example: with current stage 3, acts at flat indexes 0, 1 and 2 pass this
                        // test (3 >= 1, 2, 3) and index 3 does not.
                        if (cheating || MenuManager.instance.GetCurrentStage() >= actCounter + 1 || MenuManager.instance.GetCurrentStage() == 0)
                        {
                            // Every act the player has reached adds a point to the relationship
                            // line, even when it still needs stars.
                            relationShipLineTransformList.Add(commonInterface.actPhotos[actCounter].GetRelationshipLinePosition());

                            if (cheating || MenuManager.instance.GetPlayerTotalStars() >= MenuManager.instance.GetMissionsDatabase().chapters[c].acts[a].starsToUnlock)
                            {
                                //CALCULATE COMPLETION PROGRESS
                                if (MenuManager.instance.GetMissionsDatabase().chapters[c].acts[a].missions.Length > 0)
                                {
                                    starsCounter = 0;

                                    for (m = 0; m < MenuManager.instance.GetMissionsDatabase().chapters[c].acts[a].missions.Length; m++)
                                    {
                                        saveDataMissionProgressTemp = MenuManager.instance.GetMissionsSave(MenuManager.instance.GetMissionsDatabase().chapters[c].acts[a].missions[m].sceneFileName);
                                        if (saveDataMissionProgressTemp != null)
                                        {
                                            starsCounter = starsCounter + saveDataMissionProgressTemp.stars;
                                        }
                                    }

                                    // Completion is stars earned over stars possible: 4 missions
                                    // at 3 stars each with 6 stars earned gives 6 / 12 = 0.5. An
                                    // act with no missions counts as complete.
                                    completionProgress = (float)starsCounter / (float)(MenuManager.instance.GetMissionsDatabase().chapters[c].acts[a].missions.Length * MenuManager.instance.GetMissionsDatabase().starsPerMission);
                                }
                                else
                                {
                                    completionProgress = 1.0f;
                                }

                                // c, a and actCounter are fields that keep changing, so the click
                                // lambda captures these local copies; capturing the fields would
                                // make every photo open the last act visited.
                                int photoIndexTemp = actCounter;
                                int c_temp = c;
                                int a_temp = a;

                                commonInterface.actPhotos[actCounter].button.onClick.RemoveAllListeners();
                                commonInterface.actPhotos[actCounter].button.onClick.AddListener(() => ClickEvent_PhotoButton(photoIndexTemp, c_temp, a_temp));

                                nextPhotoIndex = actCounter;
                                nextChapterIndex = c;
                                nextActIndex = a;

                                condition = true;
                            }
                            else if (MenuManager.instance.GetCurrentStage() - 1 == actCounter)
                            {
                                showStarsToUnlock = true;
                            }
                        }

                        commonInterface.actPhotos[actCounter].SetActPhoto(condition, MenuManager.instance.GetMissionsDatabase().chapters[c].acts[a].photoMaterial, completionProgress, MenuManager.instance.GetMissionsDatabase().chapters[c].acts[a].starsToUnlock.ToString("n0"), showStarsToUnlock);
                    }
                    actCounter++;
                }
            }

            if (!cheating)
            {
                MoveCameraToBoard(boardIndex);
            }

            if (commonInterface.relationshipLineController != null)
            {
                commonInterface.relationshipLineController.GenerateRelationshipLine(relationShipLineTransformList.Count, relationShipLineTransformList.ToArray());
            }

            // GetCurrentMissionStage takes chapter and act counted from 1, hence the +1 on the
            // zero-based indexes.
            nextMissionIndex = MenuManager.instance.GetCurrentMissionStage(nextChapterIndex + 1, nextActIndex + 1);

            missionSelectPanel.gameObject.SetActive(false);
            missionInfoPanel.gameObject.SetActive(false);
            equipmentPanel.gameObject.SetActive(false);
            inventorySelectPanel.gameObject.SetActive(false);

            commonInterface.outerButton.onClick.AddListener(ClickEvent_OuterButton);
            commonInterface.outerButtonObject.SetActive(false);

            equipmentPanel.level.text = MenuManager.instance.TranslateAndChangeCase("titleLevel", TextController.ChangeCase.Upper) + " " + MenuManager.instance.GetPlayerLevel();
            equipmentPanel.xp.text = MenuManager.instance.GetCurrentPlayerXP() + " " + "/" + " " + MenuManager.instance.GetFinalLevelXP().ToString("n0");
            equipmentPanel.lives.text = "×" + " " + MenuManager.instance.GetPlayerLife();

            if (MenuManager.instance.GetShieldQuantity() > 0)
            {
                equipmentPanel.shields.text = "×" + " " + MenuManager.instance.GetShieldQuantity();
                equipmentPanel.shieldsObject.SetActive(true);
            }
            else
            {
                equipmentPanel.shieldsObject.SetActive(false);
            }

            RefreshBullets();

            equipmentPanel.levelProgressBar.fillAmount = MenuManager.instance.GetLevelBarFillAmount();

            // Only the fill height changes: anchorMax.x is read back and kept, and y is the weight
            // fill fraction.
            v2Temp.x = equipmentPanel.weightBarRectTransform.anchorMax.x;
            v2Temp.y = MenuManager.instance.GetWeightFillAmount();
            equipmentPanel.weightBarRectTransform.anchorMax = v2Temp;

            commonInterface.adAvailableObject.SetActive(true);
        }

        /// <summary>
        /// Copies the currency totals into the top bar and sizes the token bar: the filled width is
        /// the texture width times the token amount over the maximum, so a 256 px texture with 2 of
        /// 4 tokens gives 128 px, and each UV rect shows one texture segment per token.
        /// </summary>
        public void RefreshTopBarValues()
        {
            commonInterface.playerTotalStarsText.text = MenuManager.instance.GetPlayerTotalStars().ToString("n0");
            commonInterface.playerCashText.text = MenuManager.instance.GetNormalCurrencyAmount().ToString("n0");
            commonInterface.playerDiamondsText.text = MenuManager.instance.GetPremiumCurrencyAmount().ToString("n0");
            commonInterface.playerBountyText.text = MenuManager.instance.GetBountyAmount().ToString("n0");

            //We need to adapt the size of the token bar depending of the size of it's texture
            v2Temp = commonInterface.tokensBarBGRectTransform.sizeDelta;
            v2Temp.x = (float)commonInterface.tokensBarBG.mainTexture.width * (float)MenuManager.instance.GetTokensMax() / MenuManager.instance.GetTokensMax();
            commonInterface.tokensBarBGRectTransform.sizeDelta = v2Temp;
            v2Temp = commonInterface.tokensBarFilledRectTransform.sizeDelta;
            v2Temp.x = (float)commonInterface.tokensBarBG.mainTexture.width * (float)MenuManager.instance.GetTokensAmount() / MenuManager.instance.GetTokensMax();
            commonInterface.tokensBarFilledRectTransform.sizeDelta = v2Temp;

            //Each segment of a token bar taks 1/4 of the texture
            //We need to remember to modify the rect so we cannot modify edit the components directly, here's the parameters we need to modify on the UVRect
            rectTemp = commonInterface.tokensBarBG.uvRect;
            v2Temp = rectTemp.size;
            v2Temp.x = MenuManager.instance.GetTokensMax() / tokenBarsOnTexture;
            rectTemp.size = v2Temp;
            commonInterface.tokensBarBG.uvRect = rectTemp;
            rectTemp = commonInterface.tokensBarFilled.uvRect;
            v2Temp = rectTemp.size;
            v2Temp.x = MenuManager.instance.GetTokensAmount() / tokenBarsOnTexture;
            rectTemp.size = v2Temp;
            commonInterface.tokensBarFilled.uvRect = rectTemp;
        }

        /// <summary>
        /// Allocates one button per mission of the largest act so any act can be shown by reusing
        /// the same objects: acts of 5, 8 and 6 missions give a pool of 8.
        /// </summary>
        void PopulateMissionButtonPool()
        {
            int maxInPool = 0;
            for (c = 0; c < MenuManager.instance.GetMissionsDatabase().chapters.Length; c++)
            {
                for (a = 0; a < MenuManager.instance.GetMissionsDatabase().chapters[c].acts.Length; a++)
                {
                    if (maxInPool < MenuManager.instance.GetMissionsDatabase().chapters[c].acts[a].missions.Length)
                    {
                        maxInPool = MenuManager.instance.GetMissionsDatabase().chapters[c].acts[a].missions.Length;
                    }
                }
            }

            missionButtonPool = new GameObject[maxInPool];
            missionButtonControllerPool = new MissionButtonController[maxInPool];

            for (i = 0; i < missionButtonPool.Length; i++)
            {
                missionButtonPool[i] = Instantiate(missionSelectPanel.missionButtonPrefab, missionSelectPanel.missionButtonPoolContainer);
                missionButtonControllerPool[i] = missionButtonPool[i].GetComponent<MissionButtonController>();
            }
        }

        void PopulateInventoryButtonPool()
        {
            // One button per weapon in the game, enough for either bought-weapon list at full
            // size.
            int maxInPool = MenuManager.instance.GetTotalWeaponsCount();

            inventoryButtonPool = new GameObject[maxInPool];
            inventoryButtonControllerPool = new InventoryButtonController[maxInPool];

            for (int weaponIndex = 0; weaponIndex < maxInPool; weaponIndex++)
            {
                inventoryButtonPool[weaponIndex] = Instantiate(inventorySelectPanel.inventoryButtonPrefab, inventorySelectPanel.buttonPoolContainer);
                inventoryButtonControllerPool[weaponIndex] = inventoryButtonPool[weaponIndex].GetComponent<InventoryButtonController>();
            }
        }

        void PopulateInventoryItemPool()
        {
            int maxInPool = MenuManager.instance.GetTotalItemsCount();

            inventoryItemPool = new GameObject[maxInPool];
            inventoryItemButtonControllerPool = new InventoryItemButtonController[maxInPool];

            for (int itemIndex = 0; itemIndex < maxInPool; itemIndex++)
            {
                inventoryItemPool[itemIndex] = Instantiate(inventorySelectPanel.inventoryItemPrefab, inventorySelectPanel.buttonPoolContainer);
                inventoryItemButtonControllerPool[itemIndex] = inventoryItemPool[itemIndex].GetComponent<InventoryItemButtonController>();
            }
        }

        /// <summary>
        /// Translates the chapter word on first call and returns the cached string afterwards.
        /// </summary>
        string GetChapterTextTranslated()
        {
            if (chapterTranslated == null)
            {
                chapterTranslated = MenuManager.instance.TranslateAndChangeCase("titleChapter", TextController.ChangeCase.Upper);
            }

            return chapterTranslated;
        }

        /// <summary>
        /// Empty handler that keeps the customUpdate invocation list from being empty.
        /// </summary>
        void Return() { }

        /// <summary>
        /// Records a step for the back button. Picking a mission drops the select and equipment
        /// steps, because a new mission restarts the deeper part of the flow: [photo, mission,
        /// select, equipment] plus a mission click becomes [photo, mission]. Duplicates are not
        /// added again, and the back button is shown once any step exists.
        /// </summary>
        void AddPreviousAction(string newAction)
        {
            if (newAction == "clicked_mission")
            {
                previousActions.Remove("clicked_select");
                previousActions.Remove("clicked_equipment");
            }

            if (!previousActions.Contains(newAction))
            {
                previousActions.Add(newAction);
            }

            if (previousActions.Count > 0 && !commonInterface.backButtonObject.activeInHierarchy)
            {
                commonInterface.backButtonObject.SetActive(true);
            }
        }

        public bool GetMainWeaponLocked()
        {
            return mainWeaponLocked;
        }

        public bool GetSpecialWeaponLocked()
        {
            return specialWeaponLocked;
        }

        public bool GetItemsLocked()
        {
            return itemsLocked;
        }

        /// <summary>
        /// Re-enables only the slots that the current mission leaves open; locked slots keep the
        /// disabled state and lock icon that the Lock_ helpers set.
        /// </summary>
        void ResetEquipmentButtonsState()
        {
            if (!mainWeaponLocked)
            {
                equipmentPanel.mainWeaponButton.interactable = true;
                equipmentPanel.mainWeaponButtonImage.color = weaponAvailableColor;
                equipmentPanel.swapButton.interactable = true;
                equipmentPanel.locked_main.enabled = false;
            }

            if (!specialWeaponLocked)
            {
                equipmentPanel.specialWeaponButton.interactable = true;
                equipmentPanel.specialWeaponButtonImage.color = weaponAvailableColor;
                equipmentPanel.swapButton.interactable = true;
                equipmentPanel.locked_special.enabled = false;
            }

            if (!itemsLocked)
            {
                equipmentPanel.itemsButton.interactable = true;
                equipmentPanel.locked_items.enabled = false;
            }
        }

        public void RefreshPlayButtonState()
        {
        }

        /// <summary>
        /// A main weapon index of 0 or more has an icon, while the special slot treats index 0 as
        /// empty and needs an index above 0.
        /// </summary>
        public void RefreshWeapons()
        {
            if (MenuManager.instance.GetMainWeaponIndex() >= 0)
            {
                equipmentPanel.mainWeaponIcon.sprite = MenuManager.instance.GetMainWeapon().weaponIcon;
            }
            else
            {
                equipmentPanel.mainWeaponIcon.sprite = equipmentPanel.noWeaponIcon;
            }

            if (MenuManager.instance.GetSpecialWeaponIndex() > 0)
            {
                equipmentPanel.specialWeaponIcon.sprite = MenuManager.instance.GetSpecialWeapon().weaponIcon;
            }
            else
            {
                equipmentPanel.specialWeaponIcon.sprite = equipmentPanel.noWeaponIcon;
            }
        }

        public void RefreshItems()
        {
            // Starts at item index 1, matching ClickEvent_Items, which also never shows item 0.
            for (int itemIndex = 1; itemIndex < MenuManager.instance.GetTotalItemsCount(); itemIndex++)
            {
                CheckAddAndSubtractButtonState(itemIndex);
            }

            if (MenuManager.instance.GetShieldQuantity() > 0)
            {
                // The avatar body uses mesh variant 1 while any shield is equipped and variant 0
                // otherwise.
                equipmentPanel.playerAvatarController.UpdateBodyMeshes(1);
            }
            else
            {
                equipmentPanel.playerAvatarController.UpdateBodyMeshes(0);
            }
        }

        /// <summary>
        /// Picks the ammo count to show from the lock flags. Items open and weapon open: the
        /// player's total special ammo. Weapon locked: the mission weapon's full load, (clips + 1)
        /// × clip size, so 2 clips of 30 give 90. Items locked with the weapon open: the equipped
        /// weapon's ammo. When the count comes out 0 the ammo row is hidden.
        /// </summary>
        void RefreshBullets()
        {
            //If the user cannot control it's weapons, display the ammo of the selected mission
            int ammoTemp = 0;

            if (!itemsLocked)
            {
                if (!specialWeaponLocked)
                {
                    //If the user has full control of it's weapons it doesn't matter wich weapon is selected
                    ammoTemp = MenuManager.instance.GetSpecialWeaponTotalAmmo();
                }
                else
                {
                    // A locked slot with no special weapon in the mission leaves the count at 0,
                    // which hides the ammo row.
                    if (selectedMissionTemp.specialWeapon != AvailableWeapons.Weapons._NONE)
                    {
                        WeaponUpgrades weaponUpgradeTemp = MenuManager.instance.GetWeaponUpgrade((int)selectedMissionTemp.specialWeapon, MenuManager.instance.GetWeaponCurrentUpgradeIndex((int)selectedMissionTemp.specialWeapon));
                        ammoTemp = (weaponUpgradeTemp.clips + 1) * weaponUpgradeTemp.clipSize;
                    }
                }
            }
            else
            {
                if (!specialWeaponLocked)
                {
                    //If an item cannot be selected, display the ammo of the selected weapon
                    ammoTemp = MenuManager.instance.GetSpecialWeaponAmmo();
                }
                else
                {
                    if (selectedMissionTemp.specialWeapon != AvailableWeapons.Weapons._NONE)
                    {
                        //If the weapon cannot be selected, display the ammo of the mission's weapon with the item bonus applied.
                        WeaponUpgrades weaponUpgradeTemp = MenuManager.instance.GetWeaponUpgrade((int)selectedMissionTemp.specialWeapon, MenuManager.instance.GetWeaponCurrentUpgradeIndex((int)selectedMissionTemp.specialWeapon));
                        ammoTemp = (weaponUpgradeTemp.clips + 1) * weaponUpgradeTemp.clipSize;
                        // Each item key of the mission adds its extraAmmoPercentage times the clip
                        // size; with a value of 1 and a clip of 30 the total grows by 30, and a
                        // key listed twice counts twice.
                        for (int itemIndex = 0; itemIndex < selectedMissionTemp.itemsKeys.Count; itemIndex++)
                        {
                            ammoTemp = ammoTemp + (MenuManager.instance.GetItem(selectedMissionTemp.itemsKeys[itemIndex]).extraAmmoPercentage * weaponUpgradeTemp.clipSize);
                        }
                    }
                }
            }

            if (ammoTemp > 0)
            {
                equipmentPanel.bulletsObject.SetActive(true);
                equipmentPanel.bullets.text = "×" + " " + ammoTemp.ToString();
            }
            else
            {
                equipmentPanel.bulletsObject.SetActive(false);
            }
        }

        /// <summary>
        /// With any weapon lock the avatar's hand, holster and backpack are emptied and it returns
        /// to its reset pose. Otherwise the weapon that starts in hand is shown in hand: the
        /// special one with the main one holstered, or the main one with the special one on the
        /// back. Setting a UI transform as first sibling reorders the weapon slots to match.
        /// </summary>
        public void RefreshAvatarWeapons()
        {
            if (mainWeaponLocked || specialWeaponLocked)
            {
                equipmentPanel.playerAvatarController.SetWeaponHand(string.Empty, null);
                equipmentPanel.playerAvatarController.SetWeaponHolster(string.Empty, null);
                equipmentPanel.playerAvatarController.SetWeaponBackpack(string.Empty, null);

                equipmentPanel.playerAvatarController.TriggerAnimation("RESET");
            }
            else
            {
                mainWeaponTemp = MenuManager.instance.GetMainWeapon();
                specialWeaponTemp = MenuManager.instance.GetSpecialWeapon();

                if (MenuManager.instance.GetStartWithSpecialWeapon())
                {
                    // In the special-first mode the avatar is changed only when a special weapon
                    // is equipped (index above 0).
                    if (specialWeaponTemp.weaponIndex > 0)
                    {
                        equipmentPanel.specialWeaponTransform.SetAsFirstSibling();

                        equipmentPanel.playerAvatarController.SetWeaponHand(specialWeaponTemp.weaponPrefab.name, MenuManager.instance.GetWeaponCurrentSkin(specialWeaponTemp.weaponIndex).weaponSkin);
                        equipmentPanel.playerAvatarController.SetWeaponHolster(mainWeaponTemp.weaponPrefab.name, MenuManager.instance.GetWeaponCurrentSkin(mainWeaponTemp.weaponIndex).weaponSkin);
                        equipmentPanel.playerAvatarController.SetWeaponBackpack(string.Empty, null);

                        equipmentPanel.playerAvatarController.TriggerAnimation("Equip_" + specialWeaponTemp.weaponEquipAnimationType);
                    }
                }
                else
                {
                    equipmentPanel.mainWeaponTransform.SetAsFirstSibling();

                    equipmentPanel.playerAvatarController.SetWeaponHand(mainWeaponTemp.weaponPrefab.name, MenuManager.instance.GetWeaponCurrentSkin(mainWeaponTemp.weaponIndex).weaponSkin);
                    equipmentPanel.playerAvatarController.SetWeaponHolster(string.Empty, null);

                    equipmentPanel.playerAvatarController.TriggerAnimation("Equip_" + mainWeaponTemp.weaponEquipAnimationType);

                    if (specialWeaponTemp.weaponIndex > 0)
                    {
                        equipmentPanel.playerAvatarController.SetWeaponBackpack(specialWeaponTemp.weaponPrefab.name, MenuManager.instance.GetWeaponCurrentSkin(specialWeaponTemp.weaponIndex).weaponSkin);
                    }
                }
            }
        }

        /// <summary>
        /// Stops the next-mission coroutine only if one exists, then drops it and clears the busy
        /// flag so ClickEvent_NextMission can start a new one.
        /// </summary>
        void StopNextMissionAnimation()
        {
            if (nextMissionAnimationRoutine != null)
            {
                StopCoroutine(nextMissionAnimationRoutine);
                nextMissionAnimationRoutine = null;

                animatingNextMission = false;
            }
        }

        /// <summary>
        /// The minus button shows while at least one of the item is equipped, and the plus button
        /// shows while MenuManager reports the item available to add.
        /// </summary>
        public void CheckAddAndSubtractButtonState(int itemIndex)
        {
            if (MenuManager.instance.GetItemEquippedCount(MenuManager.instance.GetItems(itemIndex).key) <= 0)
            {
                condition_Subtract = false;
            }
            else
            {
                condition_Subtract = true;
            }

            if (MenuManager.instance.GetItemAvailability(MenuManager.instance.GetItems(itemIndex).key))
            {
                condition_Add = true;
            }
            else
            {
                condition_Add = false;
            }

            inventoryItemButtonControllerPool[itemIndex].SetSubtractObject(condition_Subtract);
            inventoryItemButtonControllerPool[itemIndex].SetAddObject(condition_Add);
        }

        /// <summary>
        /// Scrolls the main view back to its left edge on x and keeps the vertical position.
        /// </summary>
        void ResetMainPanelScrollPosition()
        {
            v2Temp.x = 0.0f;
            v2Temp.y = commonInterface.mainScrollRectTransform.anchoredPosition.y;
            commonInterface.mainScrollRectTransform.anchoredPosition = v2Temp;
        }

        /// <summary>
        /// Hides all three store shortcuts so the camera move that follows can show exactly the one
        /// that fits its view.
        /// </summary>
        void DeactivateEveryStoreButton()
        {
            if (commonInterface.genericStoreButtonObject.activeInHierarchy)
            {
                commonInterface.genericStoreButtonObject.SetActive(false);
            }
            if (commonInterface.weaponsStoreButtonObject.activeInHierarchy)
            {
                commonInterface.weaponsStoreButtonObject.SetActive(false);
            }
            if (commonInterface.itemsStoreButtonObject.activeInHierarchy)
            {
                commonInterface.itemsStoreButtonObject.SetActive(false);
            }
        }

        void CloseEveryMenu()
        {
            menuStoreController.Close();
            menuStorePacksController.Close();
            menuSettingsPanelController.Close();
        }

        void Play_SFX_Button()
        {
            MenuManager.instance.Play_SFX_Button();
        }

        /// <summary>
        /// Replaces the login button with the status block and asks MenuManager to put the player's
        /// picture into the avatar image.
        /// </summary>
        public void LoginAuthenticationSuccessful()
        {
            commonInterface.socialLoginObject.SetActive(false);
            commonInterface.socialStatusObject.SetActive(true);
            MenuManager.instance.FetchUserAvatar(commonInterface.userAvatar);
        }

        public void RemoveEvent_PlayButton()
        {
            commonInterface.playButton.onClick.RemoveAllListeners();
        }

        public bool GetPlayButtonIsActive()
        {
            return commonInterface.playObject.activeInHierarchy;
        }
        #region Helpers
        /// <summary>
        /// Locks the main slot on the mission's weapon: the button turns gray and non-interactable,
        /// swapping is disabled, and the icon shows that weapon, or the no-weapon icon when the
        /// index is negative.
        /// </summary>
        void Lock_MainWeapon(int weaponIndex)
        {
            mainWeaponLocked = true;

            equipmentPanel.mainWeaponButton.interactable = false;
            equipmentPanel.mainWeaponButtonImage.color = weaponUnavailableColor;
            equipmentPanel.swapButton.interactable = false;
            equipmentPanel.locked_main.enabled = true;

            if (weaponIndex >= 0)
            {
                equipmentPanel.mainWeaponIcon.sprite = MenuManager.instance.GetWeapon(weaponIndex).weaponIcon;
            }
            else
            {
                equipmentPanel.mainWeaponIcon.sprite = equipmentPanel.noWeaponIcon;
            }
        }

        /// <summary>
        /// Same as the main lock, except that only an index above 0 shows a weapon icon, matching
        /// the special slot's rule that 0 means none.
        /// </summary>
        void Lock_SpecialWeapon(int weaponIndex)
        {
            specialWeaponLocked = true;

            equipmentPanel.specialWeaponButton.interactable = false;
            equipmentPanel.specialWeaponButtonImage.color = weaponUnavailableColor;
            equipmentPanel.swapButton.interactable = false;
            equipmentPanel.locked_special.enabled = true;

            if (weaponIndex > 0)
            {
                equipmentPanel.specialWeaponIcon.sprite = MenuManager.instance.GetWeapon(weaponIndex).weaponIcon;
            }
            else
            {
                equipmentPanel.specialWeaponIcon.sprite = equipmentPanel.noWeaponIcon;
            }
        }

        void Lock_Items()
        {
            itemsLocked = true;

            equipmentPanel.itemsButton.interactable = false;
            equipmentPanel.locked_items.enabled = true;
        }

        /// <summary>
        /// Sets the camera targets for a board view and stores the panels' current x as the closed
        /// margin. The 3D avatar tester is moved to the board so it sits in front of the camera
        /// when a side menu is framed.
        /// </summary>
        void MoveCameraToBoard(int newBoardIndex)
        {
            targetPosition.x = commonInterface.chapterBoards[boardIndex].position.x - cameraBoardReposition.x;
            targetPosition.y = commonInterface.chapterBoards[boardIndex].position.y - cameraBoardReposition.y;
            targetPosition.z = cameraBoardReposition.z;
            targetRotation = Vector3.zero;
            targetFOV = cameraBoardsFOV;

            panelsInitialMargin = commonInterface.panelsRectTransform.anchoredPosition.x;
            panelsAnchorTemp = commonInterface.panelsRectTransform.anchoredPosition;

            //This is the position of the 3D Objects that work as an avatar tester for the user
            commonInterface.equipments3DTransform.position = commonInterface.chapterBoards[boardIndex].position;

            DeactivateEveryStoreButton();
            commonInterface.genericStoreButtonObject.SetActive(true);
            Start_CameraAnimation();
        }

        /// <summary>
        /// Frames an act photo at the board field of view and snaps the panels to the stored closed
        /// margin, so the following panel slide starts from closed.
        /// </summary>
        void MoveCameraToPhoto(int newPhotoIndex)
        {
            targetPosition.x = commonInterface.actPhotos[newPhotoIndex].GetTransform().position.x - cameraPhotoReposition.x;
            targetPosition.y = commonInterface.actPhotos[newPhotoIndex].GetTransform().position.y - cameraPhotoReposition.y;
            targetPosition.z = cameraPhotoReposition.z;
            targetRotation = Vector3.zero;
            targetFOV = cameraBoardsFOV;

            fillMissionSelectTemp = 0.0f;
            fillMissionSelectTarget = 1.0f;

            //Used to disable radial reveal transition
            panelsAnchorTemp.x = panelsInitialMargin;
            panelsAnchorTarget.y = commonInterface.panelsRectTransform.anchoredPosition.y;
            commonInterface.panelsRectTransform.anchoredPosition = panelsAnchorTemp;

            DeactivateEveryStoreButton();
            commonInterface.genericStoreButtonObject.SetActive(true);
            Start_CameraAnimation();
        }

        /// <summary>
        /// The side menu views share one pattern: offset from the current board, tilt to a fixed
        /// rotation, narrow the field of view, and show the store shortcut that fits the view.
        /// </summary>
        void MoveCameraToMenus_Weapon()
        {
            targetPosition.x = commonInterface.chapterBoards[boardIndex].position.x + cameraWeaponsReposition.x;
            targetPosition.y = commonInterface.chapterBoards[boardIndex].position.y + cameraWeaponsReposition.y;
            targetPosition.z = cameraWeaponsReposition.z;
            targetRotation = cameraWeaponsRotation;
            targetFOV = cameraMenusFOV;

            panelsInitialMargin = commonInterface.panelsRectTransform.anchoredPosition.x;
            panelsAnchorTemp = commonInterface.panelsRectTransform.anchoredPosition;

            DeactivateEveryStoreButton();
            commonInterface.itemsStoreButtonObject.SetActive(true);
            Start_CameraAnimation();
        }

        void MoveCameraToMenus_Items()
        {
            targetPosition.x = commonInterface.chapterBoards[boardIndex].position.x + cameraItemsReposition.x;
            targetPosition.y = commonInterface.chapterBoards[boardIndex].position.y + cameraItemsReposition.y;
            targetPosition.z = cameraItemsReposition.z;
            targetRotation = cameraItemsRotation;
            targetFOV = cameraMenusFOV;

            panelsInitialMargin = commonInterface.panelsRectTransform.anchoredPosition.x;
            panelsAnchorTemp = commonInterface.panelsRectTransform.anchoredPosition;

            DeactivateEveryStoreButton();
            commonInterface.weaponsStoreButtonObject.SetActive(true);
            Start_CameraAnimation();
        }

        void MoveCameraToSettings()
        {
            targetPosition.x = commonInterface.chapterBoards[boardIndex].position.x + cameraSettingsReposition.x;
            targetPosition.y = commonInterface.chapterBoards[boardIndex].position.y + cameraSettingsReposition.y;
            targetPosition.z = cameraSettingsReposition.z;
            targetRotation = cameraSettingsRotation;
            targetFOV = cameraMenusFOV;

            panelsInitialMargin = commonInterface.panelsRectTransform.anchoredPosition.x;
            panelsAnchorTemp = commonInterface.panelsRectTransform.anchoredPosition;

            DeactivateEveryStoreButton();
            commonInterface.genericStoreButtonObject.SetActive(true);
            Start_CameraAnimation();
        }

        void MoveCameraToPacks()
        {
            targetPosition.x = commonInterface.chapterBoards[boardIndex].position.x + cameraPakcsReposition.x;
            targetPosition.y = commonInterface.chapterBoards[boardIndex].position.y + cameraPakcsReposition.y;
            targetPosition.z = cameraPakcsReposition.z;
            targetRotation = cameraPacksRotation;
            targetFOV = cameraMenusFOV;

            panelsInitialMargin = commonInterface.panelsRectTransform.anchoredPosition.x;
            panelsAnchorTemp = commonInterface.panelsRectTransform.anchoredPosition;

            DeactivateEveryStoreButton();
            commonInterface.genericStoreButtonObject.SetActive(true);
            Start_CameraAnimation();
        }

        /// <summary>
        /// The flag stops CameraAnimation from being subscribed twice when several camera moves are
        /// requested before one finishes.
        /// </summary>
        void Start_CameraAnimation()
        {
            if (!animatingCamera)
            {
                animatingCamera = true;
                customUpdate += CameraAnimation;
            }
        }

        void Stop_CameraAnimation()
        {
            if (animatingCamera)
            {
                animatingCamera = false;
                customUpdate -= CameraAnimation;
            }
        }

        /// <summary>
        /// Eases position, rotation and field of view together at the same rate, but only position
        /// decides the end: once the camera is within the tolerance it snaps all three to their
        /// targets and unsubscribes.
        /// </summary>
        void CameraAnimation()
        {
            if (Vector3.Distance(positionTemp, targetPosition) > proximityTolerance)
            {
                positionTemp.x += (targetPosition.x - positionTemp.x) * cameraTransitionSpeed * Time.deltaTime;
                positionTemp.y += (targetPosition.y - positionTemp.y) * cameraTransitionSpeed * Time.deltaTime;
                positionTemp.z += (targetPosition.z - positionTemp.z) * cameraTransitionSpeed * Time.deltaTime;
                commonInterface.cameraTransform.position = positionTemp;

                rotationTemp.x += (targetRotation.x - rotationTemp.x) * cameraTransitionSpeed * Time.deltaTime;
                rotationTemp.y += (targetRotation.y - rotationTemp.y) * cameraTransitionSpeed * Time.deltaTime;
                rotationTemp.z += (targetRotation.z - rotationTemp.z) * cameraTransitionSpeed * Time.deltaTime;
                v3TempRot = rotationTemp;
                quaternionTemp.eulerAngles = v3TempRot;
                commonInterface.cameraTransform.rotation = quaternionTemp;

                FOVTemp += (targetFOV - FOVTemp) * cameraTransitionSpeed * Time.deltaTime;
                commonInterface.mainCamera.fieldOfView = FOVTemp;
            }
            else if (commonInterface.cameraTransform.position != targetPosition)
            {
                commonInterface.cameraTransform.position = targetPosition;
                v3TempRot = targetRotation;
                quaternionTemp.eulerAngles = v3TempRot;
                commonInterface.cameraTransform.rotation = quaternionTemp;
                commonInterface.mainCamera.fieldOfView = targetFOV;
                Stop_CameraAnimation();
            }

        }

        void Start_PanelsAnimation()
        {
            if (!animatingPanels)
            {
                animatingPanels = true;
                customUpdate += PanelsAnimation;
            }
        }

        void Stop_PanelsAnimation()
        {
            if (animatingPanels)
            {
                animatingPanels = false;
                customUpdate -= PanelsAnimation;
            }
        }

        /// <summary>
        /// Works out where the panel row should rest: the closed margin minus the width of each
        /// open info, equipment and inventory panel. With margin 0, info 400 and equipment 500
        /// wide, the target is -900. The mission list panel adds nothing.
        /// </summary>
        void PanelsAnimation()
        {
            panelsAnchorTarget.x = panelsInitialMargin;
            if (missionInfoPanel.gameObject.activeInHierarchy)
            {
                panelsAnchorTarget.x += -missionInfoPanel.rectTransform.sizeDelta.x;
            }
            if (equipmentPanel.gameObject.activeInHierarchy)
            {
                panelsAnchorTarget.x += -equipmentPanel.rectTransform.sizeDelta.x;
            }
            if (inventorySelectPanel.gameObject.activeInHierarchy)
            {
                panelsAnchorTarget.x += -inventorySelectPanel.rectTransform.sizeDelta.x;
            }

            // Eases x toward the target and reads y from the live transform each frame, so
            // vertical layout changes are not undone.
            if (Mathf.Abs(panelsAnchorTemp.x - panelsAnchorTarget.x) > proximityTolerance)
            {
                panelsAnchorTemp.x += (panelsAnchorTarget.x - panelsAnchorTemp.x) * cameraTransitionSpeed * Time.deltaTime;
                panelsAnchorTemp.y = commonInterface.panelsRectTransform.anchoredPosition.y;
                commonInterface.panelsRectTransform.anchoredPosition = panelsAnchorTemp;
            }
            else if (commonInterface.panelsRectTransform.anchoredPosition != panelsAnchorTarget)
            {
                commonInterface.panelsRectTransform.anchoredPosition = panelsAnchorTarget;
                Stop_PanelsAnimation();
            }

            // Keeps the main scroll view as wide as the open panels, using the final target and
            // not the eased position: a target of -900 gives a width of 900.
            v2Temp.y = commonInterface.mainScrollViewRectTransform.sizeDelta.y;
            v2Temp.x = -panelsAnchorTarget.x;
            commonInterface.mainScrollViewRectTransform.sizeDelta = v2Temp;
        }

        void Start_OuterButtonColorAnimation()
        {
            if (!animatingOuterButtonColor)
            {
                animatingOuterButtonColor = true;
                customUpdate += OuterButtonColorAnimation;
            }
        }

        void Stop_OuterButtonColorAnimation()
        {
            if (animatingOuterButtonColor)
            {
                animatingOuterButtonColor = false;
                customUpdate -= OuterButtonColorAnimation;
            }
        }

        /// <summary>
        /// Eases only the alpha of the overlay button; the final snap assigns the full target color
        /// and unsubscribes.
        /// </summary>
        void OuterButtonColorAnimation()
        {
            if (Mathf.Abs(outerButtonColorTemp.a - outerButtonColorTarget.a) > proximityTolerance)
            {
                outerButtonColorTemp.a += (outerButtonColorTarget.a - outerButtonColorTemp.a) * cameraTransitionSpeed * Time.deltaTime;
                commonInterface.outerButtonImage.color = outerButtonColorTemp;
            }
            else if (commonInterface.outerButtonImage.color.a != outerButtonColorTarget.a)
            {
                commonInterface.outerButtonImage.color = outerButtonColorTarget;
                Stop_OuterButtonColorAnimation();
            }
        }

        /// <summary>
        /// Hidden while a weapon lock is on or the weight limit is skipped. Otherwise it fills the
        /// bar by equipped weight over maximum, clamped to 0..1, and grows the limit icon: 5 of 10
        /// gives 64 + 0.5 × 36 = 82. Any weight over the limit turns the icon and bar red and sets
        /// the icon to 125.
        /// </summary>
        public void WeightBarAnimation()
        {
            if (mainWeaponLocked || specialWeaponLocked || MenuManager.instance.GetSkipWeightLimit())
            {
                if (equipmentPanel.weightBarObject.activeInHierarchy)
                {
                    equipmentPanel.weightBarObject.SetActive(false);
                }
                return;
            }
            else if (!equipmentPanel.weightBarObject.activeInHierarchy)
            {
                equipmentPanel.weightBarObject.SetActive(true);
            }

            equipmentPanel.maxWeight.text = MenuManager.instance.GetMaxWeight().ToString("n");
            equipmentPanel.weight.text = MenuManager.instance.GetWeightOfEquipped().ToString("n");

            equipmentPanel.maxWeightIcon.color = initialWeightIconColor;
            equipmentPanel.actualWeightBarImage.color = initialActualWeightBarColor;
            equipmentPanel.actualWeighBarTextField.color = initialActualWeightBarColor;
            weightPercentage = MenuManager.instance.GetWeightOfEquipped() / MenuManager.instance.GetMaxWeight();

            v2Temp.x = equipmentPanel.weightBarRectTransform.anchorMax.x;
            v2Temp.y = Mathf.Clamp01(weightPercentage);
            equipmentPanel.weightBarRectTransform.anchorMax = v2Temp;

            if (MenuManager.instance.GetWeightOfEquipped() > MenuManager.instance.GetMaxWeight())
            {
                equipmentPanel.maxWeightIcon.color = Color.red;
                equipmentPanel.actualWeightBarImage.color = Color.red;
                equipmentPanel.actualWeighBarTextField.color = Color.red;
                v2Temp.x = weightIconMaxSize + 25.0f;
                v2Temp.y = weightIconMaxSize + 25.0f;
            }
            else
            {
                v2Temp = equipmentPanel.maxWeightIconRectTransform.sizeDelta;
                sizeCalculation = Mathf.Clamp(weightIconMinSize + MenuManager.instance.GetWeightOfEquipped() / MenuManager.instance.GetMaxWeight() * 36.0f, weightIconMinSize, weightIconMaxSize);
                v2Temp.x = sizeCalculation;
                v2Temp.y = sizeCalculation;
            }

            equipmentPanel.maxWeightIconRectTransform.sizeDelta = v2Temp;
        }

        /// <summary>
        /// Board views use track 1 and act and mission views use track 2; the flag prevents
        /// restarting a crossfade that already happened.
        /// </summary>
        void Play_BGM_1()
        {
            if (!playingBGM1)
            {
                playingBGM1 = true;
                SoundController.instance.SetFirstToSeconds(false);
                SoundController.instance.BGMCrossFade();
            }
        }

        void Play_BGM_2()
        {
            if (playingBGM1)
            {
                playingBGM1 = false;
                SoundController.instance.SetFirstToSeconds(true);
                SoundController.instance.BGMCrossFade();
            }
        }

        /// <summary>
        /// Turns on the raycast blocker before the token sprites move, so UI clicks land on the
        /// blocker during the animation.
        /// </summary>
        public void PlayTokenAnimation()
        {
            commonInterface.raycastBlocker.enabled = true;
            tokenSpriteAnimations.GotoPosition();
        }

        /// <summary>
        /// Plays the next-mission shortcut as a timed sequence: open the target act's photo, then
        /// the mission info, then the equipment screen, pausing between steps. It starts from the
        /// act StartElements chose, and when that act's current mission is the release scene it
        /// looks for another act with an unplayed current mission.
        /// </summary>
        IEnumerator NexMissionAnimationDelayed()
        {
            commonInterface.adAvailableObject.SetActive(false);

            animatingNextMission = true;
            nextMissionIndex = MenuManager.instance.GetCurrentMissionStage(nextChapterIndex + 1, nextActIndex + 1);
            boardIndex = nextChapterIndex;
            panelsAnchorTemp.x = panelsInitialMargin;
            panelsAnchorTarget.x = panelsInitialMargin;
            // Snaps the panel row closed before anything opens, so each later panel slide starts
            // from the same place.
            commonInterface.panelsRectTransform.anchoredPosition = panelsAnchorTarget;

            //Loop to find the Act of the released level, in case we need it for the animation.
            bool foundMission = false;
            bool haveNexMission = true;
            int nextChapterIndex_temp = 0;
            int nextActIndex_temp = 0;
            int nextPhotoIndex_temp = 0;
            int nextMissionIndex_temp = 0;
            // Name of the mission this run would open by default, compared with the release scene
            // to decide whether to search.
            string nextMissionName = MenuManager.instance.GetMissionsDatabase().chapters[nextChapterIndex].acts[nextActIndex].missions[nextMissionIndex].sceneFileName;
            if (MenuManager.instance.GetReleaseSceneName() == nextMissionName)
            {
                int totalChapters = MenuManager.instance.GetMissionsDatabase().chapters.Length;
                for (int c = 0; haveNexMission && (!foundMission && c < totalChapters); c++)
                {
                    int totalActs = MenuManager.instance.GetMissionsDatabase().chapters[c].acts.Length;
                    // The search stops at the first act whose current mission exists and has never
                    // been played: a mission other than the release becomes the target, while the
                    // release scene itself ends the search with no mission to open.
                    for (int a = 0; haveNexMission && (!foundMission && a < totalActs); a++)
                    {
                        //We get the current mission of the player on the actual act.
                        int currentMissionStage = MenuManager.instance.GetPLRCurrentMissionStage(c + 1, a + 1);
                        int totalMissions = MenuManager.instance.GetMissionsDatabase().chapters[c].acts[a].missions.Length;

                        /*If there is a current mission to play, then check if that mission was played at least once and if is not the limit of the missions in the act. We don't want
                        a next mission value that goes into a non-existing index of the mission*/
                        if (currentMissionStage < totalMissions && MenuManager.instance.GetMissionsSave(MenuManager.instance.GetMissionsDatabase().chapters[c].acts[a].missions[currentMissionStage].sceneFileName).timesPlayed == 0)
                        {
                            /*If the level is to be played for the first time we will do the animation, but
                             if the scene unlocked is the one that was released, there is no next mission to animate.*/
                            if (!MenuManager.instance.GetReleaseSceneName().Equals(MenuManager.instance.GetMissionsDatabase().chapters[c].acts[a].missions[currentMissionStage].sceneFileName))
                            {
                                nextChapterIndex_temp = c;
                                nextActIndex_temp = a;
                                // Converts the found chapter and act to a flat photo index by
                                // adding the act counts of earlier chapters: with chapters of 3
                                // and 4 acts, chapter 1 act 2 gives 2 + 3 = 5.
                                nextPhotoIndex_temp = a;
                                for (int p = 0; p < c; p++) nextPhotoIndex_temp += MenuManager.instance.GetMissionsDatabase().chapters[p].acts.Length;
                                nextMissionIndex_temp = currentMissionStage;
                                foundMission = true;
                                haveNexMission = true;
                                break;
                            }
                            else
                            {
                                haveNexMission = false;
                            }
                        }
                    }
                }
            }

            /*We get the current mission of the player in case there is not a next mission (base behaviour) or the next mission integrated in the photo index
            is not where the player has to go according to the progress*/
            if (!foundMission)
            {
                nextChapterIndex_temp = nextChapterIndex;
                nextActIndex_temp = nextActIndex;
                nextPhotoIndex_temp = nextPhotoIndex;
                nextMissionIndex_temp = nextMissionIndex;
            }

            // The act photo opens in every case; only the mission and equipment steps below depend
            // on having a next mission.
            ClickEvent_PhotoButton(nextPhotoIndex_temp, nextChapterIndex_temp, nextActIndex_temp);

            //In case there's not a next mission available, we throw the main panel.
            if (haveNexMission)
            {
                yield return new WaitForSeconds(nextMissionAnimationDelay * 1.5f);
                // ClickEvent_Mission and ClickEvent_Select take the same paths as real clicks, so
                // they also record back-button steps and start panel slides; the button passed is
                // the pool slot at the mission's index, which ClickEvent_PhotoButton has just
                // filled for this act.
                ClickEvent_Mission(MenuManager.instance.GetMissionsDatabase().chapters[nextChapterIndex_temp].acts[nextActIndex_temp].missions[nextMissionIndex_temp].name, nextChapterIndex_temp + 1, nextActIndex_temp + 1, nextMissionIndex_temp + 1, (int)MenuManager.instance.GetMissionsDatabase().chapters[nextChapterIndex_temp].acts[nextActIndex_temp].missions[nextMissionIndex_temp].difficulty, missionButtonControllerPool[nextMissionIndex_temp]);

                yield return new WaitForSeconds(nextMissionAnimationDelay * 1.25f);
                ClickEvent_Select(MenuManager.instance.GetMissionsDatabase().chapters[nextChapterIndex_temp].acts[nextActIndex_temp].missions[nextMissionIndex_temp].sceneFileName);

                yield return new WaitForSeconds(nextMissionAnimationDelay);
            }

            animatingNextMission = false;
            yield return null;
        }
        #endregion
        #region ClickEvents
        /// <summary>
        /// Closes every panel and moves one board back, clamped to the first board: with board 0
        /// selected, the decrement to -1 is clamped back to 0.
        /// </summary>
        public void ClickEvent_PreviousChapter()
        {
            Play_SFX_Button();

            missionSelectPanel.gameObject.SetActive(false);
            missionInfoPanel.gameObject.SetActive(false);
            commonInterface.outerButtonObject.SetActive(false);
            equipmentPanel.gameObject.SetActive(false);
            inventorySelectPanel.gameObject.SetActive(false);

            boardIndex--;
            boardIndex = Mathf.Clamp(boardIndex, 0, commonInterface.chapterBoards.Length - 1);
            MoveCameraToBoard(boardIndex);
        }

        /// <summary>
        /// Mirror of the previous-chapter step, clamped to the last board.
        /// </summary>
        public void ClickEvent_NextChapter()
        {
            Play_SFX_Button();

            missionSelectPanel.gameObject.SetActive(false);
            missionInfoPanel.gameObject.SetActive(false);
            commonInterface.outerButtonObject.SetActive(false);
            equipmentPanel.gameObject.SetActive(false);
            inventorySelectPanel.gameObject.SetActive(false);

            boardIndex++;
            boardIndex = Mathf.Clamp(boardIndex, 0, commonInterface.chapterBoards.Length - 1);
            MoveCameraToBoard(boardIndex);
        }

        /// <summary>
        /// Resets the screen to the plain board view: it clears the back history, snaps the panels
        /// closed, hides every panel, menu and action button, stops the next-mission sequence, and
        /// brings back the next-mission and free-diamonds buttons. Most menu handlers call it first
        /// so they open from a known state.
        /// </summary>
        public void ClickEvent_OuterButton()
        {
            previousActions.Clear();

            outerButtonColorTarget = outerButtonInitialColor;

            panelsAnchorTemp.x = panelsInitialMargin;
            panelsAnchorTarget.x = panelsInitialMargin;

            missionSelectPanel.gameObject.SetActive(false);
            missionInfoPanel.gameObject.SetActive(false);
            equipmentPanel.gameObject.SetActive(false);
            equipmentPanel.avatarCamera.enabled = false;
            inventorySelectPanel.gameObject.SetActive(false);
            menuStoreController.Close();
            menuStorePacksController.Close();
            menuSettingsPanelController.Close();
            commonInterface.panelsRectTransform.anchoredPosition = panelsAnchorTarget;
            commonInterface.outerButtonObject.SetActive(false);
            commonInterface.playObject.SetActive(false);
            commonInterface.selectButtonObject.SetActive(false);
            commonInterface.panels.SetActive(false);
            commonInterface.backButtonObject.SetActive(false);
            commonInterface.nextMissionObject.SetActive(true);

            commonInterface.adAvailableObject.SetActive(true);

            DeactivateEveryStoreButton();
            commonInterface.genericStoreButtonObject.SetActive(true);
            CloseEveryMenu();
            StopNextMissionAnimation();

            MoveCameraToBoard(boardIndex);
            Play_BGM_1();
        }

        /// <summary>
        /// Undoes the last recorded step. Steps that opened a full view (photo, store, events,
        /// settings) go back to the board view, while deeper steps close just their panel: [photo,
        /// mission, select] closes the equipment panel and leaves [photo, mission]. The panel slide
        /// restarts so the row shrinks to the remaining panels.
        /// </summary>
        void ClickEvent_Back()
        {
            Play_SFX_Button();

            if (previousActions.Count - 1 >= 0)
            {
                switch (previousActions[previousActions.Count - 1])
                {
                    case "clicked_photo":
                        ClickEvent_OuterButton();
                        Play_BGM_1();
                        break;
                    case "clicked_mission":
                        missionInfoPanel.gameObject.SetActive(false);
                        previousButton.SetPressed(false);
                        commonInterface.nextMissionObject.SetActive(true);
                        commonInterface.selectButtonObject.SetActive(false);
                        break;
                    case "clicked_select":
                        equipmentPanel.gameObject.SetActive(false);
                        equipmentPanel.avatarCamera.enabled = false;
                        commonInterface.playObject.SetActive(false);
                        commonInterface.selectButtonObject.SetActive(true);
                        commonInterface.nextMissionObject.SetActive(false);
                        break;
                    case "clicked_equipment":
                        inventorySelectPanel.gameObject.SetActive(false);
                        ResetEquipmentButtonsState();
                        break;
                    case "clicked_store":
                        ClickEvent_OuterButton();
                        break;
                    case "clicked_events":
                        ClickEvent_OuterButton();
                        break;
                    case "clicked_settings":
                        ClickEvent_OuterButton();
                        break;
                    default:
                        break;
                }
            }

            // When the switch went through ClickEvent_OuterButton the list is already empty, so
            // nothing is removed; the back button is hidden either way.
            if (previousActions.Count > 0)
            {
                previousActions.RemoveAt(previousActions.Count - 1);
            }
            else if (commonInterface.backButtonObject.activeInHierarchy)
            {
                commonInterface.backButtonObject.SetActive(false);
            }

            StopNextMissionAnimation();

            ResetMainPanelScrollPosition();

            Start_PanelsAnimation();
        }

        /// <summary>
        /// Resets to the board view first, then records the step so the back button returns to the
        /// board, then frames the settings corner and opens its panel.
        /// </summary>
        void ClickEvent_Settings()
        {
            Play_SFX_Button();

            ClickEvent_OuterButton();

            if (commonInterface.adAvailableObject.activeInHierarchy)
            {
                commonInterface.adAvailableObject.SetActive(false);
            }

            AddPreviousAction("clicked_settings");

            MoveCameraToSettings();
            menuSettingsPanelController.Open();
        }

        void ClickEvent_Login()
        {
            Play_SFX_Button();

            MenuManager.instance.Login();
        }

        void ClickEvent_Achievements()
        {
            Play_SFX_Button();

            MenuManager.instance.ShowAchievementsUI();
        }

        void ClickEvent_Leaderboards()
        {
            Play_SFX_Button();

            MenuManager.instance.ShowLeaderboardUI();
        }

        void ClickEvent_Store()
        {
            ClickEvent_Store_Weapons();
        }

        /// <summary>
        /// Also hides the select and play buttons, because this can open from the equipment panel's
        /// store shortcut while those buttons are showing.
        /// </summary>
        public void ClickEvent_Store_Weapons()
        {
            Play_SFX_Button();

            ClickEvent_OuterButton();

            if (commonInterface.adAvailableObject.activeInHierarchy)
            {
                commonInterface.adAvailableObject.SetActive(false);
            }
            if (commonInterface.selectButtonObject.activeInHierarchy)
            {
                commonInterface.selectButtonObject.SetActive(false);
            }
            if (commonInterface.playObject.activeInHierarchy)
            {
                commonInterface.playObject.SetActive(false);
            }

            AddPreviousAction("clicked_store");

            MoveCameraToMenus_Weapon();
            menuStoreController.Open_Weapons();
        }

        /// <summary>
        /// This and the next few public methods pass calls on to the store controller, so other
        /// components only need a reference to this screen.
        /// </summary>
        public void RefreshUIValues_Weapon(WeaponInventory weaponTemp)
        {
            menuStoreController.RefreshUIValues_Weapon(weaponTemp);
        }

        public void RefreshUIValues_Item(ItemsProperties itemTemp)
        {
            menuStoreController.RefreshUIValues_Item(itemTemp);
        }

        public void CloseWeaponUpgradeStats()
        {
            menuStoreController.CloseUpgradeStats();
        }

        public void SelectButton_Weapon(int weaponIndex)
        {
            menuStoreController.SelectButton_Weapon(weaponIndex);
        }

        public void ClickEvent_Store_Items()
        {
            Play_SFX_Button();

            ClickEvent_OuterButton();

            if (commonInterface.adAvailableObject.activeInHierarchy)
            {
                commonInterface.adAvailableObject.SetActive(false);
            }

            AddPreviousAction("clicked_store");

            MoveCameraToMenus_Items();
            menuStoreController.Open_Items();
        }

        public void SelectButton_Item(int itemIndex)
        {
            menuStoreController.SelectButton_Item(itemIndex);
        }


        /// <summary>
        /// Same flow as the weapon store, but with the packs camera view and packs store
        /// controller.
        /// </summary>
        public void ClickEvent_PacksStore()
        {
            Play_SFX_Button();

            ClickEvent_OuterButton();

            if (commonInterface.adAvailableObject.activeInHierarchy)
            {
                commonInterface.adAvailableObject.SetActive(false);
            }

            AddPreviousAction("clicked_store");

            MoveCameraToPacks();
            menuStorePacksController.OpenStore();
        }

        void ClickEvent_Events()
        {
            Debug.Log("Clicked: Events");

            Play_SFX_Button();

            ClickEvent_OuterButton();

            if (commonInterface.adAvailableObject.activeInHierarchy)
            {
                commonInterface.adAvailableObject.SetActive(false);
            }

            AddPreviousAction("clicked_events");

            ClickEvent_OuterButton();
        }

        /// <summary>
        /// Goes to the board view first, which stops any running sequence, then starts a new one
        /// from a fresh enumerator, because a finished or stopped enumerator cannot run again.
        /// </summary>
        public void ClickEvent_NextMission()
        {
            Play_SFX_Button();

            ClickEvent_OuterButton();

            if (!animatingNextMission)
            {
                if (nextMissionAnimationRoutine != null)
                {
                    StopCoroutine(nextMissionAnimationRoutine);
                    nextMissionAnimationRoutine = null;
                }
                nextMissionAnimationRoutine = NexMissionAnimationDelayed();
                StartCoroutine(nextMissionAnimationRoutine);
            }
        }

        /// <summary>
        /// Asks MenuManager for the ad-based premium currency reward and hides the button right
        /// away.
        /// </summary>
        void ClickEvent_AdAvailable()
        {

            Debug.Log("Clicked: AdAvailable");

            Play_SFX_Button();

            MenuManager.instance.AdsFreeCurrencyPremium();

            commonInterface.adAvailableObject.SetActive(false);
        }

        /// <summary>
        /// Fills the mission list for one act from the shared pool. Missions up to the player's
        /// current stage in that act, counted from 0, are clickable (stage 2 opens missions 0, 1
        /// and 2); the last clickable never-played one gets the tag and becomes nextMissionIndex.
        /// Unused pool buttons are parked, the list is scrolled to the current mission, and the
        /// camera moves to the photo.
        /// </summary>
        void ClickEvent_PhotoButton(int photoIndex, int chapter, int act)
        {
            Play_SFX_Button();

            AddPreviousAction("clicked_photo");

            commonInterface.panels.SetActive(true);
            commonInterface.adAvailableObject.SetActive(false);

            currentMissionStageTemp = MenuManager.instance.GetPLRCurrentMissionStage(chapter + 1, act + 1);

            for (mission = 0; mission < MenuManager.instance.GetMissionsDatabase().chapters[chapter].acts[act].missions.Length; mission++)
            {
                condition = false;
                hasTag = false;
                stringTemp = MenuManager.instance.GetMissionsDatabase().chapters[chapter].acts[act].missions[mission].sceneFileName;
                string sceneNameTemp = stringTemp;
                // The name key swaps the scene name's last character for '1', so missions that
                // differ only in that character share one title: "abc2" reads "titleNameabc1".
                stringTemp = stringTemp.Remove(stringTemp.Length - 1);
                stringTemp = "titleName" + stringTemp + '1';
                stringTemp = MenuManager.instance.TranslateAndChangeCase(stringTemp);

                stringTemp2 = "title" + MenuManager.instance.GetMissionsDatabase().chapters[chapter].acts[act].missions[mission].difficulty;
                stringTemp2 = MenuManager.instance.TranslateAndChangeCase(stringTemp2);

                missionButtonControllerPool[mission].button.onClick.RemoveAllListeners();

                if (cheating || mission <= currentMissionStageTemp)
                {
                    condition = true;

                    // mission, chapter and act are shared or reused values, so the listener
                    // captures these copies counted from 1, the way ClickEvent_Mission expects
                    // them.
                    int chapterTemp = chapter + 1;
                    int actTemp = act + 1;
                    int missionTemp = mission + 1;
                    int difficultyTemp = (int)MenuManager.instance.GetMissionsDatabase().chapters[chapter].acts[act].missions[mission].difficulty + 1;
                    MissionButtonController missionButtonTemp = missionButtonControllerPool[mission];

                    missionButtonControllerPool[mission].button.onClick.AddListener(() => ClickEvent_Mission(sceneNameTemp, chapterTemp, actTemp, missionTemp, difficultyTemp, missionButtonTemp));
                }

                saveDataMissionProgressTemp = MenuManager.instance.GetMissionsSave(MenuManager.instance.GetMissionsDatabase().chapters[chapter].acts[act].missions[mission].sceneFileName);
                if (saveDataMissionProgressTemp != null)
                {
                    starsTemp = saveDataMissionProgressTemp.stars;

                    if (condition && saveDataMissionProgressTemp.timesPlayed == 0)
                    {
                        nextMissionIndex = mission;
                        hasTag = true;
                    }
                }
                else
                {
                    starsTemp = 0;
                }

                missionButtonControllerPool[mission].SetMissionButton(condition, hasTag, stringTemp, stringTemp2, (mission + 1).ToString(), starsTemp, (int)MenuManager.instance.GetMissionsDatabase().chapters[chapter].acts[act].missions[mission].difficulty);
                missionButtonControllerPool[mission].SetParent(missionSelectPanel.content, false);

                /*
                 * An unplayed mission that is the released scene is shown as coming soon. An unplayed mission leading into the released scene,
                 * on a game version older than the release, asks the player to update the game from the device store.
                 */
                if (!cheating && condition && PlayerLevelController.instance.GetMissionsSave(sceneNameTemp).timesPlayed == 0)
                {
                    if (sceneNameTemp == MenuManager.instance.GetReleaseSceneName())
                    {
                        missionButtonControllerPool[mission].button.onClick.RemoveAllListeners();
                        missionButtonControllerPool[mission].SetComingSoonButton();
                    }
                    else if (UserConfigController.instance.GetLastGameVersion() < MenuManager.instance.GetReleaseVersion() &&
                            PlayerLevelController.instance.GetNextMissionSave(sceneNameTemp) != null &&
                            PlayerLevelController.instance.GetNextMissionSave(sceneNameTemp).name == MenuManager.instance.GetReleaseSceneName() && 
                            PlayerLevelController.instance.CompareNextMissionAct(sceneNameTemp) )

                    {
                        missionButtonControllerPool[mission].button.onClick.RemoveAllListeners();
                        missionButtonControllerPool[mission].button.onClick.AddListener(() => OpenDeviceStore());
                        missionButtonControllerPool[mission].SetUpdateGameButton();
                    }
                }
            }

            // Starts at the act's mission count, left in the mission field by the loop above, and
            // parks the pool buttons this act does not use.
            for (i = mission; i < missionButtonPool.Length; i++)
            {
                missionButtonControllerPool[i].SetParent(missionSelectPanel.missionButtonPoolContainer, false);
            }

            missionSelectPanel.gameObject.SetActive(true);
            missionInfoPanel.gameObject.SetActive(false);
            equipmentPanel.gameObject.SetActive(false);
            inventorySelectPanel.gameObject.SetActive(false);
            commonInterface.outerButtonObject.SetActive(true);

            v3Temp.x = missionSelectPanel.content.anchoredPosition.x;
            if (missionSelectPanel.content.sizeDelta.y <= 0.0f)
            {
                v3Temp.y = 0.0f;
            }
            else
            {
                // Scrolls so the current mission's button sits near the top, clamped to the act's
                // last mission: a button at y -300 that is 100 tall gives a scroll of 250.
                // Negative results clamp to 0, and an empty content height resets to the top.
                int scrollMissionIndexTemp = Mathf.Min(currentMissionStageTemp, mission - 1);
                v3Temp.y = -missionButtonControllerPool[scrollMissionIndexTemp].GetRectTransform().anchoredPosition.y - (missionButtonControllerPool[scrollMissionIndexTemp].GetRectTransform().sizeDelta.y / 2.0f);
                if (v3Temp.y < 0.0f)
                {
                    v3Temp.y = 0.0f;
                }
            }
            missionSelectPanel.content.anchoredPosition = v3Temp;

            MoveCameraToPhoto(photoIndex);
            commonInterface.playObject.SetActive(false);
            commonInterface.nextMissionObject.SetActive(true);

            if (previousButton != null)
            {
                previousButton.SetPressed(false);
            }

            ResetMainPanelScrollPosition();

            Start_PanelsAnimation();

            Play_BGM_2();
        }

        /// <summary>
        /// Shows the info panel for one mission and points the select button at its scene. Rewards
        /// and text are read from the database through the zero-based indexes, and the name and
        /// description keys use the same last-character-to-'1' rule as the list. The pressed state
        /// moves from the previous button to this one, and the overlay darkens.
        /// </summary>
        void ClickEvent_Mission(string sceneFileName, int chapter, int act, int mission, int difficulty, MissionButtonController missionButton)
        {
            //Parameters arrive counting from 1
            chapter--;
            act--;
            mission--;
            difficulty--;

            Play_SFX_Button();

            AddPreviousAction("clicked_mission");

            missionInfoPanel.xp.text = MenuManager.instance.GetMissionsDatabase().chapters[chapter].acts[act].missions[mission].rewardXP.ToString("n0");
            missionInfoPanel.cash.text = MenuManager.instance.GetMissionsDatabase().chapters[chapter].acts[act].missions[mission].rewardCash.ToString("n0");
            stringTemp = MenuManager.instance.GetMissionsDatabase().chapters[chapter].acts[act].missions[mission].sceneFileName;
            //It was necessary to create a temp filename, if not it could not be able to find it's value if it was used directly in ClickEvent_Select
            string sceneFileNameTemp = stringTemp;
            commonInterface.selectButton.onClick.RemoveAllListeners();
            commonInterface.selectButton.onClick.AddListener(() => ClickEvent_Select(sceneFileNameTemp));

            stringTemp = stringTemp.Remove(stringTemp.Length - 1);
            stringTemp = stringTemp + '1';
            missionInfoPanel.name.text = MenuManager.instance.TranslateAndChangeCase("titleName" + stringTemp, TextController.ChangeCase.Upper);
            missionInfoPanel.description.text = MenuManager.instance.TranslateAndChangeCase("messageDescription" + stringTemp, TextController.ChangeCase.FromDocument);

            missionInfoPanel.gameObject.SetActive(true);
            equipmentPanel.gameObject.SetActive(false);
            inventorySelectPanel.gameObject.SetActive(false);

            missionButton.SetPressed(true);
            commonInterface.playObject.SetActive(false);
            commonInterface.selectButtonObject.SetActive(true);
            commonInterface.nextMissionObject.SetActive(false);
            outerButtonColorTarget = outerButtonDarkerColor;

            commonInterface.selectButtonObject.SetActive(true);

            // Releases the previously pressed button only when it is a different one, so clicking
            // the same mission twice keeps it pressed.
            if (previousButton != null)
            {
                if (!previousButton.Equals(missionButton))
                {
                    previousButton.SetPressed(false);
                }
            }
            else
            {
                missionButton.SetPressed(true);
            }

            previousButton = missionButton;

            ResetMainPanelScrollPosition();

            Start_PanelsAnimation();
            Start_OuterButtonColorAnimation();
        }

        /// <summary>
        /// Opens the equipment panel for a mission and applies the mission's fixed setup. The locks
        /// are cleared and the slots reset first, then set again from the mission data; the avatar,
        /// ammo and weight refreshes run afterwards because they all read those locks.
        /// </summary>
        void ClickEvent_Select(string selectedSceneFileName)
        {
            Play_SFX_Button();

            AddPreviousAction("clicked_select");

            equipmentPanel.gameObject.SetActive(true);
            equipmentPanel.playerAvatarSimpleRotation.ResetRotation();
            inventorySelectPanel.gameObject.SetActive(false);
            equipmentPanel.avatarCamera.enabled = true;
            commonInterface.selectButtonObject.SetActive(false);

            // Tells MenuManager which scene is selected before the play button is wired, and the
            // play listener captures the same scene name.
            MenuManager.instance.SetCurrentScene(selectedSceneFileName);

            commonInterface.playButton.onClick.RemoveAllListeners();
            commonInterface.playButton.onClick.AddListener(() => ClickEvent_PlayButton(selectedSceneFileName));
            commonInterface.playObject.SetActive(true);
            commonInterface.nextMissionObject.SetActive(false);

            mainWeaponLocked = false;
            specialWeaponLocked = false;
            itemsLocked = false;

            ResetEquipmentButtonsState();
            RefreshWeapons();

            selectedMissionTemp = MenuManager.instance.GetMissionsDatabase().GetMission(selectedSceneFileName);
            availableMainWeaponTemp = selectedMissionTemp.mainWeapon;
            availableSpecialWeaponTemp = selectedMissionTemp.specialWeapon;

            // When the mission defines either weapon, both weapon slots are locked; a slot the
            // mission leaves as _NONE shows the no-weapon icon, via the Lock_ helpers' index
            // checks.
            if (availableMainWeaponTemp != AvailableWeapons.Weapons._NONE || availableSpecialWeaponTemp != AvailableWeapons.Weapons._NONE)
            {
                //We are going to lock always because we don't have weapons that can be selected until now.
                if (availableMainWeaponTemp != AvailableWeapons.Weapons._NONE)
                {
                    Lock_MainWeapon((int)availableMainWeaponTemp);
                }
                else
                {
                    Lock_MainWeapon((int)availableMainWeaponTemp);
                }

                if (availableSpecialWeaponTemp != AvailableWeapons.Weapons._NONE)
                {
                    Lock_SpecialWeapon((int)availableSpecialWeaponTemp);
                }
                else
                {
                    Lock_SpecialWeapon((int)availableSpecialWeaponTemp);
                }
            }

            // A mission with its own items locks the item slot and shows the shields those items
            // give, summed over its item keys; without mission items the player's own shield count
            // is written but the row stays hidden until an item change shows it.
            if (selectedMissionTemp.itemsKeys != null && selectedMissionTemp.itemsKeys.Count > 0)
            {
                Lock_Items();

                int itemShieldsQUantityTemp = 0;
                for (i = 0; i < selectedMissionTemp.itemsKeys.Count; i++)
                {
                    itemShieldsQUantityTemp = itemShieldsQUantityTemp + MenuManager.instance.GetItem(selectedMissionTemp.itemsKeys[i]).shieldQuantity;
                }

                if (itemShieldsQUantityTemp > 0)
                {
                    equipmentPanel.shields.text = "×" + " " + itemShieldsQUantityTemp;
                    equipmentPanel.shieldsObject.SetActive(true);
                }
            }
            else
            {
                equipmentPanel.shields.text = "×" + " " + MenuManager.instance.GetShieldQuantity();
                equipmentPanel.shieldsObject.SetActive(false);
            }

            // A positive life count in the mission replaces the player's own lives on the panel.
            if (selectedMissionTemp.lives > 0)
            {
                equipmentPanel.lives.text = "×" + " " + selectedMissionTemp.lives;
            }
            else
            {
                equipmentPanel.lives.text = "×" + " " + MenuManager.instance.GetPlayerLife();
            }

            RefreshAvatarWeapons();

            RefreshBullets();

            RefreshPlayButtonState();

            ResetMainPanelScrollPosition();

            WeightBarAnimation();

            Start_PanelsAnimation();
        }

        public void ClickEvent_PlayButton(string selectedSceneFileName)
        {
            MenuManager.instance.PlayButton(selectedSceneFileName);
        }

        /// <summary>
        /// Lists the bought main weapons, in the order MenuManager sorts them, in the shared
        /// inventory panel. Item buttons are parked first because both kinds share the content
        /// area, extra weapon buttons go back to the pool, the store button stays first, and the
        /// main slot stays disabled while its own list is open.
        /// </summary>
        void ClickEvent_MainWeapon()
        {
            Play_SFX_Button();

            AddPreviousAction("clicked_equipment");

            inventorySelectPanel.title.text = MenuManager.instance.TranslateAndChangeCase("titleMainWeapon", TextController.ChangeCase.Upper);
            inventorySelectPanel.content.anchoredPosition = Vector2.zero;
            inventorySelectPanel.storeButton.onClick.RemoveAllListeners();
            inventorySelectPanel.storeButton.onClick.AddListener(ClickEvent_Store_Weapons);

            ResetEquipmentButtonsState();
            equipmentPanel.mainWeaponButton.interactable = false;

            for (int itemIndex = 0; itemIndex < inventoryItemButtonControllerPool.Length; itemIndex++)
            {
                inventoryItemButtonControllerPool[itemIndex].SetParent(inventorySelectPanel.buttonPoolContainer, false);
            }

            for (i = 0; i < inventoryButtonControllerPool.Length; i++)
            {
                if (i < MenuManager.instance.GetSortedListOfMainWeaponsBought().Count)
                {
                    inventoryButtonControllerPool[i].SetParent(inventorySelectPanel.content, false);
                    inventoryButtonControllerPool[i].SetInventoryButton(MenuManager.instance.GetWeapon(MenuManager.instance.GetSortedListOfMainWeaponsBought()[i]).weaponIcon);
                    inventoryButtonControllerPool[i].button.onClick.RemoveAllListeners();
                    inventoryButtonControllerPool[i].button.interactable = true;
                    // The index and button are copied into locals so each listener keeps its own
                    // values; the loop counter i is a field that later code changes.
                    int indexTemp = MenuManager.instance.GetSortedListOfMainWeaponsBought()[i];
                    Button targetButtonTemp = inventoryButtonControllerPool[i].button;
                    inventoryButtonControllerPool[i].button.onClick.AddListener(() => ClickEvent_Inventory_MainWeapon(indexTemp, targetButtonTemp));
                }
                else
                {
                    inventoryButtonControllerPool[i].SetParent(inventorySelectPanel.buttonPoolContainer, false);
                }
            }

            inventorySelectPanel.storeButtonRectTransform.SetAsFirstSibling();
            inventorySelectPanel.unequipButtonObject.SetActive(false);

            inventorySelectPanel.gameObject.SetActive(true);

            ResetMainPanelScrollPosition();

            Start_PanelsAnimation();
        }


        /// <summary>
        /// Same layout as the main weapon list, plus an unequip button that appears at the end only
        /// while a special weapon is equipped (index above 0).
        /// </summary>
        void ClickEvent_SpecialWeapon()
        {
            Play_SFX_Button();

            AddPreviousAction("clicked_equipment");

            inventorySelectPanel.title.text = MenuManager.instance.TranslateAndChangeCase("titleSpecialWeapon", TextController.ChangeCase.Upper);
            inventorySelectPanel.content.anchoredPosition = Vector2.zero;
            inventorySelectPanel.storeButton.onClick.RemoveAllListeners();
            inventorySelectPanel.storeButton.onClick.AddListener(ClickEvent_Store_Weapons);
            inventorySelectPanel.unequipButton.onClick.RemoveAllListeners();
            inventorySelectPanel.unequipButton.onClick.AddListener(ClickEvent_Inventory_UnequipSpecialWeapon);

            inventorySelectPanel.gameObject.SetActive(true);

            ResetEquipmentButtonsState();
            equipmentPanel.specialWeaponButton.interactable = false;

            for (int itemIndex = 0; itemIndex < inventoryItemButtonControllerPool.Length; itemIndex++)
            {
                inventoryItemButtonControllerPool[itemIndex].SetParent(inventorySelectPanel.buttonPoolContainer, false);
            }

            for (i = 0; i < inventoryButtonControllerPool.Length; i++)
            {
                if (i < MenuManager.instance.GetSortedListOfSpecialWeaponsBought().Count)
                {
                    inventoryButtonControllerPool[i].SetParent(inventorySelectPanel.content, false);
                    inventoryButtonControllerPool[i].SetInventoryButton(MenuManager.instance.GetWeapon(MenuManager.instance.GetSortedListOfSpecialWeaponsBought()[i]).weaponIcon);
                    inventoryButtonControllerPool[i].button.onClick.RemoveAllListeners();
                    inventoryButtonControllerPool[i].button.interactable = true;
                    int indexTemp = MenuManager.instance.GetSortedListOfSpecialWeaponsBought()[i];
                    Button targetButtonTemp = inventoryButtonControllerPool[i].button;
                    inventoryButtonControllerPool[i].button.onClick.AddListener(() => ClickEvent_Inventory_SpecialWeapon(indexTemp, targetButtonTemp));
                }
                else
                {
                    inventoryButtonControllerPool[i].SetParent(inventorySelectPanel.buttonPoolContainer, false);
                }
            }

            inventorySelectPanel.storeButtonRectTransform.SetAsFirstSibling();

            if (MenuManager.instance.GetSpecialWeapon().weaponIndex > 0)
            {
                inventorySelectPanel.unequipButtonObject.SetActive(true);
                inventorySelectPanel.unequipButtonRectTransform.SetAsLastSibling();
            }
            else
            {
                inventorySelectPanel.unequipButtonObject.SetActive(false);
            }

            inventorySelectPanel.gameObject.SetActive(true);

            ResetMainPanelScrollPosition();

            Start_PanelsAnimation();
        }

        /// <summary>
        /// Flips which weapon starts in hand and redraws the avatar with the new arrangement.
        /// </summary>
        void ClickEvent_SwapWeapons()
        {
            Play_SFX_Button();

            MenuManager.instance.SetStartWithSpecialWeapon(!MenuManager.instance.GetStartWithSpecialWeapon());
            RefreshAvatarWeapons();
        }

        /// <summary>
        /// Lists the item counters with plus and minus buttons, starting at item 1 so item 0 is
        /// never shown. Weapon buttons are parked first because the item and weapon lists share the
        /// content area.
        /// </summary>
        void ClickEvent_Items()
        {
            Play_SFX_Button();

            AddPreviousAction("clicked_equipment");

            inventorySelectPanel.title.text = MenuManager.instance.TranslateAndChangeCase("titleItems", TextController.ChangeCase.Upper);
            inventorySelectPanel.content.anchoredPosition = Vector2.zero;
            inventorySelectPanel.storeButton.onClick.RemoveAllListeners();
            inventorySelectPanel.storeButton.onClick.AddListener(ClickEvent_Store_Items);

            inventorySelectPanel.gameObject.SetActive(true);

            ResetEquipmentButtonsState();
            equipmentPanel.itemsButton.interactable = false;

            for (i = 0; i < inventoryButtonControllerPool.Length; i++)
            {
                inventoryButtonControllerPool[i].SetParent(inventorySelectPanel.buttonPoolContainer, false);
            }

            for (i = 1; i < inventoryItemButtonControllerPool.Length; i++)
            {
                // The loop counter is a shared field, so each listener captures its own copy of
                // the item index.
                int i_temp = i;
                inventoryItemButtonControllerPool[i].subtractButton.onClick.RemoveAllListeners();
                inventoryItemButtonControllerPool[i].subtractButton.onClick.AddListener(() => ClickEvent_Inventory_Item_Subtract(i_temp));
                inventoryItemButtonControllerPool[i].addButton.onClick.RemoveAllListeners();
                inventoryItemButtonControllerPool[i].addButton.onClick.AddListener(() => ClickEvent_Inventory_Item_Add(i_temp));
                inventoryItemButtonControllerPool[i].SetInventoryItemButton(MenuManager.instance.GetItems(i).icon, MenuManager.instance.GetItemEquippedCount(MenuManager.instance.GetItems(i).key).ToString());
                inventoryItemButtonControllerPool[i].SetParent(inventorySelectPanel.content, false);

                CheckAddAndSubtractButtonState(i);
            }

            inventorySelectPanel.storeButtonRectTransform.SetAsFirstSibling();

            inventorySelectPanel.unequipButtonObject.SetActive(false);

            ResetMainPanelScrollPosition();

            Start_PanelsAnimation();
        }

        /// <summary>
        /// Equips a main weapon and updates the icon, weight bar and ammo. In main-first mode the
        /// new weapon goes in the avatar's hand with its equip animation; otherwise it goes to the
        /// holster and the special weapon stays in hand.
        /// </summary>
        void ClickEvent_Inventory_MainWeapon(int weaponIndex, Button targetButton)
        {
            Play_SFX_Button();

            if (previousInventoryButton != null)
            {
                previousInventoryButton.interactable = true;
            }

            previousInventoryButton = targetButton;

            MenuManager.instance.SetMainWeapon(weaponIndex);

            mainWeaponTemp = MenuManager.instance.GetMainWeapon();
            if (mainWeaponTemp.weaponIcon != null)
            {
                equipmentPanel.mainWeaponIcon.sprite = mainWeaponTemp.weaponIcon;
            }

            WeightBarAnimation();
            RefreshPlayButtonState();
            RefreshBullets();

            if (!MenuManager.instance.GetStartWithSpecialWeapon())
            {
                equipmentPanel.playerAvatarController.SetWeaponHolster(string.Empty, null);

                equipmentPanel.playerAvatarController.SetWeaponHand(mainWeaponTemp.weaponPrefab.name, MenuManager.instance.GetWeaponCurrentSkin(mainWeaponTemp.weaponIndex).weaponSkin);
                equipmentPanel.playerAvatarController.TriggerAnimation("Equip_" + mainWeaponTemp.weaponEquipAnimationType);
            }
            else
            {
                equipmentPanel.playerAvatarController.SetWeaponHolster(mainWeaponTemp.weaponPrefab.name, MenuManager.instance.GetWeaponCurrentSkin(mainWeaponTemp.weaponIndex).weaponSkin);
            }
        }

        /// <summary>
        /// Equips a special weapon; in special-first mode it goes in hand with its animation,
        /// otherwise it goes on the avatar's back. The unequip button is then shown and moved to
        /// the end of the list.
        /// </summary>
        void ClickEvent_Inventory_SpecialWeapon(int weaponIndex, Button targetButton)
        {
            Play_SFX_Button();

            if (previousInventoryButton != null)
            {
                previousInventoryButton.interactable = true;
            }
            previousInventoryButton = targetButton;

            MenuManager.instance.SetSpecialWeapon(weaponIndex);

            specialWeaponTemp = MenuManager.instance.GetSpecialWeapon();
            if (specialWeaponTemp.weaponIndex > 0)
            {
                equipmentPanel.specialWeaponIcon.sprite = specialWeaponTemp.weaponIcon;
            }
            else
            {
                equipmentPanel.specialWeaponIcon.sprite = equipmentPanel.noWeaponIcon;
            }

            inventorySelectPanel.unequipButtonObject.SetActive(true);
            inventorySelectPanel.unequipButtonRectTransform.SetAsLastSibling();

            WeightBarAnimation();
            RefreshPlayButtonState();
            RefreshBullets();

            if (MenuManager.instance.GetStartWithSpecialWeapon())
            {
                equipmentPanel.playerAvatarController.SetWeaponHand(specialWeaponTemp.weaponPrefab.name, MenuManager.instance.GetWeaponCurrentSkin(specialWeaponTemp.weaponIndex).weaponSkin);
                equipmentPanel.playerAvatarController.TriggerAnimation("Equip_" + specialWeaponTemp.weaponEquipAnimationType);
            }
            else
            {
                equipmentPanel.playerAvatarController.SetWeaponBackpack(specialWeaponTemp.weaponPrefab.name, MenuManager.instance.GetWeaponCurrentSkin(specialWeaponTemp.weaponIndex).weaponSkin);
            }
        }


        /// <summary>
        /// Removes the special weapon from the equipment, the panel and the avatar's back; when the
        /// special weapon was set to start in hand, the swap puts the main weapon there.
        /// </summary>
        void ClickEvent_Inventory_UnequipSpecialWeapon()
        {
            Play_SFX_Button();

            MenuManager.instance.UnequipSpecialWeapon();

            inventorySelectPanel.unequipButtonObject.SetActive(false);
            equipmentPanel.specialWeaponIcon.sprite = equipmentPanel.noWeaponIcon;

            if (previousInventoryButton != null)
            {
                previousInventoryButton.interactable = true;
            }

            WeightBarAnimation();
            RefreshPlayButtonState();
            RefreshBullets();

            equipmentPanel.playerAvatarController.SetWeaponBackpack(string.Empty, null);

            if (MenuManager.instance.GetStartWithSpecialWeapon())
            {
                ClickEvent_SwapWeapons();
            }
        }

        /// <summary>
        /// The same unequip for calls from other components: it plays no sound and leaves the icon
        /// and unequip button alone, updating only ammo, the avatar's back and the start mode.
        /// </summary>
        public void UnequipSpecialWeaponAuto()
        {
            MenuManager.instance.UnequipSpecialWeapon();
            RefreshBullets();
            equipmentPanel.playerAvatarController.SetWeaponBackpack(string.Empty, null);

            if (MenuManager.instance.GetStartWithSpecialWeapon())
            {
                ClickEvent_SwapWeapons();
            }
        }

        /// <summary>
        /// Changes the equipped count through MenuManager, then reads the count back for the label,
        /// so the text matches whatever MenuManager accepted.
        /// </summary>
        void ClickEvent_Inventory_Item_Subtract(int itemIndex)
        {
            Play_SFX_Button();

            MenuManager.instance.RemoveEquippedItem(MenuManager.instance.GetItems(itemIndex).key);
            inventoryItemButtonControllerPool[itemIndex].SetEquippedQuantity(MenuManager.instance.GetItemEquippedCount(MenuManager.instance.GetItems(itemIndex).key).ToString());

            RefreshInventoryItemProcedure(itemIndex);
        }

        public void ClickEvent_Inventory_Item_Add(int itemIndex)
        {
            Play_SFX_Button();

            MenuManager.instance.AddEquippedItem(MenuManager.instance.GetItems(itemIndex).key);
            inventoryItemButtonControllerPool[itemIndex].SetEquippedQuantity(MenuManager.instance.GetItemEquippedCount(MenuManager.instance.GetItems(itemIndex).key).ToString());

            RefreshInventoryItemProcedure(itemIndex);
        }

        /// <summary>
        /// Shared refresh after an item count changes: button states, weight, ammo, the avatar's
        /// shield mesh, and the lives and shield rows. Lives come from the player's value here, not
        /// from a mission override.
        /// </summary>
        void RefreshInventoryItemProcedure(int itemIndex)
        {
            CheckAddAndSubtractButtonState(itemIndex);

            WeightBarAnimation();
            RefreshPlayButtonState();
            RefreshBullets();

            if (MenuManager.instance.GetShieldQuantity() > 0)
            {
                equipmentPanel.playerAvatarController.UpdateBodyMeshes(1);
            }
            else
            {
                equipmentPanel.playerAvatarController.UpdateBodyMeshes(0);
            }

            equipmentPanel.lives.text = "×" + " " + MenuManager.instance.GetPlayerLife();

            if (MenuManager.instance.GetShieldQuantity() > 0)
            {
                equipmentPanel.shields.text = "×" + " " + MenuManager.instance.GetShieldQuantity();
                equipmentPanel.shieldsObject.SetActive(true);
            }
            else
            {
                equipmentPanel.shieldsObject.SetActive(false);
            }
        }

        /// <summary>
        /// Shows or hides the whole screen by toggling its canvas and its camera together.
        /// </summary>
        public void MissionSelectActive(bool newState)
        {
            commonInterface.mainCanvas.SetActive(newState);
            commonInterface.mainCamera.enabled = newState;
        }

        /// <summary>
        /// Opens the game's listing in the device's app store, only when InternetController reports
        /// a connection; without one the call does nothing.
        /// </summary>
        public void OpenDeviceStore()
        {
            if (InternetController.instance.GetInternetStatus())
            {
                Application.OpenURL("market://details?id=" + "com.Belvivex.GrandShooter");
            }
        }

        #endregion
    }
}
