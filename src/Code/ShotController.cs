/*
 * Turns a player tap or hold into gunfire: it loads per-slot weapon stats once from the weapon
 * catalogue and the saved upgrades, then casts sphere rays from the environment camera through the
 * touch point and places pooled impact effects and decals where they land. Input_StartShooting and
 * TouchEvent start the HitEnvironment coroutine, which spends ammo through GameController, casts
 * the main ray plus any spread rays, then either hands off to BurstShot or waits and calls
 * WeaponIsShooting. WeaponIsShooting clears the weaponIsShooting lock after the weapon's delay,
 * and for an automatic weapon that is still held it starts HitEnvironment again, so holding fire
 * loops. VFXShot picks effects by the hit collider's tag and calls RecursiveShot to carry the
 * bullet through glass, pierceable objects and piercing upgrades. Slot 0 holds the main weapon and
 * slot 1 the special one, and activeIndex chooses which slot the getters read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DraveZo;

public class ShotController : MonoBehaviour
{
    [SerializeField]
    private GameObject CameraUI;
    [SerializeField]
    private GameObject CameraEnvironment;
    [SerializeField]
    private GameObject CollidedWithText;

    [SerializeField]
    private GameObject AnimationCamera;

    //Set to true when the player tap on the screen, and set to false when the tap is up again.
    private bool mouseIsDown;
    private bool collidedWithUI;
    private bool collidedWithCollectable;
    /// <summary>
    /// Set in Start. It decides whether GetScreenPosition, BurstShot and TouchEvent read the touch
    /// list before they fall back to the mouse position.
    /// </summary>
    private bool onMobile;
    private bool allowShoot;

    /// <summary>
    /// ChangeWeapon clears this to cancel a running BurstShot. The burst loop checks it before each
    /// remaining shot and then still runs its closing steps.
    /// </summary>
    private bool burstInProgress;

    private int layermaskUI;
    private int layermaskCollectable;
    private int layermaskDefault;

    private int selectedWeapon;
    private int currentWeaponIndex = -1;

    /// <summary>
    /// This class never assigns it, so it stays 0 and every touch read here uses the first touch.
    /// </summary>
    private int touchCountValue;
    private Vector3 mousePositionTemp;
    private Vector3 mousePositionTemp2;
    private Vector3 positionTemp;
    private RaycastHit hitTemp;

    [SerializeField]
    private CameraShake cameraShakeScript;

    /// <summary>
    /// A shared counter. FirstSetWeapons, the spread loop in HitEnvironment and BurstShot's count
    /// of remaining shots all use this field rather than a local variable.
    /// </summary>
    private int i;
    private Vector3 v3Temp;
    private Ray rayTemp1;
    private Ray rayTempBurst;
    private RaycastHit hitTemp1;
    private Transform transformHit;
    private Transform transformInternalClone;
    private Transform transformTemp2;
    private Transform internalCloneTransformTemp;
    private Transform cameraEnvironmentTransform;
    private Camera cameraEnvironmentC;
    private TextMesh collidedWithTextTM;
    private CharacterBodyParts hitCBP;
    /// <summary>
    /// Holds the hit object's own layer while VFXShot moves it to LayerTemp to build a decal. Each
    /// decal case restores it.
    /// </summary>
    private LayerMask previousLayer;
    private LayerMask layerTemp;
    private MeshFilter filterTemp;
    private DecalDrawerOverrider decalDrawerOverriderTemp;

    //Shot VFX
    private MeshRenderer uiShotVFXMeshRenderer;

    private IEnumerator shootCoroutine;
    private bool usingSpecialWeapon;

    // Editor property
    private bool usingSelectedInEditor;

    private bool usingSelectedInBuild;
    private bool animationMagazineInProgress;
    private bool blockReload;
    private bool isPiercingTemp;
    /// <summary>
    /// True from the moment a shot spends ammo until its post-shot wait or its burst ends. Other
    /// code reads it through GetWeaponAddForce.
    /// </summary>
    private bool weaponAddForce;
    /// <summary>
    /// Set true while spread, burst or pass-through shots are running, and cleared when they
    /// finish. In this class it is read only through GetDontResetDisarmMultiplier.
    /// </summary>
    private bool dontResetDisarmMultiplier;
    private bool dontResetHeadshotMultiplier;
    /// <summary>
    /// The fire lock. HitEnvironment does nothing while it is true, and only WeaponIsShooting (or
    /// SetWeaponIsShooting) clears it after the weapon's delay.
    /// </summary>
    private bool weaponIsShooting;
    /// <summary>
    /// Makes sure a single press counts at most one dry shot. Releasing the press,
    /// SetAllowShoot(false) and idle-mode aiming all clear it.
    /// </summary>
    private bool blockCountDryShotAttempt;
    /// <summary>
    /// Once set, ChangeWeaponButton refuses to switch. It is set when special ammo runs out and is
    /// cleared only through SetBlockChangeWeapon.
    /// </summary>
    private bool blockChangeWeapon;

    //Spread shots happen when we have multiple shotgun or Defuser ray starting at the same point and with a random ending point.
    //This only happen when specified in weapon's prefab
    private bool spreadShots;

    //This generate a burst shot for some weapons instead of a regular shot
    private bool burstShots;

    private bool gizmo_draw;
    /// <summary>
    /// Set by TouchEvent so that GetScreenPosition uses the real pointer even in idle mode.
    /// GetScreenPosition clears it on its next use.
    /// </summary>
    private bool mouseEvent;
    private int mainWeaponIndex;
    private int specialWeaponIndex;
    /// <summary>
    /// The catalogue index passed to GunsController.GetWeapon, while activeIndex (0 or 1) is the
    /// slot used to index this class's stat arrays.
    /// </summary>
    private int activeWeaponIndex;
    private int previousWeaponIndex;
    private int activeIndex;
    private int slotItemTemp;

    //This variable set how many weapons we have in game
    private int weaponsInGame;

    //Detects how many shots kill on the same shot
    private int spreadShotKills;

    //Detects how many burst shots kill if we are using burst shot
    private int burstShotKills;

    //Detects how many piercing shots we killed one at once
    private int piercingShotKills;

    private int currentUpgradeTemp;
    /// <summary>
    /// Each piercing hit makes this many extra RecursiveShot calls, and FirstSetWeapons copies it
    /// into every slot of piercingQuantity.
    /// </summary>
    private const int piercingQuantityConst = 1;
    private const float firstDelayWeapon = 0.05f;
    /// <summary>
    /// The radius of every SphereCast, in world units. A 0.05 radius lets a ray that passes within
    /// 0.05 of a collider still count as a hit.
    /// </summary>
    private const float gunlooseness = 0.05f;
    private int shotgunSpreadQuantity = 6;
    private float shotgunSpreadDistance = .5f;
    /// <summary>
    /// The per-slot weapon stats that FirstSetWeapons fills. Index 0 is the main weapon and index 1
    /// the special one, and the getters without an index read slot activeIndex.
    /// </summary>
    private float[] delayForShoot;
    private float[] screenShake;
    private float[] reloadTime;
    private float[] spreadDistance;
    private float[] burstSpread;
    private float[] burstDelay;
    /// <summary>
    /// Stored as the upgrade's clips value plus one.
    /// </summary>
    private int[] clips;
    private int[] clipSize;
    private int[] burstQuantity;
    private int[] forceForward;
    private int[] forceUp;
    private int[] normalBulletDamage;
    private int[] spreadQuantity;
    private int[] piercingQuantity;
    private bool[] isPiercing;
    private bool[] isAutomatic;
    private bool[] vibrateMobile;
    private bool[] hasSpreadProperty;
    private bool[] burstShot;
    private bool[] abledToUseFastLoader;
    private Vector3 gizmo_hitPosition;
    private Sprite[] weaponIcons;
    private WeaponInventory.WeaponShootType[] weaponShootType;
    private WeaponInventory[] myWeaponInventory;

    // FX Pooler
    private GameObject fxPoolerObj;

    private FXWoodShotPoolerScript fxWoodShotPoolerScript;
    private FXStoneShotPoolerScript fxStoneShotPoolerScript;
    private FXMetalShotPoolerScript fxMetalShotPoolerScript;
    private FXGlassShotPoolerScript fxGlassShotPoolerScript;
    private FXExplosionPoolerScript fxExplosionPoolerScript;
    private FXClothShotPoolerScript fxClothShotPoolerScript;
    private FXBodyShotPoolerScript fxBodyShotPoolerScript;
    private FXArmoredGlassShotPoolerScript fxArmoredGlassShotPoolerScript;
    private FXDecalPoolerScript fxDecalPoolerScript;
    private PoolerFXSteamSpray poolerFXSteamSpray;

    /// <summary>
    /// Looks up the pool under the cached pooler object the first time it is needed, if Awake did
    /// not already fill it.
    /// </summary>
    public FXExplosionPoolerScript FXExplosionPoolerScript
    {
        get
        {
            if (fxExplosionPoolerScript == null)
            {
                fxExplosionPoolerScript = fxPoolerObj.GetComponentInChildren<FXExplosionPoolerScript>();
            }
            return fxExplosionPoolerScript;
        }
    }

    public FXBodyShotPoolerScript FXBodyShotPoolerScript
    {
        get
        {
            if (fxBodyShotPoolerScript == null)
            {
                fxBodyShotPoolerScript = fxPoolerObj.GetComponentInChildren<FXBodyShotPoolerScript>();
            }
            return fxBodyShotPoolerScript;
        }
    }

    public FXDecalPoolerScript FXDecalPoolerScript
    {
        get
        {
            if (fxDecalPoolerScript == null)
            {
                fxDecalPoolerScript = fxPoolerObj.GetComponentInChildren<FXDecalPoolerScript>();
            }
            return fxDecalPoolerScript;
        }
    }

    /// <summary>
    /// Finds the scene's FXPooler on first access if the cached object is unset, and keeps it for
    /// later calls.
    /// </summary>
    public GameObject FXPoolerObj
    {
        get
        {
            if (fxPoolerObj == null)
            {
                fxPoolerObj = FindObjectOfType<FXPooler>().gameObject;
            }
            return fxPoolerObj;
        }
    }

    public PoolerFXSteamSpray PoolerFXSteamSpray
    {
        get
        {
            if (poolerFXSteamSpray == null)
            {
                poolerFXSteamSpray = FindObjectOfType<PoolerFXSteamSpray>();
            }
            return poolerFXSteamSpray;
        }
    }

    /// <summary>
    /// Caches every pooled effect component found under the scene's FXPooler object, so VFXShot can
    /// take effects from the pools without searching. Awake runs before Start, so the pools are in
    /// place before the first shot.
    /// </summary>
    private void Awake()
    {
        fxPoolerObj = FindObjectOfType<FXPooler>().gameObject;
        fxWoodShotPoolerScript = fxPoolerObj.GetComponentInChildren<FXWoodShotPoolerScript>();
        fxStoneShotPoolerScript = fxPoolerObj.GetComponentInChildren<FXStoneShotPoolerScript>();
        fxMetalShotPoolerScript = fxPoolerObj.GetComponentInChildren<FXMetalShotPoolerScript>();
        fxGlassShotPoolerScript = fxPoolerObj.GetComponentInChildren<FXGlassShotPoolerScript>();
        fxExplosionPoolerScript = fxPoolerObj.GetComponentInChildren<FXExplosionPoolerScript>();
        fxClothShotPoolerScript = fxPoolerObj.GetComponentInChildren<FXClothShotPoolerScript>();
        fxBodyShotPoolerScript = fxPoolerObj.GetComponentInChildren<FXBodyShotPoolerScript>();
        fxArmoredGlassShotPoolerScript = fxPoolerObj.GetComponentInChildren<FXArmoredGlassShotPoolerScript>();
        fxDecalPoolerScript = fxPoolerObj.GetComponentInChildren<FXDecalPoolerScript>();
        poolerFXSteamSpray = fxPoolerObj.GetComponentInChildren<PoolerFXSteamSpray>();

        // LayerMask.NameToLayer returns a layer index. Here it is stored in a LayerMask field
        // through the implicit int conversion.
        layerTemp = LayerMask.NameToLayer("LayerTemp");

        //If we don't have a mainWeaponIndex yet, store the default one
        if (!PlayerPrefs.HasKey("PLR_mainWeaponIndex"))
        {
            mainWeaponIndex = 0;
            PlayerPrefsEncrypted.SetInt("PLR_mainWeaponIndex", mainWeaponIndex);
        }
    }

    // Use this for initialization
    private void Start()
    {
        // The camera is found by its exact object name, and every shot ray is built from it.
        CameraEnvironment = GameObject.Find("Camera Environment");
        cameraEnvironmentC = CameraEnvironment.GetComponent<Camera>();
        cameraEnvironmentTransform = CameraEnvironment.transform;
        // Each mask turns a layer index into a bit. If UI is layer 5, then 1 << 5 gives the mask
        // 32.
        layermaskUI = 1 << LayerMask.NameToLayer("UI");
        layermaskCollectable = 1 << LayerMask.NameToLayer("CrosshairAndCollectables");
        // Every SphereCast in this class uses this combined mask. LayerTemp is part of it, so an
        // object that VFXShot has moved to LayerTemp stays hittable.
        layermaskDefault = 1 << LayerMask.NameToLayer("Default") | 1 << LayerMask.NameToLayer("Floor") | 1 << LayerMask.NameToLayer("MoveableObject") | 1 << LayerMask.NameToLayer("MoveableVehicle") | 1 << LayerMask.NameToLayer("LayerTemp") | 1 << LayerMask.NameToLayer("Boss") | 1 << LayerMask.NameToLayer("CharacterBody");
        mousePositionTemp = new Vector3(0, 0, 1);
        positionTemp = new Vector3(0, 0, 1);
        selectedWeapon = 0;
        mouseIsDown = false;
        if (!MasterController.instance.GameController.GetTestMobileOnEditor())
        {
            onMobile = true;
        }
        else
        {
            onMobile = true;
        }
        // Runs after the camera and masks are set up. It builds the weapon arrays that every
        // getter and shot reads.
        FirstSetWeapons();
    }

    /// <summary>
    /// Clears the cached component references, including the environment camera that every shot ray
    /// is built from.
    /// </summary>
    public void UnloadEveryReference()
    {
        transformHit = null;
        transformInternalClone = null;
        transformTemp2 = null;
        internalCloneTransformTemp = null;
        cameraEnvironmentC = null;
        collidedWithTextTM = null;
        hitCBP = null;
        filterTemp = null;
        decalDrawerOverriderTemp = null;
    }

    //Setting for the first time the weapons at the game start :
    //First set main and special weapon indexs
    //Then create a inventory for the weapons
    //Next set all variables that the weapon controls will be controlled, as damage, speed, magazine size and reload time
    private void FirstSetWeapons()
    {
        mainWeaponIndex = MasterController.instance.AvailableWeapons.GetMainWeaponIndex();
        specialWeaponIndex = MasterController.instance.AvailableWeapons.GetSpecialWeaponIndex();
        weaponsInGame = MasterController.instance.AvailableWeapons.GetWeaponsInGame();
        usingSpecialWeapon = MasterController.instance.AvailableWeapons.GetStartWithSpecial();
        // Sets activeIndex from the starting weapon before the arrays exist. The method only
        // assigns indexes, so calling it this early works.
        SetWeaponsIndex();

        myWeaponInventory = new WeaponInventory[weaponsInGame];
        myWeaponInventory[0] = GunsController.instance.GetWeapon(mainWeaponIndex);
        // The special weapon is loaded only when exactly two weapons are in the game. With one
        // weapon, only slot 0 is filled.
        if (weaponsInGame == 2)
        {
            myWeaponInventory[1] = GunsController.instance.GetWeapon(specialWeaponIndex);
        }

        weaponShootType = new WeaponInventory.WeaponShootType[weaponsInGame];
        isPiercing = new bool[weaponsInGame];
        isAutomatic = new bool[weaponsInGame];
        vibrateMobile = new bool[weaponsInGame];

        delayForShoot = new float[weaponsInGame];
        clips = new int[weaponsInGame];
        clipSize = new int[weaponsInGame];
        burstQuantity = new int[weaponsInGame];
        burstSpread = new float[weaponsInGame];
        burstDelay = new float[weaponsInGame];
        burstShot = new bool[weaponsInGame];
        screenShake = new float[weaponsInGame];
        reloadTime = new float[weaponsInGame];
        forceForward = new int[weaponsInGame];
        forceUp = new int[weaponsInGame];
        normalBulletDamage = new int[weaponsInGame];
        piercingQuantity = new int[weaponsInGame];

        hasSpreadProperty = new bool[weaponsInGame];
        spreadQuantity = new int[weaponsInGame];
        spreadDistance = new float[weaponsInGame];
        abledToUseFastLoader = new bool[weaponsInGame];
        weaponIcons = new Sprite[weaponsInGame];

        for (i = 0; i < weaponsInGame; i++)
        {
            int currentIndexWeapon;
            if (i == 0)
            {
                currentIndexWeapon = mainWeaponIndex;
            }
            else
            {
                currentIndexWeapon = specialWeaponIndex;
            }
            // Reads the saved upgrade level for this catalogue index. That level picks the
            // WeaponUpgrades row that every stat below comes from.
            currentUpgradeTemp = SavedDataController.instance.saveDataOnJson.guns[currentIndexWeapon].currentUpgrade;

            weaponShootType[i] = myWeaponInventory[i].weaponShootType;
            isPiercing[i] = myWeaponInventory[i].WeaponUpgrades[currentUpgradeTemp].isPiercing;
            isAutomatic[i] = myWeaponInventory[i].WeaponUpgrades[currentUpgradeTemp].isAutomatic;
            vibrateMobile[i] = myWeaponInventory[i].WeaponUpgrades[currentUpgradeTemp].vibrateMobile;

            delayForShoot[i] = myWeaponInventory[i].WeaponUpgrades[currentUpgradeTemp].delayForShoot;
            // For example, an upgrade with clips 2 is stored here as 3.
            clips[i] = myWeaponInventory[i].WeaponUpgrades[currentUpgradeTemp].clips + 1;
            clipSize[i] = myWeaponInventory[i].WeaponUpgrades[currentUpgradeTemp].clipSize;
            burstQuantity[i] = myWeaponInventory[i].WeaponUpgrades[currentUpgradeTemp].burstQuantity;
            burstSpread[i] = myWeaponInventory[i].WeaponUpgrades[currentUpgradeTemp].burstSpread;
            burstDelay[i] = myWeaponInventory[i].WeaponUpgrades[currentUpgradeTemp].burstDelay;
            // Any positive burstQuantity makes the slot a burst weapon, so HitEnvironment hands
            // off to BurstShot after the first shot.
            if (burstQuantity[i] > 0)
            {
                burstShot[i] = true;
            }
            else
            {
                burstShot[i] = false;
            }

            screenShake[i] = myWeaponInventory[i].WeaponUpgrades[currentUpgradeTemp].screenShake;
            reloadTime[i] = myWeaponInventory[i].WeaponUpgrades[currentUpgradeTemp].reloadTime;
            forceForward[i] = myWeaponInventory[i].forceForward;
            forceUp[i] = myWeaponInventory[i].forceUp;
            normalBulletDamage[i] = myWeaponInventory[i].WeaponUpgrades[currentUpgradeTemp].normalBulletDamage;
            piercingQuantity[i] = piercingQuantityConst;
            hasSpreadProperty[i] = myWeaponInventory[i].WeaponUpgrades[currentUpgradeTemp].hasSpreadProperty;
            spreadQuantity[i] = myWeaponInventory[i].WeaponUpgrades[currentUpgradeTemp].spreadQuantity;
            spreadDistance[i] = myWeaponInventory[i].WeaponUpgrades[currentUpgradeTemp].spreadDistance;
            weaponIcons[i] = myWeaponInventory[i].weaponIcon;
            // The fast loader is turned off only for ShotgunManual weapons. Every other shoot type
            // may use it.
            if (weaponShootType[i] == WeaponInventory.WeaponShootType.ShotgunManual)
            {
                abledToUseFastLoader[i] = false;
            }
            else
            {
                abledToUseFastLoader[i] = true;
            }
        }
        // The icons may not be loaded yet, so this coroutine waits for them. The arrays are
        // already complete by this point.
        StartCoroutine(RefreshWeaponIcons());
        // Applies the starting weapon in GameController now that every slot's stats are ready to
        // read.
        MasterController.instance.GameController.ChangeWeapon();
    }

    /// <summary>
    /// WaitUntil polls every frame until the catalogue has an icon, then copies it into the slot.
    /// SetChangeWeaponButtons always gets the active weapon's icon first.
    /// </summary>
    private IEnumerator RefreshWeaponIcons()
    {
        yield return new WaitUntil(() => GunsController.instance.GetWeapon(mainWeaponIndex).weaponIcon != null);
        weaponIcons[0] = GunsController.instance.GetWeapon(mainWeaponIndex).weaponIcon;

        if (weaponsInGame > 1)
        {
            yield return new WaitUntil(() => GunsController.instance.GetWeapon(specialWeaponIndex).weaponIcon != null);
            weaponIcons[1] = GunsController.instance.GetWeapon(specialWeaponIndex).weaponIcon;
            if (usingSpecialWeapon)
            {
                MasterController.instance.UIController.SetChangeWeaponButtons(weaponIcons[1], weaponIcons[0]);
            }
            else
            {
                MasterController.instance.UIController.SetChangeWeaponButtons(weaponIcons[0], weaponIcons[1]);
            }
        }
        MasterController.instance.UIController.RefreshSpecialAmmoAvailableText();
    }

    /// <summary>
    /// Ignores repeated start calls while the press is held, so a hold starts only one
    /// HitEnvironment chain. Automatic fire repeats through WeaponIsShooting instead.
    /// </summary>
    public void Input_StartShooting()
    {
        if (!mouseIsDown)
        {
            mouseIsDown = true;
            UpdateSelectedWeapon();
            TouchEvent();
        }
    }

    /// <summary>
    /// Releasing the press ends automatic fire: WeaponIsShooting and BurstShot check mouseIsDown
    /// before they fire or re-aim.
    /// </summary>
    public void Input_StopShooting()
    {
        mouseIsDown = false;
        blockCountDryShotAttempt = false;
    }

    public void Input_Reload()
    {
        ReloadButtonAction();
    }

    public void Input_ChangeWeapon()
    {
        ChangeWeaponButton();
    }
    /// <summary>
    /// Pauses the game, waits one frame, then opens the quit settings screen.
    /// </summary>
    private IEnumerator HomeButtonCoroutine()
    {
        MasterController.instance.GameController.GamePauseUnpause();
        yield return null;
        MasterController.instance.MenuSettingsController.ShowConfigQuitScreen();
    }

    /// <summary>
    /// Pauses when the application goes to the background, unless the game is already paused.
    /// Returning to the foreground does nothing here.
    /// </summary>
    private void OnApplicationPause(bool appIsPaused)
    {
        if (appIsPaused == true)
        {
            if (!MasterController.instance.GameController.GetGamePaused())
            {
                MasterController.instance.GameController.GamePauseImmediate();
            }
        }
    }

    public void SetMouseIsDown(bool condition)
    {
        mouseIsDown = condition;
    }

    /// <summary>
    /// SetAllowShoot(false) also clears mouseIsDown, so any held automatic fire stops before the
    /// reload logic runs.
    /// </summary>
    public void ReloadButtonAction()
    {
        //While aiming down sights, the weapon houldn't shoot.
        //Instead, it should reloads
        SetAllowShoot(false);

        //If blockShooting is setted as false, the player can shot normally
        //Then, when he wants to reload, it works as usual, as a normal reload
        if (MasterController.instance.GameController.GetBlockShooting())
        {
            // While shooting is blocked, a reload press only triggers the OnReloadWithButton
            // items, and only during a reload and when the weapon allows the fast loader.
            if (MasterController.instance.GameController.GetIsReloading())
            {
                if (abledToUseFastLoader[activeIndex])
                {
                    MasterController.instance.AvailableItems.HighlightItems(ItemsProperties.Events.OnReloadWithButton);
                    MasterController.instance.AvailableItems.UseItemsAtEvents(ItemsProperties.Events.OnReloadWithButton);
                }
            }
        }
        else if (!animationMagazineInProgress && !blockReload)
        {
            MasterController.instance.AvailableItems.HighlightItems(ItemsProperties.Events.OnReload);
            MasterController.instance.AvailableItems.UseItemsAtEvents(ItemsProperties.Events.OnReload);
            MasterController.instance.GameController.Reload();
        }
    }

    /// <summary>
    /// Shooting is turned off right away, and the switch happens after the given delay.
    /// </summary>
    public void ChangeWeaponButton(float delay)
    {
        SetAllowShoot(false);
        StartCoroutine(ChangeWeaponButtonDelay(delay));
    }

    private IEnumerator ChangeWeaponButtonDelay(float delay)
    {
        yield return CoroutineUtilities.WaitForRealTime(delay);
        ChangeWeaponButton();
    }

    public void ChangeWeaponButton()
    {
        // The guard runs before the sound, so a refused press makes no noise.
        if (blockChangeWeapon || MasterController.instance.GameController.GetGamePaused()) { return; }

        SoundController.instance.playChangeWeaponButton();
        MasterController.instance.UIController.SetFastLoaderProgress(false);

        ChangeWeapon(!usingSpecialWeapon);

        //If the special weapon has no ammo, the buttons are disabled and the player can't change weapons
        if (MasterController.instance.SpecialMagazineController.ammoTotal <= 0)
        {
            // This check runs after the switch, so the press that finds no special ammo still
            // switches once. Later presses are refused until SetBlockChangeWeapon(false) is
            // called.
            blockChangeWeapon = true;
        }
    }

    public void SetBlockChangeWeapon(bool newState)
    {
        blockChangeWeapon = newState;
    }

    /// <summary>
    /// Clearing burstInProgress ends any burst loop at its next check, so the burst stops before it
    /// can fire with the new weapon's stats.
    /// </summary>
    public void ChangeWeapon(bool newUsingSpecialWeapon)
    {
        burstInProgress = false;
        usingSpecialWeapon = newUsingSpecialWeapon;
        SetWeaponsIndex();
        MasterController.instance.GameController.ChangeWeapon();
    }

    /// <summary>
    /// Swaps the slot and both catalogue indexes together, so activeIndex, activeWeaponIndex and
    /// previousWeaponIndex always refer to one consistent pair.
    /// </summary>
    private void SetWeaponsIndex()
    {
        if (usingSpecialWeapon)
        {
            activeIndex = 1;
            activeWeaponIndex = specialWeaponIndex;
            previousWeaponIndex = mainWeaponIndex;
        }
        else
        {
            activeIndex = 0;
            activeWeaponIndex = mainWeaponIndex;
            previousWeaponIndex = specialWeaponIndex;
        }
    }

    public int GetActiveWeaponIndex()
    {
        return activeWeaponIndex;
    }

    public int GetPreviousWeaponIndex()
    {
        return previousWeaponIndex;
    }

    public bool GetUsingSpecialWeapon()
    {
        return usingSpecialWeapon;
    }

    public bool GetWeaponIsShooting()
    {
        return weaponIsShooting;
    }

    public void SetWeaponIsShooting(bool newState)
    {
        weaponIsShooting = newState;
    }

    /// <summary>
    /// Returns the WeaponShootType enum value of the active slot as an int.
    /// </summary>
    public int GetActiveWeaponType()
    {
        return (int)weaponShootType[activeIndex];
    }

    public int GetClipSize()
    {
        return clipSize[activeIndex];
    }

    public int GetClipSize(int index)
    {
        return clipSize[index];
    }

    public int GetClips()
    {
        return clips[activeIndex];
    }

    public int GetClips(int index)
    {
        return clips[index];
    }

    public int GetForceFoward()
    {
        return forceForward[activeIndex];
    }

    public int GetForceUp()
    {
        return forceUp[activeIndex];
    }

    public float GetDelayForShoot()
    {
        return delayForShoot[activeIndex];
    }

    public float GetDelayForShoot(int index)
    {
        return delayForShoot[index];
    }

    public float GetReloadTime()
    {
        return reloadTime[activeIndex];
    }

    public float GetReloadTime(int index)
    {
        return reloadTime[index];
    }

    public GameObject GetMagazineMain()
    {
        return myWeaponInventory[0].magazine;
    }

    /// <summary>
    /// Reads slot 1, which FirstSetWeapons fills only when two weapons are in the game.
    /// </summary>
    public GameObject GetMagazineSpecial()
    {
        return myWeaponInventory[1].magazine;
    }

    public void SetAnimationMagazineInProgress(bool newState)
    {
        animationMagazineInProgress = newState;
    }

    public void SetBlockReload(bool newState)
    {
        blockReload = newState;
    }

    public bool GetBlockReload()
    {
        return blockReload;
    }

    public bool GetWeaponAddForce()
    {
        return weaponAddForce;
    }

    public int GetNormalBulletDamage()
    {
        return normalBulletDamage[activeIndex];
    }

    public bool GetDontResetDisarmMultiplier()
    {
        return dontResetDisarmMultiplier;
    }

    public bool GetDontResetHeadshotMultiplier()
    {
        return dontResetHeadshotMultiplier;
    }

    public bool GetAbledToUseFastLoader()
    {
        return abledToUseFastLoader[activeIndex];
    }

    /// <summary>
    /// In idle mode, a shot that did not come from a touch aims at the idle controller's target.
    /// Otherwise it uses the first touch or the mouse.
    /// </summary>
    private Vector2 GetScreenPosition()
    {
        if (MasterController.instance.SureShotIdleController.GetIdleMode() && !mouseEvent)
        {
            blockCountDryShotAttempt = false;
            return MasterController.instance.SureShotIdleController.GetTargetPosition();
        }

        // Cleared here, so the next automatic shot in idle mode goes back to the idle target
        // unless TouchEvent sets the flag again.
        mouseEvent = false;

        if (onMobile)
        {
            if (Input.touchCount > 0)
            {
                return Input.GetTouch(touchCountValue).position;
            }
            else
            {
                return Input.mousePosition;
            }
        }
        else
        {
            return Input.mousePosition;
        }
    }

    /// <summary>
    /// One trigger pull. It takes the fire lock, spends ammo, casts the main ray and any spread
    /// rays, then starts either a burst or the timed unlock. On an empty weapon it records a dry
    /// attempt instead.
    /// </summary>
    private IEnumerator HitEnvironment(Ray ray)
    {
        if (!weaponIsShooting)
        {
            spreadShots = hasSpreadProperty[activeIndex];
            spreadShotKills = 0;
            burstShots = burstShot[activeIndex];
            burstShotKills = 0;
            piercingShotKills = 0;
            weaponIsShooting = true;
            // When SpendShot returns false, the dry-shot branch at the bottom runs instead of
            // firing.
            if (MasterController.instance.GameController.SpendShot())
            {
                weaponAddForce = true;
                dontResetDisarmMultiplier = false;
                mousePositionTemp2 = GetScreenPosition();
                // The incoming ray is replaced here, so the aim comes from GetScreenPosition and
                // not from the caller's ray.
                ray = cameraEnvironmentC.ScreenPointToRay(mousePositionTemp2);
                MasterController.instance.UIController.PlayerShotVFX(cameraEnvironmentC.WorldToViewportPoint(ray.origin));

                //We wait that time to call the weapon shoot SFX to prevent its sound from being mixed with reload sounds, producing un-synced sounds
                yield return CoroutineUtil.WaitForRealSeconds(firstDelayWeapon);

                //If the player is dead, the bullets are not shot
                if (!MasterController.instance.GameController.GetPlayerIsDead())
                {
                    //Reset the ray.origin IF IT HITS THE PLAYER will spawn BLOOD EFFECT
                    ray = cameraEnvironmentC.ScreenPointToRay(mousePositionTemp2);
                    // ScreenPointToRay starts on the near plane. Moving the origin to the camera
                    // keeps the direction but starts the cast at the camera's position.
                    ray.origin = cameraEnvironmentTransform.position;

                    // Character body colliders are turned on only for the shot. The single-shot
                    // path turns them off again below, and BurstShot does so when it ends.
                    MasterController.instance.GameController.SetActiveCharactersBodyColliders(true);

                    //Cast the ray. If we hit environment, do what the code says
                    if (Physics.SphereCast(ray, gunlooseness, out hitTemp, 150, layermaskDefault))
                    {
                        // The main hit also passes the slot's piercing flag, so a piercing upgrade
                        // can carry this bullet through its first target.
                        VFXShot(ray, hitTemp, isPiercing[activeIndex]);

                        // A copy of the main ray, so the spread offsets below never move the main
                        // ray's origin.
                        rayTemp1 = new Ray(ray.origin, ray.direction);
                        //If weapon has any Spread property (like shotgun and Defuser), cast many adding a little deviation on the direction it shot
                        if (hasSpreadProperty[activeIndex])
                        {
                            dontResetDisarmMultiplier = true;
                            for (i = 0; i < spreadQuantity[activeIndex]; i++)
                            {
                                //It should continue only if the player is not dead. Extra shots aren't needed in this case
                                if (!MasterController.instance.GameController.GetPlayerIsDead())
                                {
                                    // Each spread ray keeps the main direction, but its origin
                                    // moves by a random offset on each axis. With spreadDistance
                                    // 0.5, each axis can move up to 0.5 either way.
                                    v3Temp.x = Random.Range(-spreadDistance[activeIndex], spreadDistance[activeIndex]);
                                    v3Temp.y = Random.Range(-spreadDistance[activeIndex], spreadDistance[activeIndex]);
                                    v3Temp.z = Random.Range(-spreadDistance[activeIndex], spreadDistance[activeIndex]);
                                    rayTemp1.origin = ray.origin + v3Temp;
                                    // A missed cast leaves hitTemp1 without a collider, and
                                    // VFXShot returns early on that.
                                    Physics.SphereCast(rayTemp1, gunlooseness, out hitTemp1, 150, layermaskDefault);
                                    VFXShot(rayTemp1, hitTemp1, isPiercing[activeIndex]);
                                }
                            }
                            // From here on, VFXShot stops counting spread kills, so only the main
                            // ray and these spread rays add to the shotgun kill count.
                            spreadShots = false;
                        }
                    }

                    yield return new WaitForEndOfFrame();

                    if (vibrateMobile[activeIndex])
                    {
                        if (MasterController.instance.GameController.CheckVibrate())
                        {
                            Handheld.Vibrate();
                        }
                    }

                    if (burstShot[activeIndex])
                    {
                        //It stops all other coroutines of Hit environment in case we need to cancel the previous burst to play a new one
                        StopAllCoroutines();
                        // BurstShot is started after the stop, so it survives it. This coroutine
                        // has nothing left to wait for on this path, so it simply ends.
                        StartCoroutine(BurstShot(ray));
                    }
                    else
                    {
                        MasterController.instance.GameController.SetActiveCharactersBodyColliders(false);

                        cameraShakeScript.Use(screenShake[activeIndex], screenShake[activeIndex]);

                        //We need to wait some time before start the next shot of shotgun to match the reloading animation
                        //At "Shotgun-Normal-Shot", the shot happen at the normalizedTime 0.58, that's why we divide the delay for shot by 1.73
                        //On "Special-Shoot", the shot happen at normalizedTime 0.44. That's the 2.27 value
                        switch (weaponShootType[activeIndex])
                        {
                            // A Shotgun waits through two delays. With delayForShoot 1, it waits 1
                            // / 1.73 ≈ 0.578 s and then 1 / 2.27 ≈ 0.441 s, about 1.02 s in all.
                            case WeaponInventory.WeaponShootType.Shotgun:
                                yield return CoroutineUtil.WaitForRealSeconds(delayForShoot[activeIndex] / 1.73f);
                                yield return CoroutineUtil.WaitForRealSeconds(delayForShoot[activeIndex] / 2.27f);
                                break;
                            // Pistol falls through to Rifle and waits one full delayForShoot.
                            // Other shoot types skip this wait.
                            case WeaponInventory.WeaponShootType.Pistol:

                            case WeaponInventory.WeaponShootType.Rifle:
                                yield return CoroutineUtil.WaitForRealSeconds(delayForShoot[activeIndex]);
                                break;
                        }

                        // WeaponIsShooting waits delayForShoot again before it releases the lock.
                        // So a Rifle with delay 0.2 stays locked for about 0.05 + 0.2 + 0.2 s,
                        // plus the frame wait.
                        StartCoroutine(WeaponIsShooting(ray));
                        weaponAddForce = false;
                        dontResetDisarmMultiplier = false;
                    }
                }
            }
            else
            {
                //If the weapon has no ammo, and it is not reloading, count a dry shot attempt
                //on the Game Controller to try to reload automatically and increase difficulty
                if (!blockCountDryShotAttempt && !MasterController.instance.GameController.GetIsReloading())
                {
                    blockCountDryShotAttempt = true;
                    MasterController.instance.GameController.IncreaseDryShotAttempts();
                }
                // An empty weapon still schedules the unlock, so a held automatic weapon keeps
                // retrying, and each retry goes back through SpendShot.
                StartCoroutine(WeaponIsShooting(ray));
            }
        }
    }

    /// <summary>
    /// Releases the fire lock after the active weapon's delay. If the weapon is automatic and the
    /// press is still held with shooting not blocked, it starts the next HitEnvironment, which
    /// makes the automatic fire loop.
    /// </summary>
    private IEnumerator WeaponIsShooting(Ray ray)
    {
        yield return CoroutineUtil.WaitForRealSeconds(delayForShoot[activeIndex]);
        weaponIsShooting = false;
        //It verifies if the player is pressing the button and if the weapon is able to shoot automatically
        //If it is, it automatically calls Hit Environment
        if (isAutomatic[activeIndex])
        {
            if (mouseIsDown)
            {
                if (!MasterController.instance.GameController.GetBlockShooting())
                {
                    StartCoroutine(HitEnvironment(ray));
                }
            }
        }
    }

    /// <summary>
    /// Fires burstQuantity extra shots after the main one, one every burstDelay. It then shakes the
    /// camera once for the whole burst and hands off to WeaponIsShooting.
    /// </summary>
    private IEnumerator BurstShot(Ray ray)
    {
        burstInProgress = true;
        dontResetDisarmMultiplier = true;
        MasterController.instance.GameController.SetActiveCharactersBodyColliders(true);
        i = burstQuantity[activeIndex];
        while (i > 0 && burstInProgress)
        {
            // While the press is held, each burst shot re-aims at the live pointer. After release,
            // the shots keep using the last ray.
            if (mouseIsDown)
            {
                if (onMobile)
                {
                    if (Input.touchCount > 0)
                    {
                        mousePositionTemp2 = Input.GetTouch(touchCountValue).position;
                    }
                    else
                    {
                        mousePositionTemp2 = Input.mousePosition;
                    }
                }
                else
                {
                    mousePositionTemp2 = Input.mousePosition;
                }
                rayTempBurst = cameraEnvironmentC.ScreenPointToRay(mousePositionTemp2);
                rayTempBurst.origin = cameraEnvironmentTransform.position;
                ray = rayTempBurst;
            }

            else
            {
                // Ray is a struct, so each iteration starts again from the unshifted ray, and the
                // random offsets do not build up.
                rayTempBurst = ray;
            }
            // Ammo is read again every iteration. With burstQuantity 3 and 1 round left, i = 3
            // fails (3 <= 2 is false), while i = 2 and i = 1 pass the check and go to SpendShot.
            if (i <= (MasterController.instance.GameController.GetCurrentWeaponAmmo() + 1))
            {
                if (MasterController.instance.GameController.SpendShot())
                {
                    v3Temp.x = Random.Range(-burstSpread[activeIndex], burstSpread[activeIndex]);
                    v3Temp.y = Random.Range(-burstSpread[activeIndex], burstSpread[activeIndex]);
                    v3Temp.z = Random.Range(-burstSpread[activeIndex], burstSpread[activeIndex]);
                    // Shifts only the origin by up to burstSpread on each axis, so each burst shot
                    // lands a little apart from the others.
                    rayTempBurst.origin += v3Temp;
                    // The wait comes before the cast, so each burst shot is spaced by burstDelay.
                    // A skipped iteration does not wait at all.
                    yield return CoroutineUtil.WaitForRealSeconds(burstDelay[activeIndex]);
                    if (Physics.SphereCast(rayTempBurst, gunlooseness, out hitTemp, 150, layermaskDefault))
                    {
                        VFXShot(rayTempBurst, hitTemp, isPiercing[activeIndex]);
                    }
                }
            }
            i--;
        }
        // These closing steps also run when ChangeWeapon cancels the burst, so the colliders are
        // turned off and the lock is still released.
        cameraShakeScript.Use(screenShake[activeIndex], screenShake[activeIndex]);
        MasterController.instance.GameController.SetActiveCharactersBodyColliders(false);
        StartCoroutine(WeaponIsShooting(ray));
        weaponAddForce = false;
        dontResetDisarmMultiplier = false;
        burstShots = false;
    }

    /// <summary>
    /// The entry point for a real touch. A press during the magazine animation makes the reload
    /// text blink, and a blocked state stops the shot, but not the blink.
    /// </summary>
    public void TouchEvent()
    {
        if(animationMagazineInProgress && MasterController.instance.ReloadProgressController != null)
        {
            MasterController.instance.ReloadProgressController.ReloadTextBlink();
        }

        //Block shooting if a custom cursor is on screen
        if (MasterController.instance.GameController.GetBlockShooting())
        {
            return;
        }
        // Marks this shot as coming from the pointer, so GetScreenPosition will not swap in the
        // idle target.
        mouseEvent = true;
        if (onMobile)
        {
            if (Input.touchCount > 0)
            {
                mousePositionTemp = Input.GetTouch(touchCountValue).position;
            }
            else
            {
                mousePositionTemp = Input.mousePosition;
            }
        }

        else
            mousePositionTemp = Input.mousePosition;

        Ray ray = cameraEnvironmentC.ScreenPointToRay(mousePositionTemp);
        StartCoroutine(HitEnvironment(ray));
    }

    /// <summary>
    /// The position is turned into a screen ray, but HitEnvironment rebuilds the ray from
    /// GetScreenPosition. Without the mouseEvent flag, idle mode aims at the idle target.
    /// </summary>
    public void ShootTowardObject(Vector3 newPosition)
    {
        Ray ray = cameraEnvironmentC.ScreenPointToRay(newPosition);
        StartCoroutine(HitEnvironment(ray));
    }

    private void UpdateSelectedWeapon()
    {
        selectedWeapon = activeIndex;
    }

    //After the bullet has hit a collider that enables passage, make another ray with the hit collider
    //disabled, in the same direction the bullet went
    private void RecursiveShot(Ray initialRay, RaycastHit initialHit)
    {
        // The collider stays off during the nested VFXShot, so a chain of glass panes is passed
        // one by one. Each collider is turned back on as the calls return.
        dontResetDisarmMultiplier = true;
        Collider collider = initialHit.collider;
        CharacterBodyParts bodyParts = collider.GetComponent<CharacterBodyParts>();
        if (bodyParts != null)
        {
            // For a character, every body collider of the owning HumanController is turned off, so
            // the ray can leave the body instead of hitting another part of it.
            bodyParts.fatherHumanController.TurnBodyCollidersOnOff(false);
        }
        else
        {
            collider.enabled = false;
        }
        // Recasts along the same ray from the same origin. With the first collider turned off, it
        // finds whatever lies behind it.
        if (Physics.SphereCast(initialRay, gunlooseness, out initialHit, 150, layermaskDefault))
        {
            // Passes false for piercing, so the piercing branch cannot start another pass from
            // this hit, although glass and pierceable objects still can.
            VFXShot(initialRay, initialHit, false);
        }
        if (bodyParts != null)
        {
            bodyParts.fatherHumanController.TurnBodyCollidersOnOff(true);
        }
        else
        {
            collider.enabled = true;
        }
    }

    /// <summary>
    /// Spawns the tag's impact effect at the hit. On non-body surfaces it builds a decal on the hit
    /// mesh, updates the kill counters for achievements, and calls RecursiveShot for surfaces the
    /// bullet passes through.
    /// </summary>
    private void VFXShot(Ray ray, RaycastHit hit, bool piercingShot)
    {
        //Create or reposition a bullet shot based on the object the player hits
        hitCBP = null;

        // A missed SphereCast leaves the hit without a collider, so spread and recursive shots
        // that hit nothing stop here.
        if (hit.collider == null)
        {
            return;
        }

        transformHit = hit.transform;

        GameObject internalCloneGameObjectTemp;
        switch (hit.collider.tag)
        {
            case "CharacterBody":
                hitCBP = hit.collider.GetComponent<CharacterBodyParts>();
                internalCloneGameObjectTemp = fxBodyShotPoolerScript.GetPooledObject();
                // Counters count CharacterBody hits and are reset only at the start of
                // HitEnvironment. For example, the third body hit from one shotgun blast unlocks
                // the blast achievement.
                hitCBP.Animate();

                isPiercingTemp = isPiercing[activeIndex];

                if (spreadShots)
                {
                    spreadShotKills++;
                    if (spreadShotKills >= 3)
                    {
                        CloudSaveController.instance.Achievements_ShotgunBlastKill();
                    }
                }
                if (burstShots)
                {
                    burstShotKills++;
                    if (burstShotKills >= 2)
                    {
                        CloudSaveController.instance.Achievements_WeaponBurstKill();
                    }
                }
                if (isPiercingTemp)
                {
                    piercingShotKills++;
                    if (piercingShotKills >= 2)
                    {
                        CloudSaveController.instance.Achievements_WeaponPiercingKill();
                    }
                }
                break;

            case "Stone":
                internalCloneGameObjectTemp = fxStoneShotPoolerScript.GetPooledObject();
                // SendMessage with DontRequireReceiver lets objects without an Animate method take
                // the hit silently.
                hit.collider.SendMessage("Animate", hit, SendMessageOptions.DontRequireReceiver);
                break;

            case "Glass":
                internalCloneGameObjectTemp = fxGlassShotPoolerScript.GetPooledObject();
                hit.collider.SendMessage("Animate", hit, SendMessageOptions.DontRequireReceiver);
                break;

            case "ArmoredGlass":
                internalCloneGameObjectTemp = fxArmoredGlassShotPoolerScript.GetPooledObject();
                hit.collider.SendMessage("Animate", hit, SendMessageOptions.DontRequireReceiver);
                break;

            case "Wood":
                internalCloneGameObjectTemp = fxWoodShotPoolerScript.GetPooledObject();
                hit.collider.SendMessage("Animate", hit, SendMessageOptions.DontRequireReceiver);
                break;

            case "Cloth":
                internalCloneGameObjectTemp = fxClothShotPoolerScript.GetPooledObject();
                internalCloneGameObjectTemp.transform.parent = hit.transform;
                hit.collider.SendMessage("Animate", hit, SendMessageOptions.DontRequireReceiver);
                break;

            case "Metal":
                internalCloneGameObjectTemp = fxMetalShotPoolerScript.GetPooledObject();
                hit.collider.SendMessage("Animate", hit, SendMessageOptions.DontRequireReceiver);
                break;

            default:
                internalCloneGameObjectTemp = fxStoneShotPoolerScript.GetPooledObject();
                hit.collider.SendMessage("Animate", hit, SendMessageOptions.DontRequireReceiver);
                break;


        }

        // The effect is placed at the hit point, facing along the surface normal. It is then
        // pushed 0.005 to 0.01 units off the surface along its local z, so it sits just in front
        // of the surface.
        internalCloneTransformTemp = internalCloneGameObjectTemp.transform;

        internalCloneTransformTemp.parent = MasterController.instance.NullParentController.GetTransform();
        internalCloneTransformTemp.position = hit.point;
        internalCloneTransformTemp.rotation = Quaternion.LookRotation(hit.normal);
        internalCloneTransformTemp.Translate(0, 0, Random.value * 0.005f + 0.005f);

        // Only an active pooled object is sent Animate, which replays its effect.
        if (internalCloneGameObjectTemp.activeInHierarchy)
        {
            internalCloneGameObjectTemp.SendMessage("Animate", SendMessageOptions.DontRequireReceiver);
        }

        //If the hit tag is not from CharacterBody, create a VFX as a decal
        if (!hitCBP)
        {
            // This decal is a separate pooled object from the impact effect placed above.
            internalCloneGameObjectTemp = fxDecalPoolerScript.GetPooledObject();
            transformInternalClone = internalCloneGameObjectTemp.transform;

            GameObject go = transformHit.gameObject;
            previousLayer = go.layer;
            // The hit object stays on LayerTemp only while its decal is built. Each case below
            // restores the saved layer.
            transformHit.gameObject.layer = LayerMask.NameToLayer("LayerTemp");

            transformInternalClone.position = hit.point;
            // The decal faces into the surface (-normal), while the impact effect faces out of it.
            transformInternalClone.rotation = Quaternion.LookRotation(-hit.normal);

            // Explodable props get no decal mesh. Other objects use their own MeshFilter, or the
            // tag-specific MeshFilter from DecalDrawerOverrider when they have none.
            bool isExplodableProp = go.GetComponent<ExplodableProp>() != null ? true : false;
            if (!isExplodableProp)
            {
                filterTemp = go.GetComponent<MeshFilter>();
                if (filterTemp == null)
                {
                    decalDrawerOverriderTemp = go.GetComponent<DecalDrawerOverrider>();
                    if (decalDrawerOverriderTemp != null)
                    {
                        filterTemp = go.GetComponent<DecalDrawerOverrider>().GetApropriateMeshFilter(hit.collider.tag);
                    }
                }
            }

            switch (hit.collider.tag)
            {
                case "Metal":
                    if (!isExplodableProp)
                    {
                        // The width and height share one random value, so decals stay square.
                        // Metal uses 0.225 to 0.275 with depth 0.25.
                        v3Temp.x = Random.Range(0.225f, 0.275f);
                        v3Temp.y = v3Temp.x;
                        v3Temp.z = 0.25f;
                        transformInternalClone.localScale = v3Temp;
                        transformInternalClone.GetComponentInChildren<TestDecal>().BuildDecal(DecalRealTime.DecalType.Metal, filterTemp);
                        transformInternalClone.parent = transformHit;
                    }
                    transformHit.gameObject.layer = previousLayer;
                    isPiercingTemp = isPiercing[activeIndex];
                    break;

                case "Stone":
                    if (!isExplodableProp)
                    {
                        v3Temp.x = Random.Range(0.25f, 0.3f);
                        v3Temp.y = v3Temp.x;
                        v3Temp.z = 0.15f;
                        transformInternalClone.localScale = v3Temp;
                        transformInternalClone.GetComponentInChildren<TestDecal>().BuildDecal(DecalRealTime.DecalType.Stone, filterTemp);
                        transformInternalClone.parent = transformHit;
                    }
                    transformHit.gameObject.layer = previousLayer;
                    isPiercingTemp = isPiercing[activeIndex];
                    break;

                case "Wood":
                    if (!isExplodableProp)
                    {
                        v3Temp.x = Random.Range(0.225f, 0.275f);
                        v3Temp.y = v3Temp.x;
                        v3Temp.z = 0.15f;
                        transformInternalClone.localScale = v3Temp;
                        transformInternalClone.GetComponentInChildren<TestDecal>().BuildDecal(DecalRealTime.DecalType.Wood, filterTemp);
                        transformInternalClone.parent = transformHit;
                    }
                    transformHit.gameObject.layer = previousLayer;
                    isPiercingTemp = isPiercing[activeIndex];
                    break;

                case "Cloth":
                    if (!isExplodableProp)
                    {
                        v3Temp.x = Random.Range(0.115f, 0.135f);
                        v3Temp.y = v3Temp.x;
                        v3Temp.z = 0.15f;
                        transformInternalClone.localScale = v3Temp;
                        transformInternalClone.GetComponentInChildren<TestDecal>().BuildDecal(DecalRealTime.DecalType.Cloth, filterTemp);
                        transformInternalClone.parent = transformHit;
                    }
                    transformHit.gameObject.layer = previousLayer;
                    isPiercingTemp = isPiercing[activeIndex];
                    break;

                case "Plastic":
                    if (!isExplodableProp)
                    {
                        v3Temp.x = Random.Range(0.225f, 0.275f);
                        v3Temp.y = v3Temp.x;
                        v3Temp.z = 0.15f;
                        transformInternalClone.localScale = v3Temp;
                        transformInternalClone.GetComponentInChildren<TestDecal>().BuildDecal(DecalRealTime.DecalType.Plastic, filterTemp);
                        transformInternalClone.parent = transformHit;
                    }
                    transformHit.gameObject.layer = previousLayer;
                    isPiercingTemp = isPiercing[activeIndex];
                    break;

                case "Glass":
                    if (!isExplodableProp)
                    {
                        v3Temp.x = Random.Range(0.225f, 0.275f);
                        v3Temp.y = v3Temp.x;
                        v3Temp.z = 0.15f;
                        transformInternalClone.localScale = v3Temp;
                        transformInternalClone.GetComponentInChildren<TestDecal>().BuildDecal(DecalRealTime.DecalType.Glass, filterTemp);
                        transformInternalClone.parent = transformHit;
                    }
                    transformHit.gameObject.layer = previousLayer;
                    // Glass always lets the bullet through, so whatever is behind the pane is hit
                    // as well.
                    RecursiveShot(ray, hit);
                    break;

                case "ArmoredGlass":
                    if (!isExplodableProp)
                    {
                        // Armored glass decals are much larger, 1.5 to 2, and the bullet does not
                        // pass through.
                        v3Temp.x = Random.Range(1.5f, 2f);
                        v3Temp.y = v3Temp.x;
                        v3Temp.z = 0.15f;
                        transformInternalClone.localScale = v3Temp;
                        transformInternalClone.GetComponentInChildren<TestDecal>().BuildDecal(DecalRealTime.DecalType.ArmoredGlass, filterTemp);
                        transformInternalClone.parent = transformHit;
                    }
                    transformHit.gameObject.layer = previousLayer;
                    break;

                default:
                    if (!isExplodableProp)
                    {
                        v3Temp.x = Random.Range(0.225f, 0.275f);
                        v3Temp.y = v3Temp.x;
                        v3Temp.z = 0.15f;
                        transformInternalClone.localScale = v3Temp;
                        transformInternalClone.GetComponentInChildren<TestDecal>().BuildDecal(DecalRealTime.DecalType.Stone, filterTemp);
                        transformInternalClone.parent = transformHit;
                    }
                    transformHit.gameObject.layer = previousLayer;

                    isPiercingTemp = isPiercing[activeIndex];
                    break;
            }

            //Check if this object can be shot twice. If it is, call the RecursiveShot function so
            //the bullet passes through it
            if (go.GetComponent<BreakableObject_Intact>() != null)
            {
                if (go.GetComponent<BreakableObject_Intact>().isPierceable)
                {
                    RecursiveShot(ray, hit);
                }
            }

            if (isExplodableProp)
            {
                // The decal of an explodable prop is parked under the shared null parent at local
                // zero, not left on the prop.
                transformInternalClone.SetParent(MasterController.instance.NullParentController.GetTransform());
                transformInternalClone.localPosition = Vector3.zero;
                if (go.GetComponent<ExplodableProp>().IsPierceable())
                {
                    RecursiveShot(ray, hit);
                }
            }
        }

        //If the player has bought an upgrade to make piercing shots, shot ahead for a few more meters
        if (piercingShot)
        {
            // isPiercingTemp is cleared after one use, so a piercing hit passes through only once
            // per VFXShot call.
            if (isPiercingTemp)
            {
                //Extra lasers are fired if player has a special upgrade.
                for (int i = 0; i < piercingQuantityConst; i++)
                {
                    RecursiveShot(ray, hit);
                }
                isPiercingTemp = false;
            }
        }
    }

    /// <summary>
    /// Only plays the environment kill animation. The overload below also sets the target's life to
    /// 0.
    /// </summary>
    public void KillWithObjects(Collider other)
    {
        if (other.GetComponent<HumanController>() != null)
        {
            other.GetComponent<HumanController>().Animate("EnvironmentKill");
        }
    }

    public void KillWithObjects(Collider other, KillWhenTouch.ObjectType objectType)
    {
        HumanController hC = other.GetComponent<HumanController>();
        if (hC != null)
        {
            hC.SetTotalLife(0);
            hC.Animate("EnvironmentKill");
            // Only air conditioner kills count toward that achievement.
            if(objectType == KillWhenTouch.ObjectType.AirConditioner)
            {
                CloudSaveController.instance.Achievements_AirCondKill();
            }
        }
    }

    public void TurnOffCrosshair()
    {
    }

    public MeshRenderer GetUIShotVFXMeshRenderer()
    {
        return uiShotVFXMeshRenderer;
    }

    /// <summary>
    /// Turning shooting off also releases the held press, so automatic fire and burst re-aiming
    /// stop at their next check. It also clears the dry-shot block.
    /// </summary>
    public void SetAllowShoot(bool newState)
    {
        allowShoot = newState;
        if (newState)
        {
            MasterController.instance.InputController.Start_InGame_CanShoot();
        }
        else
        {
            mouseIsDown = false;
            blockCountDryShotAttempt = false;
            MasterController.instance.InputController.Stop_InGame_CanShoot();
        }
    }
}
