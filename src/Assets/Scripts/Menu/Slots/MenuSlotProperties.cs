/*
 * A menu slot for one item key: when enabled it shows its icon sprite and refreshes its controls
 * from the inventory. The add and remove handlers change the equipped count through
 * InventoryController, then refresh this slot and the menu's inventory icons and ammo info.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DraveZo
{
public class MenuSlotProperties : MonoBehaviour
{
	[SerializeField] private Image icon = null;
	[SerializeField] private Image addIcon = null;
	[SerializeField] private Image removeIcon = null;
	[SerializeField] private Text quantityText = null;
	[SerializeField] private Text damagedText = null;
	[SerializeField] private Button addButton = null;
	[SerializeField] private Button removeButton = null;

	public string itemKey = null;
	public Sprite iconSprite = null;



	private void Awake()
	{

	}



	private void OnEnable()
	{
		icon.sprite = iconSprite;

		CheckAvailability();
	}



	public void AddItem()
	{
		InventoryController.instance.AddEquippedItem(itemKey);
		CheckAvailability();

		MasterController.instance.MenuUIController.UpdateInventoryIcons();
		MasterController.instance.MenuUIController.UpdateAmmoInfo();
	}



	public void RemoveItem()
	{
		InventoryController.instance.RemoveEquippedItem(itemKey);
		CheckAvailability();

		MasterController.instance.MenuUIController.UpdateInventoryIcons();
		MasterController.instance.MenuUIController.UpdateAmmoInfo();
	}



	/// <summary>
	/// The add control is enabled when the inventory reports the item available. The remove control
	/// is enabled only when at least one is equipped, so a count of zero disables both its icon and
	/// its button.
	/// </summary>
	private void CheckAvailability()
	{
		bool availableItem = InventoryController.instance.CheckAvailabilityEquippedItem(itemKey);
		addIcon.enabled = availableItem;
		addButton.interactable = availableItem;


		int quantity = InventoryController.instance.CountEquippedItems(itemKey);
		quantityText.text = quantity.ToString();


		bool damaged = InventoryController.instance.GetItem(itemKey).damagedItem;
		damagedText.enabled = damaged;


		removeIcon.enabled = (quantity == 0) ? false : true;
		removeButton.interactable = (quantity == 0) ? false : true;
	}

}
}
