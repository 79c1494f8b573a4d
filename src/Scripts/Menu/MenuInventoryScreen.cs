/*
 * Drives the menu's inventory screen. Awake finds the screen's child UI elements by name, and
 * FirstUpdateElements builds a horizontal row of item slots from the inventory. The rest keeps the
 * main and special weapon buttons, the switch-weapon toggle and the special weapon's ammo readout
 * in step with saved preferences. Equipping goes through SelectWeaponOnPopUp: it checks weight
 * with InventoryController against the weapon of the same type already saved, stores the new index
 * through AvailableWeapons, then refreshes ammo, plays an avatar equip animation and updates
 * weight. Which weapon starts active is a 0/1 flag under "PLR_startWithSpecialWeapon" in
 * PlayerPrefsEncrypted, read and written by several methods.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DraveZo;

public class MenuInventoryScreen : MonoBehaviour
{
    [SerializeField]
    private int levelUnlockSpecialWeapon;
    [SerializeField]
    private Sprite bulletPistol;
    [SerializeField]
    private Sprite bulletRifle;
    [SerializeField]
    private Sprite bulletShotgun;
    [SerializeField]
    private Sprite blankIcon;
    [SerializeField]
    private RectTransform itemsScroll;

    /// <summary>
    /// Cached copy of the persisted start-with-special flag, re-read through CheckWeaponActive on
    /// each refresh.
    /// </summary>
    bool startWithSpecialWeapon;
    /// <summary>
    /// Set by the parameterless UpdateWeaponActive, so FirstUpdateWeaponActive refreshes only once
    /// until SetFirstUpdateWeaponActive(false) clears it.
    /// </summary>
    bool firstUpdateWeaponActive;
    /// <summary>
    /// Grey at 60% alpha, applied to the switch-button icon of whichever weapon does not start
    /// active; the active one turns yellow.
    /// </summary>
    Color inactiveColor = new Color(0.5f, 0.5f, 0.5f, 0.6f);

    /// <summary>
    /// Scratch fields shared across methods: i is the loop counter in UpdateAvatarSkin and
    /// UpdateAmmoInfo, and j in UpdateInventoryIcons.
    /// </summary>
    int i, j, playerLevelTemp;
    int slotsEquippedQuantity, clipsTemp, clipSizeTemp, boxOfAmmoAmountTemp, bigBoxOfAmmoAmountTemp, normalAmmoCalculation, extraAmmoCalculation, specialIndexTemp;
    int slotNumberSelected;
    string slotItemTemp;

    WeaponInventory weaponInventory;
    WeaponInventory weaponInventoryTemp;
    WeaponInventory.WeaponShootType weaponShootTypeTemp;

    MenuUIController.EquipmentType actualEquipmentTypeWindow;

    RectTransform mainWeaponIconRT, specialWeaponIconRT;
    RectTransform mainWeaponButtonRT, specialWeaponButtonRT;
    Transform weaponsBgTransform;
    Transform itemsBgTransform;
    Transform mainWeaponTransform;
    Transform specialWeaponTransform;
    GameObject SwitchWeaponButton;
    GameObject SpecialWeaponText;
    GameObject specialWeaponAmmo;
    Image mainWeaponIcon;
    Image specialWeaponIcon;
    Image specialWeaponAmmoIcon;
    Image mainWeaponButtonBorder;
    Image specialWeaponButtonBorder;
    Image switchWeaponMainIcon;
    Image switchWeaponSpecialIcon;
    Text TextLvlSpecialWeapon;
    Text specialWeaponAmmoQuantity;
    Button mainWeaponButton;
    Button specialWeaponButton;

    /// <summary>
    /// Quantity held of each database item, indexed like ItemsDatabase.items. It is sized in
    /// FirstUpdateElements and filled in UpdateInventoryIcons, so that order must be kept.
    /// </summary>
    int[] equippableItemsTotal;

    /// <summary>
    /// Read by GetSlotIconRT and GetSlotButtonsRT with 1-based slot numbers, so slot 1 maps to
    /// element 0.
    /// </summary>
    List<RectTransform> slotIconsRT = new List<RectTransform>();
    List<RectTransform> slotButtonsRT = new List<RectTransform>();

    /// <summary>
    /// Every lookup uses an exact child name. If a child is renamed, Find returns null and the
    /// chained Find or GetComponent call throws. AmmoInfo and the special icon sit under
    /// SpecialWeaponButton; the borders and ButtonSwitchWeapon sit directly under WeaponsBG.
    /// </summary>
    void Awake()
    {
        weaponsBgTransform = gameObject.transform.Find("WeaponsBG");
        itemsBgTransform = gameObject.transform.Find("ItemsBG");
        mainWeaponButtonBorder = weaponsBgTransform.Find("MainWeaponButtonBorder").GetComponent<Image>();
        specialWeaponButtonBorder = weaponsBgTransform.Find("SpecialWeaponButtonBorder").GetComponent<Image>();
        mainWeaponTransform = weaponsBgTransform.Find("MainWeaponButton");
        specialWeaponTransform = weaponsBgTransform.Find("SpecialWeaponButton");
        mainWeaponButton = mainWeaponTransform.GetComponent<Button>();
        specialWeaponButton = specialWeaponTransform.GetComponent<Button>();
        mainWeaponIcon = mainWeaponTransform.Find("MainWeaponIcon").GetComponent<Image>();
        specialWeaponIcon = specialWeaponTransform.Find("SpecialWeaponIcon").GetComponent<Image>();
        specialWeaponAmmo = specialWeaponTransform.Find("AmmoInfo").gameObject;
        specialWeaponAmmoIcon = specialWeaponAmmo.transform.Find("SpecialAmmoIcon").GetComponent<Image>();
        mainWeaponButtonRT = mainWeaponButton.GetComponent<RectTransform>();
        specialWeaponButtonRT = specialWeaponButton.GetComponent<RectTransform>();
        mainWeaponIconRT = mainWeaponIcon.GetComponent<RectTransform>();
        specialWeaponIconRT = specialWeaponIcon.GetComponent<RectTransform>();
        specialWeaponAmmoQuantity = specialWeaponAmmo.transform.Find("QuantityText").GetComponent<Text>();
        SwitchWeaponButton = weaponsBgTransform.Find("ButtonSwitchWeapon").gameObject;
        switchWeaponMainIcon = SwitchWeaponButton.transform.Find("IconMain").GetComponent<Image>();
        switchWeaponSpecialIcon = SwitchWeaponButton.transform.Find("IconSpecial").GetComponent<Image>();
    }
    public void FirstUpdateElements()
    {
        // One entry per item in the inventory, including index 0, which InstantiateItemEquip gives
        // no slot.
        equippableItemsTotal = new int[InventoryController.instance.itemsCount];

        InstantiateItemEquip();
    }
    public void SetSlotNumberSelect(int index)
    {
        slotNumberSelected = index;
    }
    /// <summary>
    /// Example with a threshold of 5: at level 4 the label shows "5" and the ammo info and special
    /// icon are hidden, but interactable is not touched in that branch; at level 5 the button, ammo
    /// info and icon are all enabled. Both paths end by refreshing the icons.
    /// </summary>
    public void UnlockInventorySlots()
    {
        playerLevelTemp = PlayerLevelController.instance.GetCurrentPlayerLevel();

        if (playerLevelTemp >= levelUnlockSpecialWeapon)
        {
            specialWeaponButton.interactable = true;
            specialWeaponAmmo.SetActive(true);
            specialWeaponIcon.enabled = true;
        }
        else
        {
            TextController.instance.WriteText(TextLvlSpecialWeapon, levelUnlockSpecialWeapon.ToString());
            SpecialWeaponText.SetActive(true);
            specialWeaponAmmo.SetActive(false);
            specialWeaponIcon.enabled = false;
        }

        UpdateInventoryIcons();
    }
    public void UpdateInventoryIcons()
    {
        slotsEquippedQuantity = 0;

        // Weight of the saved main weapon at its current upgrade: the gun's save entry gives
        // currentUpgrade, which indexes that weapon's WeaponUpgrades.
        float mainWpWeight = GunsController.instance.GetWeapon(PlayerPrefsEncrypted.GetInt("PLR_mainWeaponIndex", 0)).WeaponUpgrades[SavedDataController.instance.saveDataOnJson.guns[PlayerPrefsEncrypted.GetInt("PLR_mainWeaponIndex", 0)].currentUpgrade].weight;
        int mainWpInx = PlayerPrefs.GetInt("PLR_mainWeaponIndex", 0);
        // A positive index shows the saved weapon's icon only if the weight check passes;
        // otherwise the old sprite stays and only a log line is written. Index 0 falls back to the
        // main weapon index held by AvailableWeapons.
        if (mainWpInx > 0)
        {
            float mainWpInvWeight = GunsController.instance.GetWeapon(mainWpInx).WeaponUpgrades[SavedDataController.instance.saveDataOnJson.guns[mainWpInx].currentUpgrade].weight;
            if (InventoryController.instance.GetWeightAvailable(mainWpWeight, mainWpInvWeight))
            {
                mainWeaponIcon.sprite = GunsController.instance.GetWeapon(PlayerPrefsEncrypted.GetInt("PLR_mainWeaponIndex")).weaponIcon;
            }
            else
            {
                DebugOnEditor.Log(GunsController.instance.GetWeapon(PlayerPrefsEncrypted.GetInt("PLR_mainWeaponIndex", 0)).Name + " is overweighted.");
            }
        }
        else
        {
            mainWeaponIcon.sprite = GunsController.instance.GetWeapon(MasterController.instance.AvailableWeapons.GetMainWeaponIndex()).weaponIcon;
        }

        float specialWpWeight = GunsController.instance.GetWeapon(PlayerPrefsEncrypted.GetInt("PLR_specialWeaponIndex", 0)).WeaponUpgrades[SavedDataController.instance.saveDataOnJson.guns[PlayerPrefsEncrypted.GetInt("PLR_specialWeaponIndex", 0)].currentUpgrade].weight;
        int specialWpInx = PlayerPrefs.GetInt("PLR_specialWeaponIndex", 0);
        // An index of 0 means no special weapon: the slot shows the blank icon, the main border is
        // highlighted, and the switch button and ammo info are hidden.
        if (specialWpInx > 0)
        {
            float specialWpInvWeight = GunsController.instance.GetWeapon(specialWpInx).WeaponUpgrades[SavedDataController.instance.saveDataOnJson.guns[specialWpInx].currentUpgrade].weight;
            if (InventoryController.instance.GetWeightAvailable(specialWpWeight, specialWpInvWeight))
            {
                // The switch button appears only when a saved special weapon passes the weight
                // check; its bullet type then sets the ammo icon.
                SwitchWeaponButton.SetActive(true);
                weaponInventoryTemp = GunsController.instance.GetWeapon(PlayerPrefsEncrypted.GetInt("PLR_specialWeaponIndex"));
                specialWeaponIcon.sprite = weaponInventoryTemp.weaponIcon;
                weaponShootTypeTemp = weaponInventoryTemp.weaponShootType;
                UpdateAmmoTypeIcon(PlayerPrefsEncrypted.GetInt("PLR_specialWeaponIndex"), weaponInventoryTemp.weaponBulletType);
            }
            else
            {
                DebugOnEditor.Log(GunsController.instance.GetWeapon(PlayerPrefsEncrypted.GetInt("PLR_specialWeaponIndex", 0)).Name + " is overweighted.");
            }
        }
        else
        {
            specialWeaponIcon.sprite = blankIcon;
            specialWeaponButtonBorder.enabled = false;
            mainWeaponButtonBorder.enabled = true;
            SwitchWeaponButton.SetActive(false);
            specialWeaponIcon.sprite = blankIcon;
            specialWeaponAmmo.SetActive(false);
        }

        // Refreshes the held quantity of every database item, position j matching
        // ItemsDatabase.items[j].
        for (j = 0; j < equippableItemsTotal.Length; j++)
        {
            equippableItemsTotal[j] = InventoryController.instance.GetItemQuantityOnInventory(InventoryController.instance.ItemsDatabase.items[j]);
        }
        MasterController.instance.MenuUIController.WeightUpdate();
        MasterController.instance.MenuUIController.UpdateAvatarSkin();
    }
    /// <summary>
    /// Changes the ammo sprite only when the weapon at index is of Special type; for any other type
    /// the current sprite stays.
    /// </summary>
    void UpdateAmmoTypeIcon(int index, WeaponInventory.WeaponBulletType weaponBulletType)
    {
        if (GunsController.instance.GetWeaponType(index) == WeaponInventory.WeaponType.Special)
        {
            switch (weaponBulletType)
            {
                case WeaponInventory.WeaponBulletType.Rifle:
                    specialWeaponAmmoIcon.sprite = bulletRifle;
                    break;
                case WeaponInventory.WeaponBulletType.Shotgun:
                    specialWeaponAmmoIcon.sprite = bulletShotgun;
                    break;
                default:
                    specialWeaponAmmoIcon.sprite = bulletPistol;
                    break;
            }
        }
    }
    /// <summary>
    /// Returns true only when the stored value is exactly 1. Any other value, including the default
    /// 0 for a missing key, is written back as 0; for example, a stored 2 returns false and becomes
    /// 0.
    /// </summary>
    public bool CheckWeaponActive()
    {
        if (PlayerPrefsEncrypted.GetInt("PLR_startWithSpecialWeapon", 0) == 1)
        {
            return true;
        }
        else
        {
            PlayerPrefsEncrypted.SetInt("PLR_startWithSpecialWeapon", 0);
            return false;
        }
    }
    public void SwitchWeaponActive()
    {
        // Inverts the stored flag. The parameterless UpdateWeaponActive then redraws the
        // highlights and equips the saved weapon of the newly active type.
        startWithSpecialWeapon = !CheckWeaponActive();
        if (startWithSpecialWeapon)
        {
            PlayerPrefsEncrypted.SetInt("PLR_startWithSpecialWeapon", 1);
        }
        else
        {
            PlayerPrefsEncrypted.SetInt("PLR_startWithSpecialWeapon", 0);
        }
        UpdateWeaponActive();
    }
    /// <summary>
    /// Derives the flag from the weapon type alone: Special stores 1, and every other type stores
    /// 0.
    /// </summary>
    public void SetWeaponActive(int index)
    {
        if (GunsController.instance.GetWeaponType(index) == WeaponInventory.WeaponType.Special)
        {
            PlayerPrefsEncrypted.SetInt("PLR_startWithSpecialWeapon", 1);
        }
        else
        {
            PlayerPrefsEncrypted.SetInt("PLR_startWithSpecialWeapon", 0);
        }
    }

    /// <summary>
    /// Makes the given weapon the starting one: it stores the flag from the weapon's type, reads it
    /// back, moves the border highlight, colours the active icon yellow and the other grey, then
    /// equips the weapon through SelectWeaponOnPopUp.
    /// </summary>
    public void UpdateWeaponActive(int index)
    {
        SetWeaponActive(index);
        startWithSpecialWeapon = CheckWeaponActive();

        specialWeaponButtonBorder.enabled = startWithSpecialWeapon;
        mainWeaponButtonBorder.enabled = !startWithSpecialWeapon;

        if (startWithSpecialWeapon)
        {
            switchWeaponMainIcon.color = inactiveColor;
            switchWeaponSpecialIcon.color = Color.yellow;
        }
        else
        {
            switchWeaponSpecialIcon.color = inactiveColor;
            switchWeaponMainIcon.color = Color.yellow;
        }

        SelectWeaponOnPopUp(index);
    }
    public void FirstUpdateWeaponActive()
    {
        // Skipped once UpdateWeaponActive has run, until SetFirstUpdateWeaponActive(false) resets
        // the guard.
        if (!firstUpdateWeaponActive)
            UpdateWeaponActive();
    }
    public void SetFirstUpdateWeaponActive(bool newState)
    {
        firstUpdateWeaponActive = newState;
    }
    /// <summary>
    /// Redraws from the stored flag alone and re-equips the saved special or main weapon, whichever
    /// that flag selects.
    /// </summary>
    public void UpdateWeaponActive()
    {
        firstUpdateWeaponActive = true;
        startWithSpecialWeapon = CheckWeaponActive();

        specialWeaponButtonBorder.enabled = startWithSpecialWeapon;
        mainWeaponButtonBorder.enabled = !startWithSpecialWeapon;

        if (startWithSpecialWeapon)
        {
            switchWeaponMainIcon.color = inactiveColor;
            switchWeaponSpecialIcon.color = Color.yellow;
            SelectWeaponOnPopUp(PlayerPrefsEncrypted.GetInt("PLR_specialWeaponIndex"));
        }
        else
        {
            switchWeaponSpecialIcon.color = inactiveColor;
            switchWeaponMainIcon.color = Color.yellow;
            SelectWeaponOnPopUp(PlayerPrefsEncrypted.GetInt("PLR_mainWeaponIndex"));
        }
    }
    /// <summary>
    /// The popup window follows the weapon's type. If the type is neither Main nor Special,
    /// actualEquipmentTypeWindow keeps its value from the previous call.
    /// </summary>
    public void SelectWeaponOnPopUp(int index)
    {
        InventoryController.instance.SetSelectedWeapon(index);
        if (GunsController.instance.GetWeaponType(index) == WeaponInventory.WeaponType.Main)
        {
            actualEquipmentTypeWindow = MenuUIController.EquipmentType.MainWeapon;
        }
        else if (GunsController.instance.GetWeaponType(index) == WeaponInventory.WeaponType.Special)
        {
            actualEquipmentTypeWindow = MenuUIController.EquipmentType.SpecialWeapon;
        }
        // Weight of the candidate at its current upgrade. InventoryController compares it with the
        // weight of the weapon now saved for the same type.
        float newWeight = GunsController.instance.GetWeapon(index).WeaponUpgrades[SavedDataController.instance.saveDataOnJson.guns[index].currentUpgrade].weight;
        int currentWeaponIndex = 0;
        float currentWeight = 0f;
        switch (actualEquipmentTypeWindow)
        {
            case MenuUIController.EquipmentType.MainWeapon:
                currentWeaponIndex = PlayerPrefs.GetInt("PLR_mainWeaponIndex", 0);
                currentWeight = GunsController.instance.GetWeapon(currentWeaponIndex).WeaponUpgrades[SavedDataController.instance.saveDataOnJson.guns[currentWeaponIndex].currentUpgrade].weight;
                if (InventoryController.instance.GetWeightAvailable(newWeight, currentWeight))
                {
                    // On success the index is stored through AvailableWeapons, the slot icon is
                    // updated, and weaponInventoryTemp is set for the shared steps after the
                    // switch.
                    MasterController.instance.AvailableWeapons.SetMainWeaponIndex(index);
                    mainWeaponIcon.sprite = GunsController.instance.GetWeapon(index).weaponIcon;
                    weaponInventoryTemp = GunsController.instance.GetWeapon(index);
                    MasterController.instance.MenuUIController.ShowEquippedProductAnimation(MenuUIController.EquipmentType.MainWeapon, index, 0);
                }
                else
                {
                    // A failed weight check opens the main screen and returns at once, so the
                    // popup is not hidden and ammo, animation and weight are not refreshed.
                    DebugOnEditor.Log(GunsController.instance.GetWeapon(index).Name + " is overweighted.");
                    MasterController.instance.MenuUIController.OpenMainScreen();
                    return;
                }
                break;
            case MenuUIController.EquipmentType.SpecialWeapon:
                currentWeaponIndex = PlayerPrefs.GetInt("PLR_specialWeaponIndex", 0);
                currentWeight = GunsController.instance.GetWeapon(currentWeaponIndex).WeaponUpgrades[SavedDataController.instance.saveDataOnJson.guns[currentWeaponIndex].currentUpgrade].weight;
                if (InventoryController.instance.GetWeightAvailable(newWeight, currentWeight))
                {
                    // Equipping a special weapon is what brings back the switch button hidden in
                    // UpdateInventoryIcons when no special weapon was saved.
                    SwitchWeaponButton.SetActive(true);
                    MasterController.instance.AvailableWeapons.SetSpecialWeaponIndex(index);
                    specialWeaponIcon.sprite = GunsController.instance.GetWeapon(index).weaponIcon;
                    weaponInventoryTemp = GunsController.instance.GetWeapon(index);
                    MasterController.instance.MenuUIController.ShowEquippedProductAnimation(MenuUIController.EquipmentType.SpecialWeapon, index, 0);
                }
                else
                {
                    DebugOnEditor.Log(GunsController.instance.GetWeapon(index).Name + " is overweighted.");
                    MasterController.instance.MenuUIController.OpenMainScreen();
                    return;
                }
                break;
        }
        // Runs only after a successful equip, using weaponInventoryTemp from whichever branch ran.
        MasterController.instance.MenuUIController.HideEquipmentPopUp();
        weaponShootTypeTemp = weaponInventoryTemp.weaponShootType;
        UpdateAmmoTypeIcon(index, weaponInventoryTemp.weaponBulletType);
        // UpdateAmmoInfo reads the special weapon index from preferences rather than using index,
        // so it always describes the special slot.
        UpdateAmmoInfo();
        // Each equip-animation type calls the AvatarController method of the same name; a value
        // not listed here plays no animation.
        switch (weaponInventoryTemp.weaponEquipAnimationType)
        {
            case WeaponInventory.WeaponEquipAnimationType.Beralt12GaugeShotgun:
                MasterController.instance.AvatarController.Equip_Beralt12GaugeShotgun();
                break;
            case WeaponInventory.WeaponEquipAnimationType.R4M80HeavyMachineGun:
                MasterController.instance.AvatarController.Equip_R4M80HeavyMachineGun();
                break;
            case WeaponInventory.WeaponEquipAnimationType.GE07SubmachineGun:
                MasterController.instance.AvatarController.Equip_GE07SubmachineGun();
                break;
            case WeaponInventory.WeaponEquipAnimationType.SawedOffShotgun:
                MasterController.instance.AvatarController.Equip_SawedOffShotgun();
                break;
            case WeaponInventory.WeaponEquipAnimationType.TasCompact1:
                MasterController.instance.AvatarController.Equip_TasCompact1();
                break;
            case WeaponInventory.WeaponEquipAnimationType.FPStrikerAssaultRifle:
                MasterController.instance.AvatarController.Equip_FPStrikerAssaultRifle();
                break;
            case WeaponInventory.WeaponEquipAnimationType.UFPSubmachineGun:
                MasterController.instance.AvatarController.Equip_UFPSubmachineGun();
                break;
            case WeaponInventory.WeaponEquipAnimationType._357Revolver:
                MasterController.instance.AvatarController.Equip_357Revolver();
                break;
            case WeaponInventory.WeaponEquipAnimationType.Model8Special:
                MasterController.instance.AvatarController.Equip_Model8Special();
                break;
            case WeaponInventory.WeaponEquipAnimationType._50Thunderhawk:
                MasterController.instance.AvatarController.Equip_50Thunderhawk();
                break;
            case WeaponInventory.WeaponEquipAnimationType._403PMGRaptor:
                MasterController.instance.AvatarController.Equip_403PMGRaptor();
                break;
            case WeaponInventory.WeaponEquipAnimationType.MA1AssaultRifle:
                MasterController.instance.AvatarController.Equip_MA1AssaultRifle();
                break;
            case WeaponInventory.WeaponEquipAnimationType.MauberQuerubim:
                MasterController.instance.AvatarController.Equip_MauberQuerubim();
                break;
            case WeaponInventory.WeaponEquipAnimationType.Model3WWIIRifle:
                MasterController.instance.AvatarController.Equip_Model3WWIIRifle();
                break;
            case WeaponInventory.WeaponEquipAnimationType.F20AssaultShotgun:
                MasterController.instance.AvatarController.Equip_F20AssaultShotgun();
                break;
        }
        MasterController.instance.MenuUIController.WeightUpdate();
    }
    /// <summary>
    /// Shows the Kevlar skin as soon as any equipped item has a positive shieldQuantity and stops
    /// looking there. Null items are skipped, and an empty list or no shielded item removes the
    /// Kevlar.
    /// </summary>
    public void UpdateAvatarSkin()
    {
        for (i = 0; i < InventoryController.instance.equippedItems.Count; i++)
        {
            if (InventoryController.instance.GetItem(InventoryController.instance.equippedItems[i]) != null)
            {
                if (InventoryController.instance.GetItem(InventoryController.instance.equippedItems[i]).shieldQuantity > 0)
                {
                    MasterController.instance.AvatarController.EquipKevlar();
                    return;
                }
            }
        }
        MasterController.instance.AvatarController.UnequipKevlar();
    }

    public void UpdateAmmoInfo()
    {
        // Ammo is always computed for the saved special weapon at its current upgrade level.
        specialIndexTemp = PlayerPrefsEncrypted.GetInt("PLR_specialWeaponIndex", 0);
        clipsTemp = GunsController.instance.GetWeapon(specialIndexTemp).WeaponUpgrades[SavedDataController.instance.saveDataOnJson.guns[specialIndexTemp].currentUpgrade].clips;
        clipSizeTemp = GunsController.instance.GetWeapon(specialIndexTemp).WeaponUpgrades[SavedDataController.instance.saveDataOnJson.guns[specialIndexTemp].currentUpgrade].clipSize;

        // Base ammo is clips × clipSize; for example, 3 clips of 30 give 90.
        normalAmmoCalculation = (clipsTemp * clipSizeTemp);

        extraAmmoCalculation = 0;
        // Each equipped item with a positive extraAmmoPercentage adds its share of the base,
        // truncated separately by integer division. With a base of 90, items at 10% and 25% add 9
        // + 22 (from 22.5) = 31.
        for (i = 0; i < InventoryController.instance.equippedItems.Count; i++)
        {
            ItemsProperties itemTemp = InventoryController.instance.GetItem(InventoryController.instance.GetEquippedItem(i).key);
            if (itemTemp != null)
            {
                if (itemTemp.extraAmmoPercentage > 0)
                {
                    extraAmmoCalculation += (normalAmmoCalculation * itemTemp.extraAmmoPercentage) / 100;
                }
            }
        }

        if (extraAmmoCalculation > 0)
        {
            // Shows the base followed by the bonus in green through a rich-text colour tag, e.g.
            // "90 +(31)"; with no bonus only the base is written.
            TextController.instance.WriteText(specialWeaponAmmoQuantity, normalAmmoCalculation.ToString() + "<color=#00ff00ff> +(" + extraAmmoCalculation + ")</color>");
        }
        else
        {
            TextController.instance.WriteText(specialWeaponAmmoQuantity, normalAmmoCalculation.ToString());
        }
    }
    /// <summary>
    /// Loads the "ItemEquip" prefab from Resources and makes one slot for each item index from 1 up
    /// to itemsCount - 1. Each slot is 90 wide with a 20 gap.
    /// </summary>
    private void InstantiateItemEquip()
    {
        GameObject _item = Resources.Load<GameObject>("ItemEquip");
        GameObject _slotInstantiate = null;
        int slotSize = 90;
        int spaceBetween = 20;

        // Content width is (itemsCount - 1) × 110; for example, 5 items give 4 slots and a width
        // of 440.
        itemsScroll.sizeDelta = new Vector2((InventoryController.instance.itemsCount - 1) * (spaceBetween + slotSize), itemsScroll.sizeDelta.y);

        for (int i = 1; i < InventoryController.instance.itemsCount; i++)
        {
            _slotInstantiate = Instantiate(_item, itemsScroll);
            // Slot i is placed at x = 20 + 110 × (i - 1), so four slots sit at 20, 130, 240 and
            // 350.
            _slotInstantiate.GetComponent<RectTransform>().anchoredPosition = new Vector2(spaceBetween + ((slotSize + spaceBetween) * (i-1)),0);
            MenuSlotProperties _sProp = _slotInstantiate.GetComponent<MenuSlotProperties>();
            ItemsProperties _iProp = InventoryController.instance.GetItem(i);
            // The slot takes the item's key and icon before being activated.
            _sProp.itemKey = _iProp.key;
            _sProp.iconSprite = _iProp.icon;
            _slotInstantiate.SetActive(true);
        }
    }
    public RectTransform GetMainWeaponIconRT() { return mainWeaponIconRT; }
    public RectTransform GetSpecialWeaponIconRT() { return specialWeaponIconRT; }

    /// <summary>
    /// The slot number is 1-based; passing 0 indexes element -1 and throws.
    /// </summary>
    public RectTransform GetSlotIconRT(int newSlotIndex) { return slotIconsRT[newSlotIndex - 1]; }
    public RectTransform GetSlotButtonsRT(int newSlotIndex) { return slotButtonsRT[newSlotIndex - 1]; }
    public Transform GetWeaponsBgTransform() { return weaponsBgTransform; }
    public Transform GetItemsBgTransform() { return itemsBgTransform; }
    public RectTransform GetMainWeaponButtonRT() { return mainWeaponButtonRT; }
    public RectTransform GetSpecialWeaponButtonRT() { return specialWeaponButtonRT; }
}
