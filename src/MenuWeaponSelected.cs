/*
 * Drives one entry in the store's scrolling list, standing for either a weapon or an item by
 * index. SetButton stores the index and type and fills the label and icon, while SetIndexSorted
 * records the entry's place in the sorted list. On press, ActionButton routes to the weapon or
 * item path; each marks the product active in the game controller, sets which buy buttons are
 * visible, fills the info panel, scrolls the list using this entry's local x and sorted index, and
 * moves the selection border onto it. An EmptyButton does nothing when pressed.
 */
using DraveZo;
using UnityEngine;
using UnityEngine.UI;

public class MenuWeaponSelected : MonoBehaviour {

  #region VARIABLES

  #region INT

  /// <summary>
  /// Index into the weapon inventory or the item list, depending on buttonType.
  /// </summary>
  private int _index;

  /// <summary>
  /// Holds the last price computed; for an EmptyButton the method returns this stored value, 0
  /// until a weapon or item price has been read.
  /// </summary>
  private int myPremiumPrice;

  /// <summary>
  /// Position in the sorted list, passed to the scroll repositioning calls so the list can centre
  /// on this entry.
  /// </summary>
  private int myIndexSorted;

  #endregion INT

  #region FLOAT

  private float buttonParentPosx;

  #endregion FLOAT

  #region UNITY

  [SerializeField]
  private Text myText;

  [SerializeField]
  private Image myIcon;

  public GameObject MyTarget;

  #endregion

  #region ENUM

  public enum ButtonType { WeaponButton, ItemButton, EmptyButton };

  [SerializeField]
  private ButtonType buttonType;

  /// <summary>
  /// Fetched in Awake; used only by the item path to give this button UI selection focus.
  /// </summary>
  private Button myButton;

  #endregion ENUM

  #endregion VARIABLES

  #region UNITY_METHODS

  private void Awake() {
    myButton = GetComponent<Button>();
  }

  #endregion

  #region METHODS

  /// <summary> Switch the type of the list. </summary>
  public void ActionButton() {

    switch (buttonType) {
      case ButtonType.WeaponButton:
        ActionWeapon();
        break;
      case ButtonType.ItemButton:
        ActionItem();
        break;
    }
  }

  /// <summary> Shows the information about the selected weapon. </summary>
  public void ActionWeapon() {

		MasterController.instance.MenuUIController.SetButtonBuyWithAds (false);
		MasterController.instance.MenuGameController.WeaponStoreActiveProduct (_index, MenuGameController.ProductType.WeaponType);

		// A weapon already owned shows the bought state and skips buy-button setup; an unowned one
		// gets the currency buttons from its prices.
		if (InventoryController.instance.GetWeaponBought (_index)) {
			MasterController.instance.MenuUIController.ProductHasBeenBought (true);
		} else {
			MasterController.instance.MenuUIController.ProductHasBeenBought (false);
			ButtonsBuyWeapon ();
		}

		MasterController.instance.MenuUIController.SetMenuInfoWeapon(_index);

		MasterController.instance.MenuUIController.SetMenuAdjustScrollWeaponReposition(
			GetComponent<RectTransform>().localPosition.x,
			myIndexSorted
		);

    MasterController.instance.MenuUIController.SetWeaponSelectedBorder(GetComponent<RectTransform>());
  }

	/// <summary> Change the state of the buttons. </summary>
	private void ButtonsBuyWeapon () {

		MasterController.instance.MenuUIController.SetButtonBuyWithAds (false);

		// Each currency button appears only when the weapon has a positive price in that currency,
		// so a weapon priced 0 in both shows neither button.
		if(StoreController.instance.GetWeaponPriceInNormalCurrency (_index) > 0){
			MasterController.instance.MenuUIController.SetButtonBuyWithNormalCurrency (true);
		}else{
			MasterController.instance.MenuUIController.SetButtonBuyWithNormalCurrency (false);
		}

		if(StoreController.instance.GetWeaponPriceInPremiumCurrency(_index) > 0){
			MasterController.instance.MenuUIController.SetButtonBuyWithPremiumCurrency (true);
		}else{
			MasterController.instance.MenuUIController.SetButtonBuyWithPremiumCurrency (false);
		}
	}

  /// <summary> Get the item/weapon price. </summary>
  public int GetPriceInPremiumCurrency() {
    switch (buttonType) {
      case ButtonType.WeaponButton:
        myPremiumPrice = GunsController.instance.GetWeapon(_index).weaponPricePremium;
        break;
      case ButtonType.ItemButton:
        myPremiumPrice = InventoryController.instance.items[_index].pricePremium;
        break;
    }

    return myPremiumPrice;
  }

  /// <summary> Show the information about the selected item. </summary>
  public void ActionItem() {

		// Only the item path selects the button; the weapon path leaves focus where it was.
		myButton.Select();

		MasterController.instance.MenuGameController.WeaponStoreActiveProduct (_index, MenuGameController.ProductType.ItemType);

		ButtonsBuyItem ();

		// Items are always shown as not bought, unlike weapons, whose ownership is checked first.
		MasterController.instance.MenuUIController.ProductHasBeenBought (false);

    MasterController.instance.MenuUIController.SetMenuInfoItem(_index);

		MasterController.instance.MenuUIController.SetMenuAdjustScrollItemReposition(
			GetComponent<RectTransform>().localPosition.x,
			myIndexSorted
		);

		MasterController.instance.MenuUIController.SetWeaponSelectedBorder(GetComponent<RectTransform>());
  }

	/// <summary> Change the state of the buttons. </summary>
	private void ButtonsBuyItem () {

		// An item sold for watching ads shows only the ad button and its currency prices are
		// ignored; otherwise each currency button follows its price being above 0.
		if (InventoryController.instance.items [_index].buyWatchingAds) {
			MasterController.instance.MenuUIController.SetButtonBuyItemWithAds (true);
			MasterController.instance.MenuUIController.SetButtonBuyItemWithNormalCurrency (false);
			MasterController.instance.MenuUIController.SetButtonBuyItemWithPremiumCurrency (false);
		} else {
			MasterController.instance.MenuUIController.SetButtonBuyItemWithAds (false);

			if(InventoryController.instance.items [_index].priceNormal > 0){
				MasterController.instance.MenuUIController.SetButtonBuyItemWithNormalCurrency (true);
			}else{
				MasterController.instance.MenuUIController.SetButtonBuyItemWithNormalCurrency (false);
			}

			if(InventoryController.instance.items [_index].pricePremium > 0){
				MasterController.instance.MenuUIController.SetButtonBuyItemWithPremiumCurrency (true);
			}else{
				MasterController.instance.MenuUIController.SetButtonBuyItemWithPremiumCurrency (false);
			}
		}
	}

	/// <summary> Set the item/weapon sorted index </summary>
	public void SetIndexSorted(int newIndex){
		myIndexSorted = newIndex;
	}

	/// <summary> Get the item/weapon sorted index </summary>
	public int GetIndexSorted(){
		return myIndexSorted;
	}

  /// <summary> Set the button type. </summary>
  public void SetButtonType(ButtonType newButtonType) {
    buttonType = newButtonType;
  }

  /// <summary> Set the button index, type and icon. </summary>
  /// <param name="newIndex"> The index. </param>
  /// <param name="newButtonType"> The type. </param>
  public void SetButton(int newIndex, ButtonType newButtonType) {

    _index = newIndex;
    buttonType = newButtonType;

    // An EmptyButton leaves text and icon as they were, and a missing text or icon reference is
    // simply skipped.
    switch (buttonType) {
      case ButtonType.WeaponButton:
        if (myText != null)
          myText.text = GunsController.instance.GetWeapon(_index).Name;

        if (myIcon != null) {
          myIcon.sprite = GunsController.instance.GetWeapon(_index).weaponIcon;
        }
        break;
      case ButtonType.ItemButton:
        if (myText != null)
          myText.text = InventoryController.instance.items[_index].name;

        if (myIcon != null) {
          myIcon.sprite = InventoryController.instance.items[_index].icon;
        }
        break;
    }
  }
  #endregion METHODS
}
