/*
 * Drives the item store screen. FirstUpdateElements builds one holder per inventory item under
 * ItemsDrag, each holding the item's model, and it must run before any info or purchase call,
 * since those index the collected holders. Selecting an item fills the info panel from
 * InventoryController and saved data, shows only that item's model and records its index. The
 * purchase handlers fill a confirmation panel for the recorded item and currency. A flag and the
 * activePanel/nextPanel pair let a coroutine swap the info and confirmation panels by draining one
 * mask's fill and filling the other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace DraveZo
{
public class MenuStoreItems : MonoBehaviour
{
	private List<GameObject> ItemModels = new List<GameObject>();
	[SerializeField] private GameObject MyChild = null;
	[SerializeField] private GameObject ButtonsCurrency = null;
	[SerializeField] private GameObject ButtonEquip = null;
	[SerializeField] private GameObject ButtonNormalCurrency = null;
	[SerializeField] private GameObject ButtonPremiumCurrency = null;
	[SerializeField] private GameObject ButtonAds = null;
	[SerializeField] private GameObject TextOverweighted = null;
	[SerializeField] private GameObject ItemsDrag = null;
	[SerializeField] private GameObject ModelItems = null;
	[SerializeField] private GameObject ScrollRectItemsParent = null;
	[SerializeField] private GameObject InfoItems = null;
	[SerializeField] private Text itemName = null;
	[SerializeField] private Text description = null;
	[SerializeField] private Text stats = null;
	[SerializeField] private Text equipLimt = null;
	[SerializeField] private Text normalPrice = null;
	[SerializeField] private Text premiumPrice = null;
	[SerializeField] private Text quantityOnInventory = null;
	[SerializeField] private MenuAdjustScroll menuAdjustScrollItem = null;
	[SerializeField] private MenuRotateObj menuRotateItems = null;
	[SerializeField] private RectTransform itemSelectedBorderRT = null;
	[SerializeField] private Camera cameraItems = null;
	[SerializeField] private Image infoPanelMask = null;
	[SerializeField] private Image confirmationPanelMask = null;
	[SerializeField] private Image confirmationButtonIcon = null;
	[SerializeField] private Button confirmationButton = null;
	[SerializeField] private Text confirmationProductName = null;
	[SerializeField] private Text confirmationTitle = null;
	[SerializeField] private Text confirmationButtonText = null;

	private const float panelMaskFillSpeed = 0.075f;
	/// <summary>
	/// Panel whose mask SwitchPanelAnimation drains; nextPanel is the one it then shows and fills.
	/// Callers set both before starting the coroutine.
	/// </summary>
	private Image activePanel = null;
	private Image nextPanel = null;

	/// <summary>
	/// True while the confirmation panel is shown or being shown; it keeps a second switch
	/// animation in the same direction from starting.
	/// </summary>
	private bool confirmationPanelActive = false;

	private const string enterLine = "\n";
	private const string nameItem = "Item (";

	/// <summary>
	/// Item index recorded by SetMenuInfoItem; PurchaseProcedure reads it to name and price the
	/// item on the confirmation panel.
	/// </summary>
	private int _productIndexTemp = 0;
	private int currentBalanceAmount = 0;

	private RectTransform[] tempObjs;



	private void Awake()
	{

	}



	/// <summary>
	/// Sets up the screen once: the camera and holders are created before the scroll width is set.
	/// The info panel starts visible and the confirmation panel starts hidden.
	/// </summary>
	public void FirstUpdateElements()
	{
		MyChild.SetActive(true);

		SetCameraItems();
		Populate();

		menuAdjustScrollItem.SetScrollWidth();

		nextPanel = confirmationPanelMask;
		activePanel = infoPanelMask;
		activePanel.gameObject.SetActive(true);
		nextPanel.gameObject.SetActive(false);
	}



	private void Populate()
	{
		GameObject newObj;
		RectTransform rt;
		Vector2 pivot = new Vector2(0.5f, 0.5f);

		for(var i = 0; i < InventoryController.instance.itemsCount; i++)
		{
			// Each holder stretches over ItemsDrag (anchors 0 to 1, zero size delta) and gets the
			// item's model as a child when one is set. A holder with no model stays empty, so
			// every item index still gets a holder.
			newObj = new GameObject(nameItem + i.ToString() + ")", typeof(RectTransform));
			rt = newObj.GetComponent<RectTransform>();

			rt.SetParent(ItemsDrag.transform);

			rt.pivot = pivot;
			rt.anchorMin = Vector2.zero;
			rt.anchorMax = Vector2.one;
			rt.localPosition = Vector3.zero;
			rt.anchoredPosition3D = Vector3.zero;
			rt.sizeDelta = Vector3.zero;
			rt.localScale = Vector3.one;

			if(InventoryController.instance.items[i].model != null)
				Instantiate(InventoryController.instance.items[i].model, newObj.GetComponent<RectTransform>());
		}

		// Inactive objects are included. Entry 0 is ItemsDrag's own RectTransform, which is why
		// the copy starts at 1.
		tempObjs = ItemsDrag.GetComponentsInChildren<RectTransform>(true);
		for(int i = 1; i < tempObjs.Length; i++)
		{
			ItemModels.Add(tempObjs[i].gameObject);
		}
	}



	private void SetCameraItems()
	{
		// Narrower screens get a wider view. An aspect of 1.33 (4:3) falls between the limits and
		// gives 38, while 1.78 (16:9) is above 1.5 and gives 35.
		if(cameraItems.aspect < 1.2F)
			cameraItems.fieldOfView = 45F;
		else if(cameraItems.aspect > 1.5F)
			cameraItems.fieldOfView = 35F;
		else
			cameraItems.fieldOfView = 38F;
	}




	public void SetModelItemsActive(bool newState)
	{
		ModelItems.SetActive(newState);
	}




	public void OpenItemStore()
	{
		OpenItemStore(0);
	}

	/// <summary>
	/// OpenStoreProcedure first hides the scroll, the info panel and all models. This method then
	/// shows the scroll and info again and lets the scroll pick the item at newWeaponIndex.
	/// </summary>
	public void OpenItemStore(int newWeaponIndex)
	{
		OpenStoreProcedure();

		ScrollRectItemsParent.SetActive(true);
		InfoItems.SetActive(true);

		menuAdjustScrollItem.ActionItem(newWeaponIndex);
	}



	private void OpenStoreProcedure()
	{
		MyChild.SetActive(true);

		// Enable Button Back
		MasterController.instance.MenuButtonBack.SetOtherScreenOn();

		// SetUI
		SetButtonBuyWithAds(false);
		InfoItems.SetActive(false);
		ScrollRectItemsParent.SetActive(false);
		TurnOffModels();
	}



	public void SetButtonBuyWithAds(bool newState)
	{
		ButtonAds.SetActive(newState);
	}

	public void SetButtonBuyWithNormalCurrency(bool newState)
	{
		ButtonNormalCurrency.gameObject.SetActive(newState);
	}

	public void SetButtonBuyWithPremiumCurrency(bool newState)
	{
		ButtonPremiumCurrency.gameObject.SetActive(newState);
	}



	private void TurnOffModels()
	{
		for(int i = 0; i < ItemModels.Count; i++)
			ItemModels[i].SetActive(false);
	}



	public void CloseStore()
	{
		MyChild.SetActive(false);
	}



	public int GetItemIndexSorted(int elementIndex)
	{
		return menuAdjustScrollItem.GetIndexElementsSorted(elementIndex);
	}



	public void SetMenuAdjustScrollItemReposition(float newPositionX, int newStoreIndex)
	{
		menuAdjustScrollItem.UpdateIndex(newStoreIndex);
		menuAdjustScrollItem.RepositionScroll(newPositionX);
	}



	/// <summary>
	/// Must follow FirstUpdateElements, since it indexes ItemModels by itemIndex. The saved data is
	/// read at the same index for the inventory quantity.
	/// </summary>
	public void SetMenuInfoItem(int itemIndex)
	{
		// Save Index Item
		_productIndexTemp = itemIndex;

		ItemsProperties item = InventoryController.instance.items[itemIndex];

		TextController.instance.WriteText(this.itemName, item.name);
		// The n0 format drops decimals and adds group separators, so 12500 shows as 12,500 under a
		// culture that uses commas.
		TextController.instance.WriteText(normalPrice, item.priceNormal.ToString("n0"));
		TextController.instance.WriteText(premiumPrice, item.pricePremium.ToString("n0"));

		description.text = InventoryController.instance.items[itemIndex].description;
		// Stats

		stats.text = string.Empty;

		// Stats are rebuilt from empty, with one translated line per effect the item has. Effects
		// that are false or not positive add nothing, so an item with none of them leaves the text
		// empty.
		if(item.recoverAllLives)
			stats.text += TextController.instance.TranslateAndChangeCase("messageItem0") + enterLine;

		if(item.recoverLives > 0)
			stats.text += string.Format(TextController.instance.TranslateAndChangeCase("messageItem1"), item.recoverLives) + enterLine;

		if(item.extraLives > 0)
			stats.text += string.Format(TextController.instance.TranslateAndChangeCase("messageItem2"), item.extraLives) + enterLine;


		if(item.shieldQuantity > 0)
			stats.text += string.Format(TextController.instance.TranslateAndChangeCase("messageItem3"), item.shieldQuantity) + enterLine;

		if(item.reloadImmediateQuantity > 0)
			stats.text += string.Format(TextController.instance.TranslateAndChangeCase("messageItem4"), item.reloadImmediateQuantity) + enterLine;

		if(item.extraAmmoPercentage > 0)
			stats.text += string.Format(TextController.instance.TranslateAndChangeCase("messageItem5"), item.extraAmmoPercentage) + enterLine;


		if(item.multiplierXP > 0.0F)
			stats.text += string.Format(TextController.instance.TranslateAndChangeCase("messageItem6"), item.multiplierXP) + enterLine;

		if(item.multiplierCash > 0.0F)
			stats.text += string.Format(TextController.instance.TranslateAndChangeCase("messageItem7"), item.multiplierCash) + enterLine;

		// Equip Limit
		equipLimt.text = (InventoryController.instance.items[itemIndex].uniqueInBackpack) ? ("EQUIP LIMIT 1") : ("NO EQUIP LIMIT");

		// Quantity On Inventory
		quantityOnInventory.text = "ON INVENTORY: " + SavedDataController.instance.saveDataOnJson.items[itemIndex].quantity.ToString();

		// Turn Off Models
		for(int i = 0; i < ItemModels.Count; i++)
			ItemModels[i].SetActive(false);

		// Active Item
		ItemModels[itemIndex].SetActive(true);

		menuRotateItems.ResetRotation();

		// Show Info Panel
		ShowInfoPanel();
	}

	/// <summary>
	/// Reparents the selection border to the chosen slot and stretches it over the slot with zero
	/// size delta, so it covers the slot's rectangle.
	/// </summary>
	public void SetItemSelectedBorder(RectTransform newRT)
	{
		itemSelectedBorderRT.SetParent(newRT);
		itemSelectedBorderRT.pivot = new Vector2(0.5f, 0.5f);
		itemSelectedBorderRT.anchoredPosition3D = Vector3.zero;
		itemSelectedBorderRT.anchorMin = Vector2.zero;
		itemSelectedBorderRT.anchorMax = Vector2.one;
		itemSelectedBorderRT.localScale = Vector3.one;
		itemSelectedBorderRT.sizeDelta = Vector2.zero;

		itemSelectedBorderRT.gameObject.SetActive(true);
	}



	/// <summary>
	/// The currency is handed to StoreController before the confirmation panel is built, so it is
	/// already set when ButtonBuy asks MenuGameController to buy.
	/// </summary>
	public void PurchaseNormal()
	{
		StoreController.instance.SetCurrencyType(StoreController.CurrencyType.Normal);
		PurchaseProcedure(StoreController.CurrencyType.Normal);
	}

	public void PurchasePremium()
	{
		StoreController.instance.SetCurrencyType(StoreController.CurrencyType.Premium);
		PurchaseProcedure(StoreController.CurrencyType.Premium);
	}



	private void PurchaseProcedure(StoreController.CurrencyType newCurrencyType)
	{
		// Set Confirmation Panel
		TextController.instance.WriteText(confirmationTitle, "ITEM PURCHASE");
		confirmationProductName.text = InventoryController.instance.items[_productIndexTemp].name;

		int balanceCurrencyAmount = 0;
		int priceCurrencyAmount = 0;

		// Normal currency uses the first icon in the currencies database and premium uses the
		// second, each paired with the matching balance and price.
		switch(newCurrencyType)
		{
			case StoreController.CurrencyType.Normal:
				// Get Balance
				balanceCurrencyAmount = InventoryController.instance.GetNormalCurrencyAmount();

				// Get Price
				priceCurrencyAmount = InventoryController.instance.items[_productIndexTemp].priceNormal;

				// Set Image
				confirmationButtonIcon.sprite = InventoryController.instance.CurrenciesDatabase.currencies[0].icon;

				break;

			case StoreController.CurrencyType.Premium:
				// Get Balance
				balanceCurrencyAmount = InventoryController.instance.GetPremiumCurrencyAmount();

				// Get Price
				priceCurrencyAmount = InventoryController.instance.items[_productIndexTemp].pricePremium;

				// Set Image
				confirmationButtonIcon.sprite = InventoryController.instance.CurrenciesDatabase.currencies[1].icon;

				break;
		}

		// Check Currency
		if(balanceCurrencyAmount < priceCurrencyAmount)
		{
			confirmationButton.interactable = false;
			TextController.instance.TranslateAndWriteText(confirmationButtonText, "titleNotEnoughMoney", TextController.ChangeCase.Upper);
		}
		else
		{
			confirmationButton.interactable = true;
			confirmationButtonText.text = TextController.instance.TranslateAndChangeCase("titleSpend", TextController.ChangeCase.Upper) + " " + priceCurrencyAmount.ToString();
		}

		// Change Type of Masks
		activePanel = infoPanelMask;
		nextPanel = confirmationPanelMask;

		// When the confirmation panel is already up, only its texts and button change and the
		// animation is not restarted.
		if(confirmationPanelActive) return;
		else														
		  confirmationPanelActive = true;

		StartCoroutine(SwitchPanelAnimation());
	}



	/// <summary>
	/// Buying returns to the info panel afterwards. ShowInfoPanel does nothing if the confirmation
	/// panel was not shown.
	/// </summary>
	public void ButtonBuy()
	{
		// Buy Product
		MasterController.instance.MenuGameController.BuyProduct();
		SoundController.instance.PlayMenuButton();

		ShowInfoPanel();
	}

	public void ButtonCancelBuying()
	{
		ShowInfoPanel();
		SoundController.instance.PlayMenuButton();
	}



	private void ShowInfoPanel()
	{
		// Runs only when the confirmation panel is up. It swaps the panel roles so the coroutine
		// drains the confirmation mask and fills the info mask.
		if(!confirmationPanelActive) return;
																else
											confirmationPanelActive = false;

		nextPanel = infoPanelMask;
		activePanel = confirmationPanelMask;

		activePanel.gameObject.SetActive(true);
		nextPanel.gameObject.SetActive(false);

		StartCoroutine(SwitchPanelAnimation());
	}



	/// <summary>
	/// Each frame lowers the active mask's fill by 0.075, so a full mask takes 14 frames to empty
	/// (13 steps reach 0.025, and the fill cannot go below 0). After one extra frame the panels
	/// swap visibility, and the next mask rises by the same step until it is full.
	/// </summary>
	private IEnumerator SwitchPanelAnimation()
	{
		while(activePanel.fillAmount > 0.0F)
		{
			activePanel.fillAmount -= panelMaskFillSpeed;
			yield return null;
		}

		yield return null;
		activePanel.gameObject.SetActive(false);
		nextPanel.gameObject.SetActive(true);

		while(nextPanel.fillAmount < 1.0F)
		{
			nextPanel.fillAmount += panelMaskFillSpeed;
			yield return null;
		}
	}

	public void SetMenuRotateWeaponsActive(bool newState)
	{
		menuRotateItems.SetBoxColliderActive(newState);
	}
}
}
