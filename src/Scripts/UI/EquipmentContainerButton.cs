using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The button of an equipment container of the equipment pop up (old Menu scene):
/// equips the weapon or the item of its container, or opens the store when it isn't bought.
/// </summary>
public class EquipmentContainerButton : MonoBehaviour
{
    private bool equippableInUse;

    //The button of the container this component belongs to
    private Button button;

    private EquipmentContainer equipmentContainerFather;

    private void Awake()
    {
        button = GetComponentInParent<Button>();

        if (button != null)
        {
            button.onClick.AddListener(Action);
        }
    }

    public void SetEquipmentContainerFather(EquipmentContainer newEquipmentContainer)
    {
        equipmentContainerFather = newEquipmentContainer;
    }

    public void SetEquippableInUse(bool newState)
    {
        equippableInUse = newState;
    }

    public void Action()
    {
        if (equipmentContainerFather == null)
        {
            return;
        }

        SoundController.instance.PlayMenuButton();

        switch (equipmentContainerFather.GetEquipmentType())
        {
            case MenuUIController.EquipmentType.MainWeapon:
            case MenuUIController.EquipmentType.SpecialWeapon:
                WeaponAction();
                break;
            case MenuUIController.EquipmentType.Equippable:
                EquippableAction();
                break;
        }
    }

    private void WeaponAction()
    {
        int weaponIndex = equipmentContainerFather.GetGunsControllerInventoryIndex();

        //The first special weapon container leaves the slot empty
        if (equipmentContainerFather.GetEquipmentType() == MenuUIController.EquipmentType.SpecialWeapon && weaponIndex == 0)
        {
            PlayerPrefsEncrypted.SetInt("PLR_specialWeaponIndex", 0);
            PlayerPrefsEncrypted.SetInt("PLR_startWithSpecialWeapon", 0);
            CloseEquipmentPopUp();
            return;
        }

        if (equippableInUse)
        {
            CloseEquipmentPopUp();
            return;
        }

        if (InventoryController.instance.GetWeaponBought(weaponIndex))
        {
            //Checks the weight and equips it
            MasterController.instance.MenuUIController.UpdateWeaponActive(weaponIndex);
            CloseEquipmentPopUp();
        }
        else
        {
            CloseEquipmentPopUp();
            MasterController.instance.MenuUIController.TabWeaponAction(equipmentContainerFather.GetSortedIndex());
        }
    }

    private void EquippableAction()
    {
        int itemIndex = equipmentContainerFather.GetEquippableItemIndex();

        if (equippableInUse)
        {
            CloseEquipmentPopUp();
            return;
        }

        if (InventoryController.instance.GetEquippableItemQuantity(itemIndex) > 0)
        {
            InventoryController.instance.EquipItemOnSlot(InventoryController.instance.GetItem(itemIndex), equipmentContainerFather.GetSlotIndex());
            MasterController.instance.MenuUIController.SelectEquippableOnPopUp(itemIndex);
            CloseEquipmentPopUp();
        }
        else
        {
            CloseEquipmentPopUp();
            MasterController.instance.MenuUIController.TabItemsAction(InventoryController.instance.GetItemSortedFromIndex(itemIndex));
        }
    }

    private void CloseEquipmentPopUp()
    {
        MasterController.instance.MenuUIController.HideEquipmentPopUp();
        MasterController.instance.MenuUIController.SetModelCharActive(true);
    }
}
