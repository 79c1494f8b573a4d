/*
 * Builds one menu entry that shows either a consumable item or a main or special weapon, and
 * chooses its button state from saved choices, ownership and carried weight. The caller fills it
 * through SetEquippableContainer, SetWeaponContainer or SetWeaponContainerEmpty. Each of these
 * stores indices and stats in fields, then calls UpdateType to pick one of the SetButton styles.
 * Weapon stat bars are filled either at once or through three coroutines that read the same stored
 * stats.
 */
using System.Collections;
using System.Collections.Generic;
using DraveZo;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Needs a Button on the same GameObject (fetched in Awake) and an EquipmentContainerButton child;
/// every SetButton style method uses both.
/// </summary>
public class EquipmentContainer : MonoBehaviour
{
    [Header("THIS COMPONENT")]
    [SerializeField] private Text nameText;
    [SerializeField] private MenuUIController.EquipmentType equipmentType;

    [Header("WEAPON INFO")]
    [SerializeField] private GameObject WeaponInfo;

    /// <summary>
    /// Used as a divisor for the reload bar, so it must not be zero; a reload time of 1.5 with this
    /// at 3 gives a fill of 1 - 1.5/3 = 0.5.
    /// </summary>
    [SerializeField] private float minReload = 3;
    /// <summary>
    /// Divisor for the damage bar: damage 50 with this at 100 gives a fill of 0.5; it must not be
    /// zero.
    /// </summary>
    [SerializeField] private float maxDamage = 100;
    /// <summary>
    /// Divisor for the clip size bar, worked the same way as damage; it must not be zero.
    /// </summary>
    [SerializeField] private float maxClipSize = 100;


    [Header("EQUIPPABLE INFO")]
    [SerializeField] private GameObject EquippableInfo;

    [Header("EQUIPMENT CONTAINER INFO")]
    [SerializeField] private Text reloadValueText;
    [SerializeField] private Text damageValueText;
    [SerializeField] private Text clipSizeValueText;
   
    [SerializeField] private Text descriptionText;

    [Header("BUTTONS COMPONENTS")]
    [SerializeField] private Text buttonText;
    [SerializeField] private Text quantityText;
    [SerializeField] private EquipmentContainerButton equipmentContainerButton;
    [SerializeField] private Image myIcon;
    [SerializeField] private Image reloadFill;
    [SerializeField] private Image damageFill;
    [SerializeField] private Image clipSizeFill;
    [SerializeField] private Image background;
    [SerializeField] private Image buttonImage;

    [Header("COLORS")]
    [SerializeField] private Color bgEquipColor;
    [SerializeField] private Color buttonEquipColor;

    [SerializeField] private Color bgInUseColor;
    [SerializeField] private Color buttonInUseColor;

    [SerializeField] private Color bgBuyColor;
    [SerializeField] private Color buttonBuyColor;

    /// <summary>
    /// When true, the weapon bars grow each frame from zero; when false they are set straight to
    /// their final fill.
    /// </summary>
    [Header("SETTINGS")]
    [SerializeField] private bool animatedBars;

    // PROPERTIES
    private Button myButton;
    /// <summary>
    /// Holds a gun index for weapon entries and an inventory item index for consumables, so both
    /// index getters return this same value.
    /// </summary>
    private int myIndex;
    private int mySortedIndex;
    /// <summary>
    /// Selects which saved slot key ("PLR_Slot_" plus this number) an item entry is compared
    /// against.
    /// </summary>
    private int slotIndex;
    private int storeIndex;

    /// <summary>
    /// Weapon stats kept from SetWeaponContainer so UpdateType and the fill coroutines can compute
    /// bar fractions later.
    /// </summary>
    private int damageTemp;
    private int clipSizeTemp;
    private float damageFillPercentage;
    private float clipSizeFillPercentage;

    private float reloadTemp;
    private float reloadFillPercentage;

    /// <summary>
    /// Rebuilt from empty on each SetEquippableContainer call, one line per item effect that
    /// applies.
    /// </summary>
    private string descriptionTest;
    private const string enterLine = " \r\n";
    private const string overweighted = "OVERWEIGHTED";
    private const string unequipMessage = "Leave this slot empty";

    /// <summary>
    /// Registers this entry with its child button before any Set call can run, and caches the
    /// Button that each SetButton style toggles.
    /// </summary>
    private void Awake()
    {
        equipmentContainerButton.SetEquipmentContainerFather(this);
        myButton = GetComponent<Button>();
    }

    /// <summary>
    /// Picks one of four button styles in a fixed order: in use if saved, otherwise buy if not
    /// owned, otherwise equip or overweighted by weight. It then shows the matching info panel. It
    /// also re-registers this entry with the button on every call.
    /// </summary>
    private void UpdateType(MenuUIController.EquipmentType newType)
    {
        equipmentType = newType;
        equipmentContainerButton.SetEquipmentContainerFather(this);

        switch (newType)
        {
            case MenuUIController.EquipmentType.Equippable:
                // The entry counts as in use when this item's key matches the key saved for the
                // current slot.
                if (InventoryController.instance.items[myIndex].key == PlayerPrefsEncrypted.GetString("PLR_Slot_" + slotIndex.ToString()))
                {
                    SetButtonInUse();
                }
                else
                {
                    // Weights of this item and of the item now in the slot go to
                    // GetWeightAvailable, which decides whether the swap fits.
                    float newWeapon = InventoryController.instance.GetItem(myIndex).weight;
                    float oldWeapon = InventoryController.instance.GetItem(PlayerPrefs.GetString("PLR_Slot_" + slotIndex.ToString())).weight;

                    // A quantity of zero or less sends the entry to the buy style, whatever its
                    // weight.
                    if (InventoryController.instance.GetEquippableItemQuantity(myIndex) > 0)
                    {
                        if (InventoryController.instance.GetWeightAvailable(newWeapon, oldWeapon))
                        {
                            SetButtonEquip();
                        }
                        else
                        {
                            SetButtonOverweighted();
                        }
                    }
                    else
                    {
                        SetButtonBuy();
                    }
                }

                // Only the consumable info panel stays visible for items.
                WeaponInfo.SetActive(false);
                EquippableInfo.SetActive(true);

                break;
            case MenuUIController.EquipmentType.MainWeapon:
                if (myIndex == PlayerPrefsEncrypted.GetInt("PLR_mainWeaponIndex"))
                {
                    SetButtonInUse();
                }
                else
                {
                    // A gun's weight comes from the upgrade level saved for it, so the same gun
                    // can weigh differently after upgrades.
                    float newWeapon = GunsController.instance.GetWeapon(myIndex).WeaponUpgrades[SavedDataController.instance.saveDataOnJson.guns[myIndex].currentUpgrade].weight;

                    // The weapon currently equipped is read back so its weight can be compared
                    // with this one.
                    int index = PlayerPrefs.GetInt("PLR_mainWeaponIndex", 0);
                    float oldWeapon = GunsController.instance.GetWeapon(index).WeaponUpgrades[SavedDataController.instance.saveDataOnJson.guns[index].currentUpgrade].weight;

                    if (InventoryController.instance.GetWeaponBought(myIndex))
                    {
                        if (InventoryController.instance.GetWeightAvailable(newWeapon, oldWeapon))
                        {
                            SetButtonEquip();
                        }
                        else
                        {
                            SetButtonOverweighted();
                        }
                    }
                    else
                    {
                        SetButtonBuy();
                    }
                }


                WeaponInfo.SetActive(true);
                EquippableInfo.SetActive(false);

                // Bars use damageTemp, clipSizeTemp and reloadTemp, so SetWeaponContainer stores
                // them before it calls UpdateType.
                if (animatedBars)
                {
                    // Invoke finds the method by its string name, so renaming FillProperties would
                    // silently stop the animation.
                    Invoke("FillProperties", 0.01f);
                }
                else
                {
                    // Example: damage 40 with maxDamage 100 gives a fill of 0.4.
                    damageFillPercentage = (float)damageTemp / maxDamage;
                    damageFill.fillAmount = damageFillPercentage;

                    clipSizeFillPercentage = (float)clipSizeTemp / maxClipSize;
                    clipSizeFill.fillAmount = clipSizeFillPercentage;

                    // Reload is inverted so a shorter reload gives a longer bar. A reload longer
                    // than minReload gives a negative value, which Image.fillAmount clamps to
                    // zero.
                    reloadFillPercentage = 1 - (float)reloadTemp / minReload;
                    reloadFill.fillAmount = reloadFillPercentage;
                }

                break;
            case MenuUIController.EquipmentType.SpecialWeapon:
                // Same flow as the main weapon branch, but it reads the special weapon's saved
                // index.
                if (myIndex == PlayerPrefsEncrypted.GetInt("PLR_specialWeaponIndex", 0))
                {
                    SetButtonInUse();
                }
                else
                {
                    float newWeapon = GunsController.instance.GetWeapon(myIndex).WeaponUpgrades[SavedDataController.instance.saveDataOnJson.guns[myIndex].currentUpgrade].weight;

                    int index = PlayerPrefs.GetInt("PLR_specialWeaponIndex", 0);
                    float oldWeapon = GunsController.instance.GetWeapon(index).WeaponUpgrades[SavedDataController.instance.saveDataOnJson.guns[index].currentUpgrade].weight;

                    if (InventoryController.instance.GetWeaponBought(myIndex))
                    {
                        if (InventoryController.instance.GetWeightAvailable(newWeapon, oldWeapon))
                        {
                            SetButtonEquip();
                        }
                        else
                        {
                            SetButtonOverweighted();
                        }
                    }
                    else
                    {
                        SetButtonBuy();
                    }
                }


                WeaponInfo.SetActive(true);
                EquippableInfo.SetActive(false);

                if (animatedBars)
                {
                    Invoke("FillProperties", 0.01f);
                }
                else
                {
                    damageFillPercentage = (float)damageTemp / maxDamage;
                    damageFill.fillAmount = damageFillPercentage;

                    clipSizeFillPercentage = (float)clipSizeTemp / maxClipSize;
                    clipSizeFill.fillAmount = clipSizeFillPercentage;

                    reloadFillPercentage = 1 - (float)reloadTemp / minReload;
                    reloadFill.fillAmount = reloadFillPercentage;
                }

                break;
        }
    }

    /// <summary>
    /// The only style that marks the child button as in use; every other style clears that flag.
    /// </summary>
    private void SetButtonInUse()
    {
        myButton.interactable = true;
        background.color = bgInUseColor;
        TextController.instance.TranslateAndWriteText(buttonText, "titleInUse", TextController.ChangeCase.Upper);
        buttonImage.color = buttonInUseColor;
        equipmentContainerButton.SetEquippableInUse(true);
    }

    private void SetButtonEquip()
    {
        myButton.interactable = true;
        background.color = bgEquipColor;
        TextController.instance.TranslateAndWriteText(buttonText, "titleEquip", TextController.ChangeCase.Upper);
        buttonImage.color = buttonEquipColor;
        equipmentContainerButton.SetEquippableInUse(false);
    }
    private void SetButtonUnequip()
    {
        myButton.interactable = true;
        background.color = Color.white;
        TextController.instance.WriteText(buttonText, "UNEQUIP");
        buttonImage.color = Color.blue;
        equipmentContainerButton.SetEquippableInUse(false);
    }

    private void SetButtonBuy()
    {
        myButton.interactable = true;
        background.color = bgBuyColor;
        TextController.instance.TranslateAndWriteText(buttonText, "titleBuy", TextController.ChangeCase.Upper);
        buttonImage.color = buttonBuyColor;
        equipmentContainerButton.SetEquippableInUse(false);
    }

    /// <summary>
    /// The only style that makes the button non-interactable, so an overweighted entry can't be
    /// clicked.
    /// </summary>
    private void SetButtonOverweighted()
    {
        myButton.interactable = false;
        background.color = Color.white;
        TextController.instance.WriteText(buttonText, overweighted);
        buttonImage.color = Color.gray;
        equipmentContainerButton.SetEquippableInUse(false);
    }

    /// <summary>
    /// Sets up a consumable entry. The slot and item indices must be stored before UpdateType,
    /// which reads both to choose the button style.
    /// </summary>
    public void SetEquippableContainer(int newSlotIndex, int equippableItemIndex, string name, string description, Sprite elementIcon, int quantity)
    {
        slotIndex = newSlotIndex;

        myIndex = equippableItemIndex;
        // The button style is settled before the name, description and icon are written.
        UpdateType(MenuUIController.EquipmentType.Equippable);

        TextController.instance.WriteText(nameText, name);

        ItemsProperties thisItem = InventoryController.instance.GetItem(myIndex);
        // If no effect flag or amount applies, the description is left blank.
        descriptionTest = string.Empty;

        // The damaged-item notice comes first and is followed by a blank line, not the single
        // break used between effect lines.
        if (thisItem.damagedItem)
            descriptionTest += LanguagesController.GetValue("messageDamagedItem") + " \r\n \r\n";

        if (thisItem.recoverAllLives)
            descriptionTest += LanguagesController.GetValue("messageItem0") + enterLine;

        if (thisItem.recoverLives > 0)
            descriptionTest += string.Format(LanguagesController.GetValue("messageItem1"), thisItem.recoverLives) + enterLine;

        if (thisItem.extraLives > 0)
            descriptionTest += string.Format(LanguagesController.GetValue("messageItem2"), thisItem.extraLives) + enterLine;

        if (thisItem.shieldQuantity > 0)
            descriptionTest += string.Format(LanguagesController.GetValue("messageItem3"), thisItem.shieldQuantity) + enterLine;

        if (thisItem.reloadImmediateQuantity > 0)
            descriptionTest += string.Format(LanguagesController.GetValue("messageItem4"), thisItem.reloadImmediateQuantity) + enterLine;

        if (thisItem.extraAmmoPercentage > 0)
            descriptionTest += string.Format(LanguagesController.GetValue("messageItem5"), thisItem.extraAmmoPercentage) + enterLine;

        if (thisItem.multiplierXP > 0)
            descriptionTest += string.Format(LanguagesController.GetValue("messageItem6"), thisItem.multiplierXP) + enterLine;

        if (thisItem.multiplierCash > 0)
            descriptionTest += string.Format(LanguagesController.GetValue("messageItem7"), thisItem.multiplierCash) + enterLine;

        TextController.instance.WriteText(descriptionText, descriptionTest);

        myIcon.enabled = true;
        myIcon.sprite = elementIcon;

        // Hides the icon instead of showing an empty image when no sprite was passed.
        if (myIcon.sprite == null) myIcon.enabled = false;

        //quantity
        if (myIndex != 0)
        {
            // Writes the translated title first, then reads it back and appends a space and the
            // quantity; item index 0 shows no count.
            TextController.instance.TranslateAndWriteText(quantityText, "titleYouHave", TextController.ChangeCase.Upper);
            TextController.instance.WriteText(quantityText, quantityText.text + " " + quantity.ToString(), TextController.ChangeCase.Upper);
        }
    }

    /// <summary>
    /// Turns the entry into an "empty slot" choice. It resets both indices to 0, hides the icon and
    /// both info panels, and stores 0 as the special weapon index. It then refreshes the menu's
    /// icons and applies the unequip style. equipmentType keeps its last value, because UpdateType
    /// is not called here.
    /// </summary>
    public void SetWeaponContainerEmpty()
    {
        myIndex = 0; // Reinicia el índice para la próxima configuración
        mySortedIndex = 0; // Reinicia el índice para la próxima configuración
        TextController.instance.WriteText(nameText, unequipMessage);
        myIcon.gameObject.SetActive(false);
        WeaponInfo.SetActive(false);
        EquippableInfo.SetActive(false);
        PlayerPrefs.SetInt("PLR_specialWeaponIndex", 0);

        // Runs after the saved index is written, so the refreshed icons see the cleared special
        // weapon.
        MasterController.instance.MenuUIController.UpdateInventoryIcons();
        SetButtonUnequip();
    }

    /// <summary>
    /// Sets up a weapon entry. The icon is re-enabled first because SetWeaponContainerEmpty may
    /// have hidden its GameObject.
    /// </summary>
    public void SetWeaponContainer(MenuUIController.EquipmentType myWeaponType, int gunsControllerInventoryIndex, int sortedIndex, string name, float reloadTime, int damage, int clipSize, Sprite elementIcon)
    {
        myIcon.gameObject.SetActive(true);
        myIcon.enabled = true;

        myIndex = gunsControllerInventoryIndex;
        mySortedIndex = sortedIndex;

        TextController.instance.WriteText(nameText, name);

        TextController.instance.WriteText(reloadValueText, reloadTime.ToString());
        TextController.instance.WriteText(damageValueText, damage.ToString());
        TextController.instance.WriteText(clipSizeValueText, clipSize.ToString());

        myIcon.sprite = elementIcon;

        // These stats must be stored before UpdateType, which uses them to size the bars.
        reloadTemp = reloadTime;
        damageTemp = damage;
        clipSizeTemp = clipSize;

        // The weapon type passed in decides whether the main or the special saved index is
        // checked.
        UpdateType(myWeaponType);
    }

    public int GetGunsControllerInventoryIndex() 
    { 
        return myIndex;
    }

    public int GetSortedIndex() 
    { 
        return mySortedIndex;
    }

    /// <summary>
    /// Returns the same field as GetGunsControllerInventoryIndex; its meaning depends on which Set
    /// method filled the entry.
    /// </summary>
    public int GetEquippableItemIndex() 
    { 
        return myIndex; 
    }

    /// <summary>
    /// Only stored and returned here; nothing else in this class reads it.
    /// </summary>
    public void SetStoreIndex(int newStoreIndex) 
    { 
        storeIndex = newStoreIndex;
    }

    public int GetStoreIndex() 
    { 
        return storeIndex; 
    }

    public int GetSlotIndex() 
    { 
        return slotIndex;
    }

    public MenuUIController.EquipmentType GetEquipmentType() 
    { 
        return equipmentType; 
    }

    /// <summary>
    /// Starts the three bar coroutines together, so all bars grow at the same time.
    /// </summary>
    private void FillProperties()
    {
        StartCoroutine(FillReload());
        StartCoroutine(FillDamage());
        StartCoroutine(FillClipSize());
    }

    /// <summary>
    /// Resets the bar to zero and then grows it toward the reload fraction computed in UpdateType's
    /// formula.
    /// </summary>
    private IEnumerator FillReload()
    {
        reloadFillPercentage = 1 - (float)reloadTemp / minReload;
        reloadFill.fillAmount = 0;

        // If the target is zero or negative, the loop never runs and the bar stays empty.
        while (reloadFill.fillAmount < reloadFillPercentage)
        {
            // Growth is one unit per second of frame time, so a target of 0.6 takes about 0.6
            // seconds. The final frame can step slightly past the target.
            reloadFill.fillAmount += Time.deltaTime;
            yield return null;
        }
       

    }

    /// <summary>
    /// Grows the damage bar from zero at one unit per second until it reaches damageTemp divided by
    /// maxDamage.
    /// </summary>
    private IEnumerator FillDamage()
    {
        damageFillPercentage = (float)damageTemp / maxDamage;

        damageFill.fillAmount = 0;

        while (damageFill.fillAmount < damageFillPercentage)
        {
            damageFill.fillAmount += Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Grows the clip size bar the same way, toward clipSizeTemp divided by maxClipSize.
    /// </summary>
    private IEnumerator FillClipSize()
    {
        clipSizeFillPercentage = (float)clipSizeTemp / maxClipSize;

        clipSizeFill.fillAmount = 0;

        while (clipSizeFill.fillAmount < clipSizeFillPercentage)
        {
            clipSizeFill.fillAmount += Time.deltaTime;
            yield return null;
        }
    }
}
