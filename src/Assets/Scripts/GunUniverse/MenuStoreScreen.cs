using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuStoreScreen : MonoBehaviour {
	#region Variables
	#region Editor
	//VIEW
	[SerializeField] GameObject MyChild;

	//REFERENCES
	[SerializeField] GameObject ModelWeapons;
	[SerializeField] GameObject ButtonsBuy;
	[SerializeField] GameObject ButtonsBuySkin;
	[SerializeField] GameObject ScrollRectWeaponsParent;
	[SerializeField] GameObject ScrollRectWeapons;
	[SerializeField] GameObject InfoWeapons;
	[SerializeField] GameObject ButtonBuyWithAds;
	[SerializeField] GameObject RequiresWeaponNormal;
	[SerializeField] GameObject WeaponsDrag;
	[SerializeField] GameObject ButtonEquip;
	[SerializeField] GameObject ButtonRequiresWeapon;
	[SerializeField] GameObject OverweightedText;
	[SerializeField] GameObject EquippedText;
	[SerializeField] GameObject ButtonUpgrade;
	[SerializeField] GameObject ButtonsBuyUpgrade;

	[SerializeField] MenuWeaponInfoBar menuInfoArsenal;

	//WEAPONS
	[SerializeField] Text normalPriceText;
	[SerializeField] Text premiumPriceText;
	[SerializeField] Text requiresLevelNormalText;
	[SerializeField] Text weaponName;
	[SerializeField] Text weaponSkinName;
	[SerializeField] Text weaponCurrentLevel;
	[SerializeField] Text weaponMaxLevel;
	[SerializeField] Text normalPriceSkinText;
	[SerializeField] Text premiumPriceSkinText;

	//BUTTONS
	[SerializeField] Button buttonBuyWithNormalCurrency;
	[SerializeField] Button buttonBuyWithPremiumCurrency;

	//CAMERAS
	[SerializeField] Camera cameraWeapons;
	[SerializeField] Camera cameraWeaponsBought;

	//POSITION ADJUST
	[SerializeField] MenuAdjustScroll menuAdjustScrollWeapon;
	[SerializeField] MenuRotateObj menuRotateWeapons;

	//INFORMATION TEXTS
	[SerializeField] Text weaponDescriptions;
	[SerializeField] Text weaponDescriptionsValues;
	[SerializeField] Image weaponLevelFill;

	//SELECTED BORDER
	[SerializeField] RectTransform WeaponSelectedBorderRT;

	//PREVIEW MODELS
	[SerializeField] List<GameObject> WeaponModels;

	//CONFIRMATION PANEL
	[SerializeField] Image infoPanelMask;
	[SerializeField] Image confirmationPanelMask;
	[SerializeField] Image confirmationButtonIcon;
	[SerializeField] Button confirmationButton;
	[SerializeField] Text confirmationProductName;
	[SerializeField] Text confirmationTitle;
	[SerializeField] Text confirmationButtonText;
	#endregion

	#region Hidden
	//MASK FILL SPEEDS
	float panelMaskFillSpeed;
	const float panelSkinMaskFillSpeed = 0.075f;
	const float panelStatsMaskFillSpeed = 0.1f;
	//ACTIVE AND NEXT PANELS
	Image activePanel;
	Image nextPanel;
	//CONFIRMATION ACTIVE
	bool confirmationPanelActive = false;
	//UPGRADE PANEL
	[SerializeField] Image buttonsActionPanelMask;
	[SerializeField] Image upgradePanelMask;
	[SerializeField] Text weaponDescriptionsValuesUpgrade;
	[SerializeField] Text upgradeNormalPriceText;
	[SerializeField] Text upgradePremiumPriceText;
	bool upgradePanelActive = false;
	//UPDATE EQUIP
	int _currentSkinIndex = 0;
	public int currentSkinIndex
		{ get => _currentSkinIndex; }

	int i = 0;
	int temp = 0;
	int _productIndexTemp = 0;
	const string nameWeapon = "Weapon (";
	Vector3 positionTemp;
	WeaponInventory weaponInventory;
	UnityEngine.UI.Button buttonUpgradeComponent;
	#endregion
	#endregion

	#region Arsenal
	#region Initial Setup
	/// <summary>
	/// Must run before SetMenuInfoWeapon, which reads buttonUpgradeComponent cached here.
	/// activePanel and nextPanel are used first for the info/confirmation pair and then reused for
	/// the buttons/upgrade pair, so the step order only decides which panels start visible.
	/// </summary>
	public void FirstUpdateElements()
		{
		//TURN ON THE PAGE AND CALL OUT FUNCTIONS TO ARRANGE STUFF IN CORRECT SIZE AND POSITION

		//TURN ON PAGE
		MyChild.SetActive(true);

		//ADJUST CAMERA
		SetCameraWeapons();

		//POPULATE
		Populate();

		//ADJUST AND START Build WEAPONS FOR THE WEAPON SCROLL
		menuAdjustScrollWeapon.SetScrollWidth();

		buttonUpgradeComponent = ButtonUpgrade.GetComponent<Button>();

		//ADJUST VARIABLES FOR CONFIRMATION PANEL
		nextPanel = confirmationPanelMask;
		activePanel = infoPanelMask;
		activePanel.gameObject.SetActive(true);
		nextPanel.gameObject.SetActive(false);

		//ADJUST VARIABLES FOR UPGRADE PANEL
		nextPanel = upgradePanelMask;
		activePanel = buttonsActionPanelMask;
		activePanel.gameObject.SetActive(true);
		nextPanel.gameObject.SetActive(false);
		}

	/// <summary>
	/// Collects every child whose name contains nameWeapon, including inactive ones, in hierarchy
	/// order. That order becomes the weapon index used by SetMenuInfoWeapon, so the scroll children
	/// must be laid out in the same order as the GunsController inventory and the saved guns list.
	/// Each call appends to WeaponModels.
	/// </summary>
	void Populate()
		{
		//ADD TO THE LIST THE MODELS IN THE SCROLL
		RectTransform[] tempObjs;
		tempObjs = WeaponsDrag.GetComponentsInChildren<RectTransform>(true);
		for (i = 0; i < tempObjs.Length; i++)
			{
			if (tempObjs[i].name.Contains(nameWeapon))
				WeaponModels.Add(tempObjs[i].gameObject);
			}

		//INSTANTIATE MODELS
		GunsController.instance.InstantiateWeapons(WeaponModels, "MenuWeapons");
		}

	/// <summary>
	/// fieldOfView is the vertical angle, so narrower screens get a larger value to keep the models
	/// in frame. For example, portrait 9:16 (0.56) gets 45/54, 4:3 (1.33) gets 38/48, and 16:9
	/// (1.78) gets 35/40.
	/// </summary>
	void SetCameraWeapons()
		{
		if (cameraWeapons.aspect < 1.2f)
			{
			cameraWeapons.fieldOfView = 45f;
			cameraWeaponsBought.fieldOfView = 54f;
			}
		else if (cameraWeapons.aspect > 1.5f)
			{
			cameraWeapons.fieldOfView = 35f;
			cameraWeaponsBought.fieldOfView = 40f;
			}
		else
			{
			cameraWeapons.fieldOfView = 38f;
			cameraWeaponsBought.fieldOfView = 48f;
			}
		}
	#endregion

	#region Management:
	public void SetModelWeaponsActive(bool newState)
		{
		ModelWeapons.SetActive(newState);
		}
	#endregion
	#endregion

	#region Store
	public void OpenWeaponStore()
		{
		//SELECT FIRST WEAPON
		OpenWeaponStore(0);
		}

	public void OpenWeaponStore(int newWeaponIndex)
		{
		//OPEN ARSENLE WITH WEAPON AND INFO
		OpenStoreProcedure();
		ScrollRectWeaponsParent.SetActive(true);
		InfoWeapons.SetActive(true);

		menuInfoArsenal.SetValues(0, GunsController.instance.GetTotalInventoryLength(), GunsController.instance.CountWeaponsBought());

		menuAdjustScrollWeapon.ActionWeapon(newWeaponIndex);
		}

	public void OpenItemsStore()
		{
		//SELECT FIRST ITEM
		OpenItemsStore(0);
		}

	public void OpenItemsStore(int newItemIndex)
		{
		}

	/// <summary>
	/// Hides every store part first, so each Open* call only has to turn on what it shows.
	/// </summary>
	void OpenStoreProcedure()
		{
		//ACTIVATE STORE PARTS
		MyChild.SetActive(true);
		MasterController.instance.MenuButtonBack.SetOtherScreenOn();

		//TURN ALL OFF INITIALLY
		SetButtonBuyWithAds(false);
		InfoWeapons.SetActive(false);
		ScrollRectWeaponsParent.SetActive(false);
		RequiresWeaponNormal.SetActive(false);

		//TURN OFF MODELS
		TurnOffModels();
		}

	void TurnOffModels()
		{
		//TURN OFF EVERY GUN MODEL
		for (i = 0; i < WeaponModels.Count; i++)
			WeaponModels[i].SetActive(false);
		}
	#endregion

	#region Management

	public void CloseStore()
		{
		MyChild.SetActive(false);
		}

	//BUYING
	public void ProductHasBeenBought(bool newState)
		{
		//ACTIVATE OR NOT PURCHASE AND EQUIP
		ButtonEquip.SetActive(newState);
		ButtonsBuy.SetActive(!newState);
		}

	//SCROLLING
	public void SetMenuAdjustScrollWeaponReposition(float newPositionX, int newStoreIndex)
		{
		menuAdjustScrollWeapon.UpdateIndex(newStoreIndex);
		menuAdjustScrollWeapon.RepositionScroll(newPositionX);
		}

	public void SetButtonBuyWithNormalCurrency(bool newState)
		{
		buttonBuyWithNormalCurrency.gameObject.SetActive(newState);
		}

	public void SetButtonBuyWithPremiumCurrency(bool newState)
		{
		buttonBuyWithPremiumCurrency.gameObject.SetActive(newState);
		}

	public void SetButtonBuyWithAds(bool newState)
		{
		ButtonBuyWithAds.SetActive(newState);
		}

	//TEXTS AND ICONS

	public void SetMenuInfoWeapon(int weaponIndex)
		{
		//ADJUST WEAPON VALUES
		_productIndexTemp = weaponIndex;
		weaponInventory = GunsController.instance.GetWeapon(weaponIndex);
		// currentUpgrade is a 0-based index into WeaponUpgrades; it is shown one higher. For
		// example, index 2 of 5 upgrades reads "3" / "5" with a fill of 0.6.
		int weaponLevel = DraveZo.SavedDataController.instance.saveDataOnJson.guns[weaponIndex].currentUpgrade;
		int skinIndex = DraveZo.SavedDataController.instance.saveDataOnJson.guns[weaponIndex].currentSkin;

		weaponCurrentLevel.text = (weaponLevel + 1).ToString();
		weaponMaxLevel.text = weaponInventory.WeaponUpgrades.Count.ToString();
		weaponLevelFill.fillAmount = (float)(weaponLevel + 1) / (float)(weaponInventory.WeaponUpgrades.Count);

		//ADJUST INITIAL DESCRIPTION AND VALUES
		weaponDescriptions.text = "Weight";
		weaponDescriptionsValues.text = weaponInventory.WeaponUpgrades[weaponLevel].weight.ToString();

		//APPEND DIFERENT VALUES WE WANT TO APPEND
		weaponDescriptions.text += "\n" + TextController.instance.TranslateAndChangeCase("titleWeaponReload");
		weaponDescriptionsValues.text += "\n" + weaponInventory.WeaponUpgrades[weaponLevel].reloadTime.ToString();

		weaponDescriptions.text += "\n" + TextController.instance.TranslateAndChangeCase("titleWeaponDamage");
		weaponDescriptionsValues.text += "\n" + weaponInventory.WeaponUpgrades[weaponLevel].normalBulletDamage.ToString();

		weaponDescriptions.text += "\n" + TextController.instance.TranslateAndChangeCase("titleWeaponClipSize");
		weaponDescriptionsValues.text += "\n" + weaponInventory.WeaponUpgrades[weaponLevel].clipSize.ToString();

		weaponDescriptions.text += "\n" + TextController.instance.TranslateAndChangeCase("messagePiercingBullets");
		weaponDescriptionsValues.text += (weaponInventory.WeaponUpgrades[weaponLevel].isPiercing) ? "\nYES" : "\nNO";

		weaponDescriptions.text += "\n" + TextController.instance.TranslateAndChangeCase("messageAutomaticWeapon");
		weaponDescriptionsValues.text += (weaponInventory.WeaponUpgrades[weaponLevel].isAutomatic) ? "\nYES" : "\nNO";

		weaponDescriptions.text += "\n" + TextController.instance.TranslateAndChangeCase("messageSpreadShot");
		weaponDescriptionsValues.text += "\n" + weaponInventory.WeaponUpgrades[weaponLevel].spreadQuantity.ToString();

		weaponDescriptions.text += "\n" + TextController.instance.TranslateAndChangeCase("messageBurstShot");
		// burstQuantity is displayed plus one, so a stored 2 shows as 3.
		weaponDescriptionsValues.text += "\n" + (weaponInventory.WeaponUpgrades[weaponLevel].burstQuantity + 1).ToString();

		//ADJUST TEXTS
		TextController.instance.WriteText(weaponName, weaponInventory.Name);
		TextController.instance.WriteText(weaponSkinName, GunsController.instance.GetWeapon(weaponInventory.weaponIndex).Skins[skinIndex].name);

		//TEXT PRICES
		TextController.instance.WriteText(normalPriceText, StoreController.instance.GetWeaponPriceInNormalCurrency(weaponIndex).ToString("n0"));
		TextController.instance.WriteText(premiumPriceText, StoreController.instance.GetWeaponPriceInPremiumCurrency(weaponIndex).ToString("n0"));

		//IF MEETS WEAPONS NOT MET, THROW MESSAGE AND TURN OFF BUTTON
		if (GunsController.instance.CountWeaponsBought() >= weaponInventory.requiredWeaponsNormalCurrency)
			{
			buttonBuyWithNormalCurrency.interactable = true;
			RequiresWeaponNormal.SetActive(false);
			}
		else
			{
			buttonBuyWithNormalCurrency.interactable = false;
			RequiresWeaponNormal.SetActive(true);

			//PRINT REQUIRED WEAPONS
			TextController.instance.WriteText(requiresLevelNormalText, GunsController.instance.GetWeapon(weaponIndex).requiredWeaponsNormalCurrency.ToString());
			}

		//TURN OFF MODELS AND ONLY TURN ON THIS ONE
		for (i = 0; i < WeaponModels.Count; i++)
			WeaponModels[i].SetActive(false);
		// weaponIndex indexes WeaponModels, the saved guns list and GunsController alike; all
		// three must have an entry for it.
		WeaponModels[weaponIndex].SetActive(true);

		//UPGRADE BUTTON ONLY AVAILABLE FOR BOUGHT WEAPONS
		buttonUpgradeComponent.interactable = DraveZo.SavedDataController.instance.saveDataOnJson.guns[weaponIndex].bought;

		//ADJUST SKIN INDEX AND CHECK IT
		_currentSkinIndex = DraveZo.SavedDataController.instance.saveDataOnJson.guns[weaponIndex].currentSkin;
		CheckSkin();

		//MAKE SURE THE INFO PANEL IS THE ONE ACTIVE (IN CASE IT WAS LEFT OPEN)
		ShowInfoPanel();

		//MAKE SURE THE STATS PANEL IS THE ONE ACTIVE (IN CASE IT WAS LEFT OPEN)
		ShowStatsPanel();
		}
	#endregion

	#region Skin Controller
	/// <summary>
	/// Clamps at the last skin instead of wrapping. A model without MenuWeaponMaterial never
	/// changes skin, but the buttons are still refreshed.
	/// </summary>
	public void NextSkin()
		{
		//INCREASE SKIN FOR THE CORRECT WEAPON MODEL
		if (WeaponModels[_productIndexTemp].GetComponentInChildren<DraveZo.MenuWeaponMaterial>() != null && GunsController.instance.GetWeapon(_productIndexTemp).Skins.Count - 1 > _currentSkinIndex)
			{
			++_currentSkinIndex;

			//VISUALIZE SKIN
			WeaponModels[_productIndexTemp].GetComponentInChildren<DraveZo.MenuWeaponMaterial>().VisualizeSkin(_currentSkinIndex);
			}

		//VERIFY WICH BUTTON WE NEED TO SET
		CheckSkin();

		//MAKE SURE THE INFO PANEL IS THE ONE ACTIVE (IN CASE IT WAS LEFT OPEN)
		ShowInfoPanel();
		}

	public void PreviousSkin()
		{
		//DECREASE SKIN FOR THE CORRECT WEAPON MODEL
		if (WeaponModels[_productIndexTemp].GetComponentInChildren<DraveZo.MenuWeaponMaterial>() != null && _currentSkinIndex > 0)
			{
			--_currentSkinIndex;

			//VISUALIZE SKIN
			WeaponModels[_productIndexTemp].GetComponentInChildren<DraveZo.MenuWeaponMaterial>().VisualizeSkin(_currentSkinIndex);
			}

		//VERIFY WICH BUTTON WE NEED TO SET
		CheckSkin();

		//MAKE SURE THE INFO PANEL IS THE ONE ACTIVE (IN CASE IT WAS LEFT OPEN)
		ShowInfoPanel();
		}

	void RefreshSkin()
		{
		//VISUALIZE SKIN ON WEAPON MODEL
		if (WeaponModels[_productIndexTemp].GetComponentInChildren<DraveZo.MenuWeaponMaterial>() != null)
			WeaponModels[_productIndexTemp].GetComponentInChildren<DraveZo.MenuWeaponMaterial>().VisualizeSkin(_currentSkinIndex);

		//VERIFY WICH BUTTON WE NEED TO SET
		CheckSkin();

		//MAKE SURE THE INFO PANEL IS THE ONE ACTIVE (IN CASE IT WAS LEFT OPEN)
		ShowInfoPanel();
		}

	/// <summary>
	/// Picks exactly one action state for the browsed weapon and skin. Unbought weapon: skin 0
	/// offers the weapon purchase, and any other skin asks for the weapon first. Bought weapon with
	/// an owned skin: shows equipped, equip, or overweight. Bought weapon with an unowned skin:
	/// shows the skin prices.
	/// </summary>
	void CheckSkin()
		{
		//FIRST VERY IF WEAPON THAT'S BEEN BROWSED IS BOUGHT
		if (!InventoryController.instance.GetWeaponBought(_productIndexTemp))
			{
			//IF NOT, CHECK IF IT'S DEFAULT SKIN AND UNLOCKED WEAPON, OTHERWISE SHOW THAT YOU NEED TO UNLOCK THE PREVIOUS WEAPON IN ORDER TO USE IT
			if (_currentSkinIndex > 0)
				{
				ButtonsBuy.SetActive(false);
				ButtonRequiresWeapon.SetActive(true);
				}
			else
				{
				ButtonsBuy.SetActive(true);
				ButtonRequiresWeapon.SetActive(false);
				}

			ButtonEquip.SetActive(false);
			OverweightedText.SetActive(false);
			ButtonsBuySkin.SetActive(false);
			}
		else if (DraveZo.SavedDataController.instance.saveDataOnJson.guns[_productIndexTemp].skinsBought.Contains(_currentSkinIndex))
			{
			//SKIN IS BOUGHT - CHECK IF WEAPON IS EQUIPPED
			ButtonsBuy.SetActive(false);
			ButtonsBuySkin.SetActive(false);
			ButtonRequiresWeapon.SetActive(false);

			//CHECK FOR SPECIAL BECAUSE THE SLOT "3" WILL VARY
			if ((_productIndexTemp == PlayerPrefs.GetInt("PLR_mainWeaponIndex", 0) || _productIndexTemp == PlayerPrefs.GetInt("PLR_specialWeaponIndex", -1))
				&& DraveZo.SavedDataController.instance.saveDataOnJson.guns[_productIndexTemp].currentSkin == _currentSkinIndex)
				{
				ButtonEquip.SetActive(false);
				OverweightedText.SetActive(false);
				EquippedText.SetActive(true);
				}
			else
				{
				// Equip stays hidden when the weight limit would be exceeded; OverweightedText is
				// shown instead.
				bool equippable = CheckWeightAvailable();
				ButtonEquip.SetActive(equippable);
				OverweightedText.SetActive(!equippable);
				EquippedText.SetActive(false);
				}
			}
		else
			{
			//SET PRICE FOR BUTTON
			ButtonsBuySkin.SetActive(true);
			normalPriceSkinText.text = GunsController.instance.GetWeapon(_productIndexTemp).Skins[_currentSkinIndex].priceNormal.ToString();
			premiumPriceSkinText.text = GunsController.instance.GetWeapon(_productIndexTemp).Skins[_currentSkinIndex].pricePremium.ToString();

			ButtonsBuy.SetActive(false);
			ButtonRequiresWeapon.SetActive(false);
			ButtonEquip.SetActive(false);
			OverweightedText.SetActive(false);
			}

		//CHANGE SKIN NAME
		TextController.instance.WriteText(weaponSkinName, GunsController.instance.GetWeapon(weaponInventory.weaponIndex).Skins[_currentSkinIndex].name);
		}
	#endregion

	#region Purchase Actions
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

	void PurchaseProcedure(StoreController.CurrencyType newCurrencyType)
		{
		//ALWAYS WRITE THIS
		if (currentSkinIndex > 0)
			{
			TextController.instance.WriteText(confirmationTitle, "SKIN PURCHASE");
			confirmationProductName.text = GunsController.instance.GetWeapon(_productIndexTemp).Skins[currentSkinIndex].name;
			}
		else
			{
			TextController.instance.WriteText(confirmationTitle, "WEAPON PURCHASE");
			confirmationProductName.text = GunsController.instance.GetWeapon(_productIndexTemp).Name;
			}

		int weaponPrice = 0, currencyAmount = 0;
		switch (newCurrencyType)
			{
			case StoreController.CurrencyType.Normal:
			currencyAmount = InventoryController.instance.GetNormalCurrencyAmount();
			if (currentSkinIndex > 0)
				{
				weaponPrice = GunsController.instance.GetWeapon(_productIndexTemp).Skins[currentSkinIndex].priceNormal;
				}
			else
				{
				weaponPrice = GunsController.instance.GetWeapon(_productIndexTemp).weaponPriceNormal;
				}
			// currencies[0] supplies the normal currency icon and currencies[1] the premium one.
			confirmationButtonIcon.sprite = InventoryController.instance.CurrenciesDatabase.currencies[0].icon;
			break;

			case StoreController.CurrencyType.Premium:
			currencyAmount = InventoryController.instance.GetPremiumCurrencyAmount();
			if (currentSkinIndex > 0)
				{
				weaponPrice = GunsController.instance.GetWeapon(_productIndexTemp).Skins[currentSkinIndex].pricePremium;
				}
			else
				{
				weaponPrice = GunsController.instance.GetWeapon(_productIndexTemp).weaponPricePremium;
				}
			confirmationButtonIcon.sprite = InventoryController.instance.CurrenciesDatabase.currencies[1].icon;
			break;
			}

		//SET IF POSSIBLE BUY, OR NOT
		if (currencyAmount < weaponPrice)
			{
			confirmationButton.interactable = false;
			//PRICE TEXT
			TextController.instance.TranslateAndWriteText(confirmationButtonText, "titleNotEnoughMoney", TextController.ChangeCase.Upper);
			}
		else
			{
			confirmationButton.interactable = true;
			//PRICE TEXT
			confirmationButtonText.text = TextController.instance.TranslateAndChangeCase("titleSpend", TextController.ChangeCase.Upper) + " " + weaponPrice.ToString();
			}

		// Panels are set even when already open so the next switch runs in the right direction.
		// The early return keeps a second coroutine from animating the same images at once.
		activePanel = infoPanelMask;
		nextPanel = confirmationPanelMask;

		//IF NOT, ACTIVATE
		if (confirmationPanelActive)
			return;

		confirmationPanelActive = true;
		panelMaskFillSpeed = panelSkinMaskFillSpeed;

		StartCoroutine(SwitchPanelAnimation());
		}

	/// <summary>
	/// Compares this weapon, at its saved upgrade level, with the weapon in the slot of its own
	/// type, which it would replace. Here the special slot defaults to 0 when unset.
	/// </summary>
	bool CheckWeightAvailable()
		{
		//GET CURRENT WEAPON WEIGHT
		float currentWeaponWeight = GunsController.instance.GetWeapon(_productIndexTemp).WeaponUpgrades[DraveZo.SavedDataController.instance.saveDataOnJson.guns[_productIndexTemp].currentUpgrade].weight;

		//GET CURRENT WEIGHT WEAPON IN MAINS SLOT
		int weaponIndex = 0;
		if (GunsController.instance.GetWeapon(_productIndexTemp).weaponType == WeaponInventory.WeaponType.Main)
			weaponIndex = PlayerPrefs.GetInt("PLR_mainWeaponIndex", 0);
		else
			weaponIndex = PlayerPrefs.GetInt("PLR_specialWeaponIndex", 0);
		float equippedWeaponWeight = GunsController.instance.GetWeapon(weaponIndex).WeaponUpgrades[DraveZo.SavedDataController.instance.saveDataOnJson.guns[weaponIndex].currentUpgrade].weight;

		//RETURN THE VALUE
		return InventoryController.instance.GetWeightAvailable(currentWeaponWeight, equippedWeaponWeight);
		}

	public void EquipWeapon()
		{
		//CALL EQUIP WEAPON
		MasterController.instance.MenuUIController.UpdateWeaponActive(_productIndexTemp);

		//CALL UPGRADE SKIN FOR THE ICONS
		if (DraveZo.SavedDataController.instance.saveDataOnJson.guns[_productIndexTemp].currentSkin != currentSkinIndex)
			{
			DraveZo.SavedDataController.instance.saveDataOnJson.guns[_productIndexTemp].currentSkin = currentSkinIndex;
			DraveZo.SavedDataController.instance.SaveGameData();

			DraveZo.IconGenerator.instance.SetGenerateType(DraveZo.IconGenerator.GenerateType.Guns);
			DraveZo.IconGenerator.instance.SetElementIndexUpdate(_productIndexTemp);
			DraveZo.IconGenerator.instance.CallPopulateGuns(false);
			}
		}

	/// <summary>
	/// Resets to skin 0 so an unbought weapon shows its own purchase buttons again.
	/// </summary>
	public void RequiresWeapon()
		{
		//FORCE WEAPON INTO THE DEFAULT SKIN WHEN SELECTING A NEW ONE
		if (WeaponModels[_productIndexTemp].GetComponentInChildren<DraveZo.MenuWeaponMaterial>() != null)
			{
			//RESET SKIN
			_currentSkinIndex = 0;

			//VISUALIZE SKIN
			WeaponModels[_productIndexTemp].GetComponentInChildren<DraveZo.MenuWeaponMaterial>().VisualizeSkin(_currentSkinIndex);
			}

		//VERIFY WICH BUTTON WE NEED TO SET
		CheckSkin();

		//MAKE SURE THE INFO PANEL IS THE ONE ACTIVE (IN CASE IT WAS LEFT OPEN)
		ShowInfoPanel();
		}

	public void ButtonBuy()
		{
		//CALL CONTROLLER FOR SKIN OR PRODUCTION BUY
		if (currentSkinIndex > 0)
			MasterController.instance.MenuGameController.BuySkin();
		else
			MasterController.instance.MenuGameController.BuyProduct();

		//PLAY SOUND
		SoundController.instance.PlayMenuButton();

		//CHECK SKIN TO CHANGE BUTTONS
		CheckSkin();

		//MAKE SURE THE INFO PANEL IS THE ONE ACTIVE (IN CASE IT WAS LEFT OPEN)
		ShowInfoPanel();
		}

	public void ButtonCancelBuying()
		{
		//MAKE SURE THE INFO PANEL IS THE ONE ACTIVE (IN CASE IT WAS LEFT OPEN)
		ShowInfoPanel();

		//PLAY SOUND
		SoundController.instance.PlayMenuButton();
		}
	#endregion

	#region Work with the position of the weapons to rotate
	public void UpdateSortedButton()
		{
		menuAdjustScrollWeapon.UpdateSortedButton(GunsController.instance.GetWeaponSortedId(_productIndexTemp), _productIndexTemp, MenuWeaponSelected.ButtonType.WeaponButton);
		}

	public void SetMenuRotateWeaponsActive(bool newState)
		{
		menuRotateWeapons.SetBoxColliderActive(newState);
		}

	public void CallScrollRectWeaponsAdjust(float newPositionX)
		{
		//CALL ADJUST SCROLL RECT
		positionTemp = new Vector3(newPositionX, ScrollRectWeapons.transform.localPosition.y, ScrollRectWeapons.transform.localPosition.z);
		}

	IEnumerator ScrollRectWeaponsAdjust(float newPositionX)
		{
		//CHECK IF CLOSE, AND IF NOT, CLOSE IN
		while (ScrollRectWeapons.transform.localPosition.x > newPositionX + 2 || ScrollRectWeapons.transform.localPosition.x < newPositionX - 2)
			{
			ScrollRectWeapons.transform.localPosition = Vector3.Lerp(ScrollRectWeapons.transform.localPosition, positionTemp, 0.25f);
			yield return null;
			}
		}

	public int GetWeaponIndexSorted(int elementIndex)
		{
		return menuAdjustScrollWeapon.GetIndexElementsSorted(elementIndex);
		}
	#endregion

	#region Positions
	/// <summary>
	/// With anchors stretched from 0 to 1 and a sizeDelta of zero, the border exactly covers its
	/// new parent.
	/// </summary>
	public void SetWeaponSelectedBorder(RectTransform newRT)
		{
		//CALLED BE CHILD, CHANGE BORDER PARENT, ADJUST TO BE ON TOP AND FORWARD
		WeaponSelectedBorderRT.SetParent(newRT);
		WeaponSelectedBorderRT.pivot = new Vector2(0.5f, 0.5f);
		WeaponSelectedBorderRT.anchoredPosition3D = Vector3.zero;
		WeaponSelectedBorderRT.anchorMin = Vector2.zero;
		WeaponSelectedBorderRT.anchorMax = Vector2.one;
		WeaponSelectedBorderRT.localScale = Vector3.one;
		WeaponSelectedBorderRT.sizeDelta = Vector2.zero;

		//ACTIVATE JUST IN CASE IT HAD BEEN CLOSED
		WeaponSelectedBorderRT.gameObject.SetActive(true);
		}
	#endregion

	#region ConfirmationPanel
	/// <summary>
	/// Shows the confirmation panel before animating, so the fade always starts from it even if an
	/// earlier switch was mid-way.
	/// </summary>
	void ShowInfoPanel()
		{
		if (!confirmationPanelActive)
			return;

		confirmationPanelActive = false;
		nextPanel = infoPanelMask;
		activePanel = confirmationPanelMask;
		activePanel.gameObject.SetActive(true);
		nextPanel.gameObject.SetActive(false);
		panelMaskFillSpeed = panelSkinMaskFillSpeed;

		StartCoroutine(SwitchPanelAnimation());
		}

	/// <summary>
	/// Animates a switch between two mask panels: empties the fill of the outgoing one, swaps which
	/// is active, then fills the incoming one. The panels and speed are copied at start, so later
	/// changes to activePanel, nextPanel or panelMaskFillSpeed only affect the next run. Steps are
	/// per frame, not per second, so duration depends on frame rate. At 0.075 the empty phase takes
	/// about 14 frames (1 / 0.075 = 13.3, rounded up); at 0.1 it takes about 10.
	/// </summary>
	IEnumerator SwitchPanelAnimation()
		{
		Image fromPanel = activePanel;
		Image toPanel = nextPanel;
		float fillSpeed = panelMaskFillSpeed;

		//DECREASE
		while (fromPanel.fillAmount > 0)
			{
			fromPanel.fillAmount -= fillSpeed;
			yield return null;
			}
		yield return null;

		//SWITCH
		fromPanel.gameObject.SetActive(false);
		toPanel.gameObject.SetActive(true);

		//INCREASE
		while (toPanel.fillAmount < 1)
			{
			toPanel.fillAmount += fillSpeed;
			yield return null;
			}
		}
	#endregion

	#region Upgrade
	/// <summary>
	/// temp becomes the next level. At the last level nothing changes and the panel stays as it
	/// was.
	/// </summary>
	public void UpgradeWeapon()
		{
		//SKIP UPGRADE IF ITS AT MAX LEVEL
		temp = DraveZo.SavedDataController.instance.saveDataOnJson.guns[_productIndexTemp].currentUpgrade;
		if (temp < (weaponInventory.WeaponUpgrades.Count - 1))
			temp++;
		else
			return;

		//SWITCH COMPONENTS - LEAVE LEVEL BECAUSE WE ARE OPENING NEW ONE  - CHANGE FILL TO SHOW THE ADD
		ButtonUpgrade.SetActive(false);
		ButtonsBuyUpgrade.SetActive(true);

		upgradeNormalPriceText.text = weaponInventory.WeaponUpgrades[temp].priceNormal.ToString();
		upgradePremiumPriceText.text = weaponInventory.WeaponUpgrades[temp].pricePremium.ToString();

		//FILL INFO
		if (weaponInventory.WeaponUpgrades[temp].weight != weaponInventory.WeaponUpgrades[temp - 1].weight)
			weaponDescriptionsValuesUpgrade.text = "<color=green>" + weaponInventory.WeaponUpgrades[temp].weight.ToString() + "</color>";
		else
			weaponDescriptionsValuesUpgrade.text = weaponInventory.WeaponUpgrades[temp].weight.ToString();

		//FILL INFO
		if (weaponInventory.WeaponUpgrades[temp].reloadTime != weaponInventory.WeaponUpgrades[temp - 1].reloadTime)
			weaponDescriptionsValuesUpgrade.text += "\n<color=green>" + weaponInventory.WeaponUpgrades[temp].reloadTime.ToString() + "</color>";
		else
			weaponDescriptionsValuesUpgrade.text += "\n" + weaponInventory.WeaponUpgrades[temp].reloadTime.ToString();

		if (weaponInventory.WeaponUpgrades[temp].normalBulletDamage != weaponInventory.WeaponUpgrades[temp - 1].normalBulletDamage)
			weaponDescriptionsValuesUpgrade.text += "\n<color=green>" + weaponInventory.WeaponUpgrades[temp].normalBulletDamage.ToString() + "</color>";
		else
			weaponDescriptionsValuesUpgrade.text += "\n" + weaponInventory.WeaponUpgrades[temp].normalBulletDamage.ToString();

		if (weaponInventory.WeaponUpgrades[temp].clipSize != weaponInventory.WeaponUpgrades[temp - 1].clipSize)
			weaponDescriptionsValuesUpgrade.text += "\n<color=green>" + weaponInventory.WeaponUpgrades[temp].clipSize.ToString() + "</color>";
		else
			weaponDescriptionsValuesUpgrade.text += "\n" + weaponInventory.WeaponUpgrades[temp].clipSize.ToString();

		if (weaponInventory.WeaponUpgrades[temp].isPiercing != weaponInventory.WeaponUpgrades[temp - 1].isPiercing)
			weaponDescriptionsValuesUpgrade.text += (weaponInventory.WeaponUpgrades[temp].isPiercing) ? "\n<color=green>YES</color>" : "\nNO";
		else
			weaponDescriptionsValuesUpgrade.text += (weaponInventory.WeaponUpgrades[temp].isPiercing) ? "\nYES" : "\nNO";

		if (weaponInventory.WeaponUpgrades[temp].isAutomatic != weaponInventory.WeaponUpgrades[temp - 1].isAutomatic)
			weaponDescriptionsValuesUpgrade.text += (weaponInventory.WeaponUpgrades[temp].isAutomatic) ? "\n<color=green>YES</color>" : "\nNO";
		else
			weaponDescriptionsValuesUpgrade.text += (weaponInventory.WeaponUpgrades[temp].isAutomatic) ? "\nYES" : "\nNO";

		if (weaponInventory.WeaponUpgrades[temp].spreadQuantity != weaponInventory.WeaponUpgrades[temp - 1].spreadQuantity)
			weaponDescriptionsValuesUpgrade.text += "\n<color=green>" + weaponInventory.WeaponUpgrades[temp].spreadQuantity.ToString() + "</color>";
		else
			weaponDescriptionsValuesUpgrade.text += "\n" + weaponInventory.WeaponUpgrades[temp].spreadQuantity.ToString();

		if (weaponInventory.WeaponUpgrades[temp].burstQuantity != weaponInventory.WeaponUpgrades[temp - 1].burstQuantity)
			weaponDescriptionsValuesUpgrade.text += "\n<color=green>" + (weaponInventory.WeaponUpgrades[temp].burstQuantity + 1).ToString() + "</color>";
		else
			weaponDescriptionsValuesUpgrade.text += "\n" + (weaponInventory.WeaponUpgrades[temp].burstQuantity + 1).ToString();

		//SET ACTIVE NEXT
		nextPanel = upgradePanelMask;
		activePanel = buttonsActionPanelMask;

		//IF NOT, ACTIVATE
		if (upgradePanelActive)
			return;

		upgradePanelActive = true;
		panelMaskFillSpeed = panelStatsMaskFillSpeed;

		StartCoroutine(SwitchPanelAnimation());
		}

	public void ButtonCancelUpgrade()
		{
		//BACK TO STATUS INFO - LEAVE LEVEL BECAUSE WE ARE OPENING CURRENT ONE - CHANGE FILL TO SHOW JUST STATS
		ShowStatsPanel();
		SoundController.instance.PlayMenuButton();
		}

	/// <summary>
	/// Restores the upgrade button that UpgradeWeapon hid before switching back to the buttons
	/// panel.
	/// </summary>
	void ShowStatsPanel()
		{
		if (!upgradePanelActive)
			return;

		upgradePanelActive = false;

		ButtonUpgrade.SetActive(true);
		ButtonsBuyUpgrade.SetActive(false);
		nextPanel = buttonsActionPanelMask;
		activePanel = upgradePanelMask;
		activePanel.gameObject.SetActive(true);
		nextPanel.gameObject.SetActive(false);
		panelMaskFillSpeed = panelStatsMaskFillSpeed;

		StartCoroutine(SwitchPanelAnimation());
		}

	public void BuyUpgradeNormal()
		{
		bool success = MasterController.instance.MenuGameController.ButtonWeaponUpgradeNormal();

		//CALL SHOW STATS PANEL IN CASE OF SUCCESS
		if (success)
			ShowStatsPanel();
		}

	public void BuyUpgradePremium()
		{
		bool success = MasterController.instance.MenuGameController.ButtonWeaponUpgradePremium();

		//CALL SHOW STATS PANEL IN CASE OF SUCCESS
		if (success)
			ShowStatsPanel();
		}
	#endregion
	}
