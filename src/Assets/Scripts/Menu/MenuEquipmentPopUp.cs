/*
 * Builds a horizontally scrolling picker of equipment for one slot. InstantiateEquipmentContainers
 * creates a pool of containers, one per entry of GunsController's total inventory, and
 * FirstUpdateElements sizes the index arrays and sorts the purchased weapons into main and special
 * lists. ShowEquipmentPopUp then fills and activates the first N pooled containers for the chosen
 * type, and HideEquipmentPopUp deactivates that same N. Both setup calls must run before
 * ShowEquipmentPopUp, which reads the pool and the arrays. The field i is shared as the loop
 * counter of several methods.
 */
using DraveZo;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuEquipmentPopUp : MonoBehaviour
{
    [SerializeField] private GameObject MyChild = null;
    [SerializeField] private GameObject EquipmentContainerPrefab = null;
    [SerializeField] private GameObject ScrollRectComponent = null;
    [SerializeField] private RectTransform availableEquipmentsRectTransform = null;
    /// <summary>
    /// InstantiateEquipmentContainers also reads the value i has after its loop ends.
    /// </summary>
    private int i; //Iterator
    /// <summary>
    /// These counts tell how many leading entries of each paired array are filled; entries past the
    /// count keep stale values.
    /// </summary>
    private int weaponMainBoughtTemp;
    private int weaponSpecialBoughtTemp;
    private int equippableItemBoughtTemp;
    private int equipmentPopUpElementQuantity;
    private int slotNumberSelected;
    private float marginBetweenElements = 10;
    private float marginLeftAndRight = 25;
    private float rectTransformWidth;
    private float scrollRectComponentsSize;
    private GameObject EquipmentContainersTemp;
    private MenuUIController.EquipmentType actualEquipmentTypeWindow;
    private List<GameObject> EquipmentContainers = new List<GameObject>();
    private RectTransform rectTransformTemp;
    private Vector3 widthSpan;
    private EquipmentContainer[] equipmentContainerScripts;
    /// <summary>
    /// Each pair of arrays is read at the same index: the plain array holds the inventory index,
    /// which is used for saved upgrade data, and the Sorted array holds the position in the sorted
    /// list, which is used for display data.
    /// </summary>
    private int[] weaponMainBought;
    private int[] weaponMainBoughtSorted;
    private int[] weaponSpecialBought;
    private int[] weaponSpecialBoughtSorted;
    private int[] equippableItemBought;
    private int[] equippableItemBoughtSorted;
    public void FirstUpdateElements()
    {
        // Equippable arrays are sized by the item count, and the weapon arrays by the total gun
        // inventory length.
        equippableItemBought = new int[InventoryController.instance.itemsCount];
        equippableItemBoughtSorted = new int[InventoryController.instance.itemsCount];
        weaponMainBought = new int[GunsController.instance.GetTotalInventoryLength()];
        weaponMainBoughtSorted = new int[GunsController.instance.GetTotalInventoryLength()];
        weaponSpecialBought = new int[GunsController.instance.GetTotalInventoryLength()];
        weaponSpecialBoughtSorted = new int[GunsController.instance.GetTotalInventoryLength()];

        SetEquipmentPopUpSize();
    }

    private void SetEquipmentPopUpSize()
    {
        weaponMainBoughtTemp = 0;
        // For example, sorted types Main, Special, Main give weaponMainBoughtSorted [0, 2] with a
        // count of 2, and weaponSpecialBoughtSorted [1] with a count of 1.
        for (i = 0; i < weaponMainBoughtSorted.Length; i++)
        {
            if (GunsController.instance.GetWeaponTypeSorted(i) == WeaponInventory.WeaponType.Main)
            {
                weaponMainBought[weaponMainBoughtTemp] = GunsController.instance.GetWeaponIndexFromSorted(i);
                weaponMainBoughtSorted[weaponMainBoughtTemp] = i;
                weaponMainBoughtTemp++;
            }
        }

        weaponSpecialBoughtTemp = 0;
        for (i = 0; i < weaponSpecialBoughtSorted.Length; i++)
        {
            if (GunsController.instance.GetWeaponTypeSorted(i) == WeaponInventory.WeaponType.Special)
            {
                weaponSpecialBought[weaponSpecialBoughtTemp] = GunsController.instance.GetWeaponIndexFromSorted(i);
                weaponSpecialBoughtSorted[weaponSpecialBoughtTemp] = i;
                weaponSpecialBoughtTemp++;
            }
        }
    }

    public void SetEquipmentPopUpActive(bool newState)
    {
        MyChild.SetActive(newState);
        MasterController.instance.MenuPopUpController.SetCameraActive(newState);
    }

    public void ShowEquipmentPopUp(MenuUIController.EquipmentType equipmentType, int slotNumber)
    {
        actualEquipmentTypeWindow = equipmentType;
        slotNumberSelected = slotNumber;

        // Scrolls the list back to its start each time it opens.
        availableEquipmentsRectTransform.anchoredPosition = Vector3.zero;

        equipmentPopUpElementQuantity = 0;
        switch (equipmentType)
        {
            case MenuUIController.EquipmentType.MainWeapon:
                equipmentPopUpElementQuantity = weaponMainBoughtTemp;
                break;
            case MenuUIController.EquipmentType.SpecialWeapon:
                // One extra element is counted for the empty choice, which takes container 0 and
                // moves every special weapon over by one.
                equipmentPopUpElementQuantity = weaponSpecialBoughtTemp + 1;
                break;
            case MenuUIController.EquipmentType.Equippable:
                equipmentPopUpElementQuantity = InventoryController.instance.GetEquippableItemAvailableLength(slotNumber);
                equippableItemBoughtTemp = 0;
                // The equippable arrays are rebuilt on every open, because which items are
                // available depends on the slot.
                for (i = 0; i < equippableItemBought.Length; i++)
                {
                    if (InventoryController.instance.GetEquippableItemSortedAvailable(i, slotNumber))
                    {
                        equippableItemBoughtSorted[equippableItemBoughtTemp] = i;
                        equippableItemBought[equippableItemBoughtTemp] = InventoryController.instance.GetItemIndexFromSorted(i);
                        equippableItemBoughtTemp++;
                    }
                }
                break;
        }

        // Resizes the scroll content to the number of elements shown in this opening rather than
        // the whole pool.
        SetScrollRectComponentsHorizontalSliderSize(equipmentPopUpElementQuantity);

        for (i = 0; i < equipmentPopUpElementQuantity; i++)
        {
            GetContainerObject(i).SetActive(true);

            switch (equipmentType)
            {
                case MenuUIController.EquipmentType.MainWeapon:
                    // The displayed stats come from the upgrade level stored in the saved data for
                    // this gun.
                    WeaponInventory wiMain = GunsController.instance.GetWeaponSorted(weaponMainBoughtSorted[i]);
                    GetContainerScript(i).SetWeaponContainer(MenuUIController.EquipmentType.MainWeapon, weaponMainBought[i], weaponMainBoughtSorted[i],
                        wiMain.Name, wiMain.WeaponUpgrades[SavedDataController.instance.saveDataOnJson.guns[weaponMainBought[i]].currentUpgrade].reloadTime, wiMain.WeaponUpgrades[SavedDataController.instance.saveDataOnJson.guns[weaponMainBought[i]].currentUpgrade].normalBulletDamage, wiMain.WeaponUpgrades[SavedDataController.instance.saveDataOnJson.guns[weaponMainBought[i]].currentUpgrade].clipSize,
                        wiMain.weaponIcon);
                    break;
                // The default branch handles SpecialWeapon. With 2 specials the quantity is 3: at
                // i=0 container 0 is set empty, container 1 gets special 0; at i=1 container 2
                // gets special 1; at i=2 the i < count test skips filling.
                default:
                    if (i == 0)
                    {
                        GetContainerScript(0).SetWeaponContainerEmpty();
                        GetContainerObject(i + 1).SetActive(true);
                    }
                    if (i < weaponSpecialBoughtTemp)
                    {
                        WeaponInventory wiSpecial = GunsController.instance.GetWeaponSorted(weaponSpecialBoughtSorted[i]);
                        GetContainerScript(i + 1).SetWeaponContainer(MenuUIController.EquipmentType.SpecialWeapon, weaponSpecialBought[i], weaponSpecialBoughtSorted[i],
                            wiSpecial.Name, wiSpecial.WeaponUpgrades[SavedDataController.instance.saveDataOnJson.guns[weaponSpecialBought[i]].currentUpgrade].reloadTime, wiSpecial.WeaponUpgrades[SavedDataController.instance.saveDataOnJson.guns[weaponSpecialBought[i]].currentUpgrade].normalBulletDamage, wiSpecial.WeaponUpgrades[SavedDataController.instance.saveDataOnJson.guns[weaponSpecialBought[i]].currentUpgrade].clipSize,
                            wiSpecial.weaponIcon);
                    }
                    break;
                case MenuUIController.EquipmentType.Equippable:
                    // The name, description, icon and quantity are read at the sorted position,
                    // and the item index is passed on for equipping.
                    GetContainerScript(i).SetEquippableContainer(slotNumberSelected, equippableItemBought[i],
                        InventoryController.instance.itemsSortedByPrice[equippableItemBoughtSorted[i]].name, InventoryController.instance.itemsSortedByPrice[equippableItemBoughtSorted[i]].description,
                        InventoryController.instance.itemsSortedByPrice[equippableItemBoughtSorted[i]].icon, InventoryController.instance.GetEquippableItemQuantitySorted(equippableItemBoughtSorted[i]));
                    break;
            }
        }
    }
    
    public void HideEquipmentPopUp()
    {
        // Deactivates only the number of containers shown by the last ShowEquipmentPopUp.
        for (i = 0; i < equipmentPopUpElementQuantity; i++)
        {
            GetContainerObject(i).SetActive(false);
        }
        SetEquipmentPopUpActive(false);
    }

    public void InstantiateEquipmentContainers()
    {
        // The pool size is the gun inventory length, yet equippable items also use it, so any
        // element count must stay within this size or the list indexing will throw.
        equipmentContainerScripts = new EquipmentContainer[GunsController.instance.GetTotalInventoryLength()];
        for (i = 0; i < GunsController.instance.GetTotalInventoryLength(); i++)
        {
            EquipmentContainersTemp = Instantiate(EquipmentContainerPrefab);
            EquipmentContainers.Add(EquipmentContainersTemp);
            EquipmentContainers[i].name = "EquipmentContainer_" + i;
            rectTransformTemp = EquipmentContainers[i].GetComponent<RectTransform>();
            // Scale is reset after parenting so the container keeps its prefab size inside the
            // scroll content.
            rectTransformTemp.SetParent(ScrollRectComponent.transform);
            rectTransformTemp.localScale = Vector3.one;
            // With a width of 200, a margin of 10 and a side margin of 25, containers are placed
            // at x = 25, 235, 445 and so on.
            widthSpan.x = ((rectTransformTemp.rect.width + marginBetweenElements) * i) + marginLeftAndRight;
            rectTransformTemp.anchoredPosition3D = widthSpan;
            equipmentContainerScripts[i] = EquipmentContainers[i].GetComponent<EquipmentContainer>();
            EquipmentContainers[i].SetActive(false);
        }
        // The width is taken from the last container created; every container comes from the same
        // prefab.
        rectTransformWidth = rectTransformTemp.rect.width;
        // After the loop i equals the pool size, so the initial content fits one more element than
        // the pool holds.
        SetScrollRectComponentsHorizontalSliderSize(i + 1);
    }

    private void SetScrollRectComponentsHorizontalSliderSize(int elements)
    {
        // For example, a width of 200 with 3 elements gives (210 * 3) + 50 = 680.
        scrollRectComponentsSize = ((rectTransformWidth + marginBetweenElements) * elements) + (2 * marginLeftAndRight);
        ScrollRectComponent.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, scrollRectComponentsSize);
    }

    /// <summary>
    /// Getters
    /// </summary>
    public GameObject GetContainerObject(int index)
    {
        return EquipmentContainers[index];
    }

    public EquipmentContainer GetContainerScript(int index)
    {
        return equipmentContainerScripts[index];
    }
    
    public bool GetPopUpActive()
    {
        return  MyChild.activeSelf;
    }
}
