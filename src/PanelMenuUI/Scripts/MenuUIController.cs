/*
 * Coordinates the main menu of a Unity scene: it switches between the stats, mods, weapon-store,
 * item-store, premium-currency and settings screens and forwards store, inventory and bar requests
 * to the sub-screen components assigned in the Inspector. Tab switching shares a set of
 * selected-tab flags: TurnOffScreens clears every flag and hides every screen, and each tab action
 * then shows only its own panels. Currency, XP and level changes reach the top bar or the XP
 * pop-up, and the process depends on whether values rose. Purchases store the product index in a
 * field for a confirmation callback to read later. Equipping plays a temporary icon-scaling
 * animation driven by a coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// MonoBehaviour that owns the menu's screen state and relays calls between singleton controllers
/// and the assigned sub-screen components.
/// </summary>
public class MenuUIController : MonoBehaviour {

	[SerializeField]private Color selectedTabColor;
	[SerializeField]private Color unselectedTabColor;
	[SerializeField]private Color bgMainColor;
	[SerializeField]private Color bgWeaponTabColor;
	[SerializeField]private UnityEngine.UI.Image bgMainPanel;
	/// <summary>
	/// Delay handed to the level progress bar when it animates without the XP pop-up.
	/// </summary>
	[SerializeField]private float delayStartLevelBarAnim;
	[SerializeField]private MenuEquipmentPopUp menuEquipmentPopUp;
	[SerializeField]private MenuBarController menuBarController;
	[SerializeField]private MenuAdjustScroll menuAdjustScrollWeapon;
	[SerializeField]private MenuAdjustScroll menuAdjustScrollItem;
	[SerializeField]private MenuProductBoughtPanel menuProductBoughtPanel;
	[SerializeField]private MenuModsScreen menuModsScreenScript;
	[SerializeField]private MenuInventoryScreen menuInventoryScreen;
	[SerializeField]private MenuStoreScreen menuStoreScreen;
	[SerializeField]private DraveZo.MenuStoreItems menuStoreItems;
	[SerializeField]private MenuRotateObj menuRotateChar;
	[SerializeField]private MenuPurchaseConfirmationPopUp menuPurchaseConfirmationPopUp;

	[SerializeField]private GameObject ConfigMainScreen;
	[SerializeField]private GameObject ModelArea;
	[SerializeField]private GameObject StatsScreen;
	[SerializeField]private GameObject ModsScreen;
	[SerializeField]private GameObject CurrencyPremiumScreen;
	[SerializeField]private GameObject ModelChar;
	/// <summary>
	/// Indexed by the index argument of SetScrollRectComponentsHorizontalSliderSize; each entry
	/// needs a RectTransform.
	/// </summary>
	[SerializeField]private GameObject[] ScrollRectComponents;
	[SerializeField]private GameObject EquipmentPopUp;
	[SerializeField]private GameObject DevButtons;
	[SerializeField]private GameObject MainScreen;
	[SerializeField]private GameObject BarPanel;

	[SerializeField]private MenuWeaponInfoBar currentLevelProgressBar;
	[SerializeField]private Text nameModelText;
	[SerializeField]private Text StatsScreenLevelText;
	[SerializeField]private Text playMissionNameText;
	[SerializeField]private Text currentMaxWeight;
	[SerializeField]private Text currentWeight;
	[SerializeField]private Image tabWeaponImage;
	[SerializeField]private Image tabItemImage;
	[SerializeField]private Image tabStatsImage;
	[SerializeField]private Image tabModsImage;
	[SerializeField]private Image weightBarFill;

	/// <summary>
	/// At most one of these four tab flags is true after a tab action, because each action starts
	/// with TurnOffScreens, which clears all of them.
	/// </summary>
	private bool tabStatsSelected = false;
	private bool tabWeaponSelected = false;
	private bool tabItemsSelected = false;
	private bool tabModsSelected = false;
	/// <summary>
	/// Records whether the most recent premium pack animation came from a special sale; reset on
	/// every AnimateCurrencyPremiumPack call.
	/// </summary>
	private bool isSpecialSaleTemp = false;
	private bool _weaponAnimationOn = false;
	/// <summary>
	/// Set by the first ButtonPlay or ButtonStartMission call so later presses load nothing;
	/// nothing in this class clears it.
	/// </summary>
	bool playCalled = false;

	/// <summary>
	/// True while the equipment pop-up or the bought-gun case is showing; set false again when the
	/// pop-up is hidden or the stats tab opens.
	/// </summary>
	public bool weaponAnimationOn{
		get{ return _weaponAnimationOn; }
	}

	/// <summary>
	/// Loop counters kept as fields and shared by CheckWeaponBuyNotice and the camera methods;
	/// count also carries the camera list length from TurnOffAllEnabledCameras to
	/// TurnOnAllEnabledCameras.
	/// </summary>
	int i = 0;int j=0;
	/// <summary>
	/// Last currency amounts shown in the bar; UpdateCurrencies compares against these so the
	/// typing animation only runs on an increase.
	/// </summary>
	int oldCurrencyNormalQuantity = 0;
	int oldCurrencyPremiumQuantity = 0;
	int currencyPremiumPackBought = 0;

	int count; int currencyNormal;
	int weaponBuyNoticeIndex = 0;

	MenuWeaponSelected firstMenuWeaponSelected;
	MenuWeaponSelected firstMenuItemSelected;

	public bool GetTabStatsSelected{
		get{ return tabStatsSelected; }
	}

	public MenuProductBoughtPanel GetMenuProductBoughtPanel{
		get{ return menuProductBoughtPanel; }
	}

	public MenuPurchaseConfirmationPopUp GetMenuPurchaseConfirmationPopUp{
		get{ return menuPurchaseConfirmationPopUp; }
	}
		
	public MenuInventoryScreen GetMenuInventoryScreen{
		get{ return menuInventoryScreen; }
	}

	/// <summary>
	/// Returns to the stats tab and refreshes inventory slots, progress bars and the avatar head;
	/// if the stats tab is already selected, the tab step itself does nothing.
	/// </summary>
	public void OpenMainScreen()
	{
		TabStatsAction();
		menuInventoryScreen.UnlockInventorySlots();
		PlayerLevelController.instance.UpdateProgressBars();
		MasterController.instance.AvatarController.UpdateBigHead();
	}

	/// <summary>
	/// One-time refresh when the menu starts: it fills each sub-screen, currency, ammo, sky and
	/// lives, then checks the all-weapons achievement before updating the bar icons.
	/// </summary>
	public void FirstUpdateElements(){

		// The mods tab button is hidden until the current stage reaches the release stage for
		// mods; for example, stage 2 with release stage 3 hides it.
		if(InventoryController.instance.GetCurrentStage() < InventoryController.instance.GetCurrentStageReleaseMods()){
			tabModsImage.gameObject.SetActive (false);
		}

		menuInventoryScreen.FirstUpdateElements();
		menuEquipmentPopUp.FirstUpdateElements();
		menuStoreScreen.FirstUpdateElements();
		menuStoreItems.FirstUpdateElements();
		UpdateCurrencies();
		menuInventoryScreen.UpdateAmmoInfo();
		UpdateSkybox();
		UpdateLives();

		//Achievements_BuyAllWeapons
		if (GunsController.instance.CheckAllWeaponsBought ()) {
			CloudSaveController.instance.Achievements_BuyAllWeapons ();
		}
		menuBarController.UpdateIcons();
	}


	//Update
	IEnumerator ForcedUpdateProgressBars() {
		
		yield return new WaitForSeconds (2);

		if(currentLevelProgressBar.GetTargetValue() == 0){
			PlayerLevelController.instance.UpdateProgressBars ();
		}

	}

	//SKY RESKIN
	void UpdateSkybox(){

		RenderSettings.skybox = Resources.Load<Material>("Cubemaps/SkyboxProbeAct" + Mathf.Clamp(InventoryController.instance.GetCurrentStage()-2, 0, 4));

	}

	//Add Ammo
	public void UpdateAmmoInfo(){

		menuInventoryScreen.UpdateAmmoInfo ();

	}

	/// <summary>
	/// Refreshes each currency label only when the stored amount has grown since the last refresh.
	/// For example, if the old value is 100 and the inventory holds 150, the label animates and 150
	/// is stored; a drop to 80 is ignored here.
	/// </summary>
	public void UpdateCurrencies(){

		if (InventoryController.instance.GetNormalCurrencyAmount () > oldCurrencyNormalQuantity) {
			UpdateCurrencyNormalText();
			oldCurrencyNormalQuantity = InventoryController.instance.GetNormalCurrencyAmount ();
		}

		if (InventoryController.instance.GetPremiumCurrencyAmount () > oldCurrencyPremiumQuantity) {
			UpdateCurrencyPremiumText();
			oldCurrencyPremiumQuantity = InventoryController.instance.GetPremiumCurrencyAmount ();
		}

	}

	//Spend currency
	public void UpdateCurrenciesAfterSpent(){
		
		UpdateCurrencyNormalText();
		oldCurrencyNormalQuantity = InventoryController.instance.GetNormalCurrencyAmount ();

		UpdateCurrencyPremiumText();
		oldCurrencyPremiumQuantity = InventoryController.instance.GetPremiumCurrencyAmount ();

	}

	public void UpdateCurrencyNormalText(){
		menuBarController.UpdateNormalCurrencyTyping ();
	}

	public void UpdateCurrencyPremiumText(){
		menuBarController.UpdatePremiumCurrencyTyping();
	}

	public void WriteNameModelText(string newString){
		TextController.instance.WriteText (nameModelText, newString);
	}

	public void AnimateCurrencyPremiumPack(int newCurrencyBought){
		AnimateCurrencyPremiumPack (newCurrencyBought, false);
	}

	/// <summary>
	/// Opens the premium-currency pop-up for a bought pack. For a special sale it also closes the
	/// sale's currency store window and reopens the sale's main window with a 2.75 value, recording
	/// the case for GetIsSpecialSaleTemp.
	/// </summary>
	public void AnimateCurrencyPremiumPack(int newCurrencyBought, bool isSpecialSale){

		MasterController.instance.MenuPopUpController.GetCurrencyPremiumPopUp().OpenPopUp (CurrencyPremiumPopUp.CurrencyPremiumType.Pack, newCurrencyBought);

		isSpecialSaleTemp = false;

		if(isSpecialSale == true){

			isSpecialSaleTemp = true;
			MasterController.instance.MenuPopUpController.GetMenuSpecialSalePopUp().CurrencyStoreWindowActive(false);
			MasterController.instance.MenuPopUpController.GetMenuSpecialSalePopUp().OpenMainWindow(2.75f);

		}

	}

	public bool GetIsSpecialSaleTemp(){
		
		return isSpecialSaleTemp;
	}

	public void AnimateCurrencyPremiumAds(){

		MasterController.instance.MenuPopUpController.GetCurrencyPremiumPopUp().OpenPopUp (CurrencyPremiumPopUp.CurrencyPremiumType.Ads);

	}

	public void ActivateDailyRewardPopUp(){

		MasterController.instance.MenuButtonBack.ResetButtonBack();
		MasterController.instance.MenuPopUpController.GetMenuDailyReward().OpenPopUp();

	}


	/// <summary>
	/// Scans the sorted weapon list from the last entry down to index 2; entries 0 and 1 are never
	/// checked. It returns true at the first weapon that is not bought and not yet presented, has a
	/// positive normal price the player can afford, and whose required count of bought weapons is
	/// met. weaponBuyNoticeIndex keeps that weapon's index for GetWeaponBuyNoticeIndex; on false it
	/// holds the last index scanned.
	/// </summary>
	public bool CheckWeaponBuyNotice(){
		
		currencyNormal = InventoryController.instance.GetNormalCurrencyAmount ();

		for (i = (GunsController.instance.GetTotalInventoryLengthSorted () - 1); i > 1; i--) {

			weaponBuyNoticeIndex = GunsController.instance.GetWeaponSorted (i).weaponIndex;
			if (DraveZo.SavedDataController.instance.saveDataOnJson.guns [weaponBuyNoticeIndex].bought == false &&
			   DraveZo.SavedDataController.instance.saveDataOnJson.guns [weaponBuyNoticeIndex].presented == false &&
			   currencyNormal >= GunsController.instance.GetWeaponSorted (i).weaponPriceNormal &&
			   GunsController.instance.GetWeaponSorted (i).weaponPriceNormal > 0 && 
			   GunsController.instance.CountWeaponsBought() >= GunsController.instance.GetWeaponSorted (i).requiredWeaponsNormalCurrency) {
				
				return true;

			}

		}

		return false;
	}

	public int GetWeaponBuyNoticeIndex(){
		return weaponBuyNoticeIndex;
	}

	/// <summary>
	/// Hides every screen and model before the notice pop-up opens; CloseWeaponBuyNotice brings the
	/// menu back through OpenMainScreen.
	/// </summary>
	public void OpenWeaponBuyNotice(){

		TurnOffScreensAndModels();
		MasterController.instance.MenuPopUpController.GetMenuWeaponBuyNotice().OpenPopUp ();

	}

	public void CloseWeaponBuyNotice(){

		MasterController.instance.MenuPopUpController.GetMenuWeaponBuyNotice().ClosePopUp ();
		OpenMainScreen ();

	}

	public void UpdateInventoryIcons(){
		
		menuInventoryScreen.UpdateInventoryIcons ();
	}

	//From slots: One weapon equipped per slot
	public void UpdateWeaponActive(int index){

		SetModelCharActive (true);

		float newWeaponWeight = GunsController.instance.GetWeapon(index).WeaponUpgrades[DraveZo.SavedDataController.instance.saveDataOnJson.guns[index].currentUpgrade].weight;
		int tempIndexWeapon = 0;

		if(GunsController.instance.GetWeapon(index).weaponType == WeaponInventory.WeaponType.Main){
			tempIndexWeapon = PlayerPrefs.GetInt ("PLR_mainWeaponIndex");
		}else{
			tempIndexWeapon = PlayerPrefs.GetInt ("PLR_specialWeaponIndex");
		}

		float oldWeaponWeight = GunsController.instance.GetWeapon(tempIndexWeapon).WeaponUpgrades[DraveZo.SavedDataController.instance.saveDataOnJson.guns[tempIndexWeapon].currentUpgrade].weight;

		if (InventoryController.instance.GetWeightAvailable (newWeaponWeight, oldWeaponWeight)) {

			menuInventoryScreen.UpdateWeaponActive (index);

			if (GunsController.instance.GetWeapon (index).weaponType == WeaponInventory.WeaponType.Main) {
				// Main and special weapons pass slot 0 because only equippables use the slot index
				// in the icon animation.
				ShowEquippedProductAnimation (EquipmentType.MainWeapon, index, 0);
			} else {
				ShowEquippedProductAnimation (EquipmentType.SpecialWeapon, index, 0);
			}
		} else {
			DebugOnEditor.Log (GunsController.instance.GetWeapon (index).Name + " is overweighted.");
		}
	}

	public void SetFirstUpdateWeaponActive(bool newState){

		menuInventoryScreen.SetFirstUpdateWeaponActive (newState);
	}

	//TAB STATS

	public void TurnOffScreens(){
		
		tabModsSelected = false;
		tabStatsSelected = false;
		tabWeaponSelected = false;
		tabItemsSelected = false;

		MainScreen.SetActive (false);
		StatsScreen.SetActive (false);
		ModsScreen.SetActive (false);
		CurrencyPremiumScreen.SetActive (false);
		PanelSettingsActive (false);
		ConfigMainScreen.SetActive(false);
		tabWeaponImage.color = unselectedTabColor;
		tabItemImage.color = unselectedTabColor;
		tabStatsImage.color = unselectedTabColor;
		tabModsImage.color = unselectedTabColor;
	}

	/// <summary>
	/// Also hides the model area and character, for screens and pop-ups that cover the 3D view.
	/// </summary>
	public void TurnOffScreensAndModels(){
		TurnOffScreens ();
		TurnOffModels ();
	}

	public void TurnOffModels(){
		ModelArea.SetActive (false);
		ModelChar.SetActive (false);
	}

	public void SetModelCharActive(bool newState){

		ModelChar.SetActive (newState);
	}

	/// <summary>
	/// Sets the flag before running the tab action, so passing false forces a full rebuild of the
	/// stats tab even when it is already selected.
	/// </summary>
	public void TabStatsAction(bool newState){
		tabStatsSelected = newState;
		TabStatsAction ();
	}

	/// <summary>
	/// Opens the stats tab unless it is already selected. It closes both stores, shows the bar,
	/// model and stats panels, re-enables the rotation colliders, starts the progress-bar fallback,
	/// refreshes the equipped weapon and weight, and updates tokens.
	/// </summary>
	public void TabStatsAction(){

		if (tabStatsSelected == false) {
			TurnOffScreens ();

			menuStoreScreen.CloseStore();
			menuStoreItems.CloseStore();

			tabStatsSelected = true;

			BarPanel.SetActive (true);
			ModelChar.SetActive (true);
			StatsScreen.SetActive (true);
			ModelArea.SetActive (true);

			bgMainPanel.color = bgMainColor;
			tabStatsImage.color = selectedTabColor;

			WriteNameModelText("Joan");
			MasterController.instance.MenuButtonBack.ResetButtonBack();

			SetMenuRotateObjsActive (true);

			StartCoroutine (ForcedUpdateProgressBars ());

			MainScreen.SetActive (true);
			menuInventoryScreen.FirstUpdateWeaponActive ();

			// Clears the equip-animation state in case the stats tab is opened while the pop-up or
			// gun case was showing.
			_weaponAnimationOn = false;

			WeightUpdate ();

			menuBarController.UpdateTokenQuantity();
		}

	}

	/// <summary>
	/// Opens the mods screen with the character model visible; the back button is switched to its
	/// other-screen mode, unlike the stats tab, which resets it.
	/// </summary>
	public void TabModsAction(){

		if (tabModsSelected == false) {
			TurnOffScreens ();

			menuStoreScreen.CloseStore();
			menuStoreItems.CloseStore();

			MainScreen.SetActive (true);

			tabModsSelected = true;

			ModsScreen.SetActive (true);
			ModelChar.SetActive (true);
			ModelArea.SetActive (true);

			bgMainPanel.color = bgMainColor;
			tabModsImage.color = selectedTabColor;

			WriteNameModelText("Joan");

			MasterController.instance.MenuButtonBack.SetOtherScreenOn();

			menuModsScreenScript.CheckPlayerPrefs ();

		}
	}

	public void TabWeaponAction(){
		
		TabWeaponAction (0);

	}

	/// <summary>
	/// Opens the weapon store at the given weapon index. Models are hidden first because the store
	/// screen shows its own weapon models.
	/// </summary>
	public void TabWeaponAction(int newWeaponIndex){

		if (tabWeaponSelected == false) {
			TurnOffScreens ();
			TurnOffModels();

			menuStoreItems.CloseStore ();
			MainScreen.SetActive (true);
			menuStoreScreen.OpenWeaponStore(newWeaponIndex);
			tabWeaponSelected = true;

			bgMainPanel.color = bgWeaponTabColor;
			tabWeaponImage.color = selectedTabColor;

		}

	}

	public void TabItemsAction(){

		TabItemsAction (0);

	}

	/// <summary>
	/// Opens the item store at the given index. It closes the weapon store and uses the same
	/// background color as the weapon tab.
	/// </summary>
	public void TabItemsAction(int newItemIndex){

		if (tabItemsSelected == false) {
			TurnOffScreens ();
			TurnOffModels ();
			menuStoreScreen.CloseStore ();
			MainScreen.SetActive (true);
			menuStoreItems.OpenItemStore (newItemIndex);
			tabItemsSelected = true;

			bgMainPanel.color = bgWeaponTabColor;
			tabItemImage.color = selectedTabColor;

		}

	}

	public MenuAdjustScroll MenuAdjustScrollItem{
		get{ return menuAdjustScrollItem; }
	}

	public MenuAdjustScroll MenuAdjustScrollWeapon{
		get{ return menuAdjustScrollWeapon; }
	}

	public void SetMenuAdjustScrollWeaponReposition(float newPositionX, int newStoreIndex){
		menuStoreScreen.SetMenuAdjustScrollWeaponReposition(newPositionX, newStoreIndex);
	}

	public void SetMenuAdjustScrollItemReposition(float newPositionX, int newStoreIndex){
		menuStoreItems.SetMenuAdjustScrollItemReposition(newPositionX, newStoreIndex);
	}

	public void SetWeaponSelectedBorder(RectTransform newRT){
		menuStoreScreen.SetWeaponSelectedBorder (newRT);
	}

	public void SetItemSelectedBorder(RectTransform newRT){
		menuStoreItems.SetItemSelectedBorder (newRT);
	}

	/// <summary>
	/// Sends an XP change to one of two displays. When XP rose, the XP pop-up opens with the
	/// current bar; if the new value reaches the current maximum, the bar fills only to that
	/// maximum and the next level comes later through CompleteNewLevelAchieved. For example,
	/// current 40 of max 100 with new 120 animates to 100. When XP did not rise, the level box
	/// refreshes and the bar in the menu is set directly.
	/// </summary>
	public void UpdateProgressBars(float currentMinValue, float currentMaxValue, float currentSetValue, float newMinValue, float newMaxValue, float newSetValue) {

		//XP values come incremented.
		//Current bar animates first to ending.
		//Bar only charges new XP on giving

		if(newSetValue > currentSetValue){
			
			TurnOffModels();
			MasterController.instance.MenuPopUpController.GetMenuXpPopUp().OpenPopUp ();

			MasterController.instance.MenuPopUpController.GetMenuXpPopUp().SetValuesCurrent (currentMinValue, currentMaxValue, currentSetValue);

			if (newSetValue >= currentMaxValue) {
				//Level to be obtained first
				MasterController.instance.MenuPopUpController.GetMenuXpPopUp().SetValuesNew (currentMinValue, currentMaxValue, currentMaxValue, 0f, false);

			} else {
				MasterController.instance.MenuPopUpController.GetMenuXpPopUp().SetValuesNew (newMinValue, newMaxValue, newSetValue, 0f, false);
			}
		}else{

			UpdateLevelBox ();
			currentLevelProgressBar.SetValues(currentMinValue, currentMaxValue, newSetValue, delayStartLevelBarAnim);

		}

	}

	private void UpdateLevelBox(){
		menuBarController.UpdateLevelQuantity ();
	}

	public void UpdateLives(){
		menuBarController.UpdateLifeQuantity();
	}

	public void NewLevelAchieved(float currentMinValue, float currentMaxValue, float newPlayerXp){
		StartCoroutine (NewLevelAchievedDelayed (currentMinValue, currentMaxValue, newPlayerXp));
	}

	/// <summary>
	/// Waits 0.7 seconds, then opens the XP pop-up from an empty bar and caps the target at the
	/// current maximum. For example, a max of 100 with XP 130 fills to 100, while XP 80 fills to
	/// 80.
	/// </summary>
	IEnumerator NewLevelAchievedDelayed(float currentMinValue, float currentMaxValue, float newPlayerXp) {

		yield return new WaitForSeconds(0.7f);

		MasterController.instance.MenuPopUpController.GetMenuXpPopUp().OpenPopUp ();
		MasterController.instance.MenuPopUpController.GetMenuXpPopUp().ResetCurrentBar();

		if (newPlayerXp > (currentMaxValue) ) {
			MasterController.instance.MenuPopUpController.GetMenuXpPopUp ().SetValuesNew (currentMinValue, currentMaxValue, currentMaxValue, 0f, true);
		} else {
			MasterController.instance.MenuPopUpController.GetMenuXpPopUp ().SetValuesNew (currentMinValue, currentMaxValue, newPlayerXp, 0f, true);
		}

	}

	/// <summary>
	/// Continues a level-up: it resets the pop-up bar and animates the next level's range.
	/// </summary>
	public void CompleteNewLevelAchieved(float newMinValue, float newMaxValue, float newSetValue){

		MasterController.instance.MenuPopUpController.GetMenuXpPopUp().ResetCurrentBar();
		MasterController.instance.MenuPopUpController.GetMenuXpPopUp().SetValuesNew (newMinValue, newMaxValue, newSetValue, 0f, true);

	}

	public void ResetProgressBarsFill(){
		
		currentLevelProgressBar.SetFillAmountValue (0f);

	}


	//TAB WEAPON

	private void ShowEquipmentPopUp(EquipmentType equipmentType){
		ShowEquipmentPopUp (equipmentType, 0);
	}

	/// <summary>
	/// Shared by the three Show... methods: it records the slot, fills the pop-up for the equipment
	/// type, and hides the character so the pop-up is not covered. Weapons pass slot 0.
	/// </summary>
	private void ShowEquipmentPopUp(EquipmentType equipmentType, int slotNumber){
		menuInventoryScreen.SetSlotNumberSelect (slotNumber);
		menuEquipmentPopUp.ShowEquipmentPopUp (equipmentType, slotNumber);
		SetModelCharActive (false);
		menuEquipmentPopUp.SetEquipmentPopUpActive (true);
		_weaponAnimationOn = true;
	}

	public void HideEquipmentPopUp(){
		menuEquipmentPopUp.HideEquipmentPopUp ();
		_weaponAnimationOn = false;
	}

	public bool GetEquipmentPopUpActive(){
		return menuEquipmentPopUp.GetPopUpActive ();
	}

	/// <summary>
	/// Closing the purchase pop-up re-shows the store's weapon models that PopUpPurchaseWeapon hid.
	/// </summary>
	public void HidePurchasePopUp (){

		MasterController.instance.MenuPopUpController.GetMenuPurchase().SetPopUpAtive (false);
		menuStoreScreen.SetModelWeaponsActive(true);

	}

	public void HidePurchaseSkinPopUp (){

		MasterController.instance.MenuPopUpController.GetMenuPurchaseSkin().SetPopUpAtive (false);
		menuStoreScreen.SetModelWeaponsActive(true);

	}

	public void ShowAvailableMainWeapons(){

		ShowEquipmentPopUp (EquipmentType.MainWeapon);

	}

	public void ShowAvailableSpecialWeapons(){

		ShowEquipmentPopUp (EquipmentType.SpecialWeapon);

	}

	public void ShowAvailableEquippables(int slotNumber){

		ShowEquipmentPopUp (EquipmentType.Equippable, slotNumber);

	}

	public void SetFirstWeaponSelected(MenuWeaponSelected element){
		firstMenuWeaponSelected = element;
	}

	public void SetFirstItemSelected(MenuWeaponSelected element){
		firstMenuItemSelected = element;
	}

	public void SetButtonBuyWithNormalCurrency(bool newState){
		menuStoreScreen.SetButtonBuyWithNormalCurrency (newState);
	}

	public void SetButtonBuyWithPremiumCurrency(bool newState){
		menuStoreScreen.SetButtonBuyWithPremiumCurrency (newState);
	}

	public void SetButtonBuyWithAds(bool newState){
		menuStoreScreen.SetButtonBuyWithAds (newState);
	}

	public void SetButtonBuyItemWithNormalCurrency(bool newState){
		menuStoreItems.SetButtonBuyWithNormalCurrency (newState);
	}

	public void SetButtonBuyItemWithPremiumCurrency(bool newState){
		menuStoreItems.SetButtonBuyWithPremiumCurrency (newState);
	}

	public void SetButtonBuyItemWithAds(bool newState){
		menuStoreItems.SetButtonBuyWithAds (newState);
	}

	public void SetMenuInfoWeapon(int weaponIndex){

		menuStoreScreen.SetMenuInfoWeapon (weaponIndex);

	}

	public void SetMenuInfoItem(int itemIndex){

		menuStoreItems.SetMenuInfoItem (itemIndex);

	}

	public void UpdateSortedButton(){
		menuStoreScreen.UpdateSortedButton ();
	}

	/// <summary>
	/// Only re-shows the character after a pick in the pop-up; the index argument is not read.
	/// </summary>
	public void SelectEquippableOnPopUp(int equippableIndex){

		SetModelCharActive (true);
			
	}

	public void SelectEquippableAfterBuying(int equippableIndex){

	}

	public void UpdateAvatarSkin(){
		menuInventoryScreen.UpdateAvatarSkin ();
	}

	public void ProductHasBeenBought(bool newState){
		menuStoreScreen.ProductHasBeenBought (newState);
	}

	public int currentSkinIndex{
		get{ return menuStoreScreen.currentSkinIndex; }
	}

	//Purchases

	int productIndexTemp = 0;

	/// <summary>
	/// The confirmation callback takes no arguments, so the product index is kept in
	/// productIndexTemp. The confirmation uses whichever index the latest weapon or item purchase
	/// stored.
	/// </summary>
	public void WeaponPurchaseSuccessful(int productIndex){
		productIndexTemp = productIndex;

		SetMenuPurchaseConfirmationPopUp( GunsController.instance.GetWeapon(productIndex).Name, GunsController.instance.GetWeapon(productIndex).weaponIcon, WeaponPurchaseSuccessfulConfirmation);

	}

	/// <summary>
	/// Runs when the confirmation pop-up calls back. It hides the menu and bar, resyncs the
	/// currency labels after the spend, shows the gun case for the stored index, and reports the
	/// purchase achievements.
	/// </summary>
	void WeaponPurchaseSuccessfulConfirmation(){

		TurnOffScreensAndModels();
		BarPanel.SetActive(false);
		UpdateCurrenciesAfterSpent();
		ProductHasBeenBought(true);
		menuProductBoughtPanel.ShowGunCase(productIndexTemp);

		_weaponAnimationOn = true;

		CloudSaveController.instance.Achievements_BuyWeapon();

		if (GunsController.instance.CheckAllWeaponsBought ()) {
			CloudSaveController.instance.Achievements_BuyAllWeapons();
		}

	}

	/// <summary>
	/// The ads tutorial flag is written when the purchase is reported, before the player confirms.
	/// </summary>
	public void ItemPurchaseSuccessful(int productIndex){
		productIndexTemp = productIndex;

		SetMenuPurchaseConfirmationPopUp( InventoryController.instance.items[productIndex].name, InventoryController.instance.items[productIndex].icon, ItemPurchaseSuccessfulConfirmation);

		if (InventoryController.instance.items [productIndex].buyWatchingAds == true) {
			PlayerPrefs.SetInt ("TUT_presentedBuyAdrenaline", 1);
		}

	}

	void ItemPurchaseSuccessfulConfirmation(){

		menuStoreItems.SetMenuInfoItem(productIndexTemp);

	}

	/// <summary>
	/// The store's weapon models are hidden while the pop-up is open (newState true) and shown when
	/// it closes. The pop-up is instantiated before it is first accessed.
	/// </summary>
	public void PopUpPurchaseWeapon(bool newState, int weaponIndex){

		menuStoreScreen.SetModelWeaponsActive(!newState);

		MasterController.instance.MenuPopUpController.InstantiatePurchase();
		MasterController.instance.MenuPopUpController.GetMenuPurchase().SetPopUpAtive (newState);

		MasterController.instance.MenuPopUpController.GetMenuPurchase().PopUpPurchaseWeapon(newState, weaponIndex);

	}

	public void PopUpPurchaseItem(bool newState, int itemIndex){

		MasterController.instance.MenuPopUpController.InstantiatePurchase();
		MasterController.instance.MenuPopUpController.GetMenuPurchase().SetPopUpAtive (newState);
		MasterController.instance.MenuPopUpController.GetMenuPurchase().PopUpPurchaseItem(newState, itemIndex);

	}

	/// <summary>
	/// Selects which inventory icon, sprite source and background ShowEquippedProductAnimation
	/// uses.
	/// </summary>
	public enum EquipmentType{
		MainWeapon,
		SpecialWeapon,
		Equippable
	}

	/// <summary>
	/// Shared between animation runs: clearing it lets a coroutine still running from an earlier
	/// equip leave its loops on its next frame, destroy its icon and restore its reference.
	/// </summary>
	bool iconAnimationRunning = false;

	GameObject TEMP_IconAnimation; 
	RectTransform TEMP_IconAnimationRT; 
	Image TEMP_IconAnimationImage; 

	/// <summary>
	/// Starting scale for the animated icon; the coroutine grows it toward this plus 0.5, then
	/// shrinks it to 1.
	/// </summary>
	float scaleIconAnimation = 2f;
	float speedIconAnimation = 5f;

	/// <summary>
	/// Builds a temporary Image that copies the equipped slot's icon layout and animates it over
	/// the inventory background. The icon is parented to the button first so the reference icon's
	/// anchors, pivot, position, size and rotation apply in the same local space. It is then moved
	/// under the background with SetParent's default world-position keeping, so it stays in place
	/// but draws above the buttons.
	/// </summary>
	public void ShowEquippedProductAnimation(EquipmentType newEquipmentType, int productIndex, int slotIndex){

		iconAnimationRunning = false;

		TEMP_IconAnimation = new GameObject ("IconAnimation",new System.Type[]{ typeof(RectTransform) });
		TEMP_IconAnimationRT = TEMP_IconAnimation.GetComponent<RectTransform> ();
		TEMP_IconAnimationImage = TEMP_IconAnimation.AddComponent<Image> ();

		TEMP_IconAnimationImage.preserveAspect = true;
		TEMP_IconAnimationImage.raycastTarget = false;

		RectTransform TEMP_RefRT = new RectTransform ();
			
		switch (newEquipmentType) {
		
		case EquipmentType.MainWeapon:
			TEMP_IconAnimationImage.sprite = GunsController.instance.GetWeapon(productIndex).weaponIcon;
			TEMP_RefRT = menuInventoryScreen.GetMainWeaponIconRT();
			TEMP_IconAnimationRT.SetParent (menuInventoryScreen.GetMainWeaponButtonRT());
			TEMP_IconAnimationRT.anchorMin = TEMP_RefRT.anchorMin;
			TEMP_IconAnimationRT.anchorMax = TEMP_RefRT.anchorMax;
			TEMP_IconAnimationRT.pivot = TEMP_RefRT.pivot;
			TEMP_IconAnimationRT.anchoredPosition3D = TEMP_RefRT.anchoredPosition3D;
			TEMP_IconAnimationRT.sizeDelta = TEMP_RefRT.sizeDelta;
			TEMP_IconAnimationRT.localRotation = TEMP_RefRT.localRotation;
			TEMP_IconAnimationRT.SetParent (menuInventoryScreen.GetWeaponsBgTransform());
			TEMP_IconAnimationRT.localScale = new Vector3(scaleIconAnimation,scaleIconAnimation,scaleIconAnimation);
			break;
			
		case EquipmentType.SpecialWeapon:
			TEMP_IconAnimationImage.sprite = GunsController.instance.GetWeapon(productIndex).weaponIcon;
			TEMP_RefRT = menuInventoryScreen.GetSpecialWeaponIconRT();
			TEMP_IconAnimationRT.SetParent (menuInventoryScreen.GetSpecialWeaponButtonRT());
			TEMP_IconAnimationRT.anchorMin = TEMP_RefRT.anchorMin;
			TEMP_IconAnimationRT.anchorMax = TEMP_RefRT.anchorMax;
			TEMP_IconAnimationRT.pivot = TEMP_RefRT.pivot;
			TEMP_IconAnimationRT.anchoredPosition3D = TEMP_RefRT.anchoredPosition3D;
			TEMP_IconAnimationRT.sizeDelta = TEMP_RefRT.sizeDelta;
			TEMP_IconAnimationRT.localRotation = TEMP_RefRT.localRotation;
			TEMP_IconAnimationRT.SetParent (menuInventoryScreen.GetWeaponsBgTransform());
			TEMP_IconAnimationRT.localScale = new Vector3(scaleIconAnimation,scaleIconAnimation,scaleIconAnimation);
			break;
			
		case EquipmentType.Equippable:	
			TEMP_IconAnimationImage.sprite = InventoryController.instance.GetItem(productIndex).icon;
			TEMP_RefRT = menuInventoryScreen.GetSlotIconRT(slotIndex);
			TEMP_IconAnimationRT.SetParent (menuInventoryScreen.GetSlotButtonsRT(slotIndex));
			TEMP_IconAnimationRT.anchorMin = TEMP_RefRT.anchorMin;
			TEMP_IconAnimationRT.anchorMax = TEMP_RefRT.anchorMax;
			TEMP_IconAnimationRT.pivot = TEMP_RefRT.pivot;
			TEMP_IconAnimationRT.anchoredPosition3D = TEMP_RefRT.anchoredPosition3D;
			TEMP_IconAnimationRT.sizeDelta = TEMP_RefRT.sizeDelta;
			TEMP_IconAnimationRT.localRotation = TEMP_RefRT.localRotation;
			TEMP_IconAnimationRT.SetParent (menuInventoryScreen.GetItemsBgTransform());
			TEMP_IconAnimationRT.localScale = new Vector3(scaleIconAnimation,scaleIconAnimation,scaleIconAnimation);
			break;

		}

		// The real icon is hidden while the copy animates; the coroutine shows it again when it
		// ends.
		TEMP_RefRT.gameObject.SetActive (false);
		StartCoroutine(IconAnimationCoroutine(TEMP_IconAnimationRT, TEMP_RefRT.gameObject, scaleIconAnimation));
	}

	/// <summary>
	/// After 0.1 seconds, the scale eases toward scaleIconAnimation + 0.5, closing part of the gap
	/// every frame, until it passes +0.49. It then shrinks by a step proportional to (1 + scale)
	/// until it reaches 1. For example, at 60 fps the first grow step from 2 is (2.5 - 2) * 4 * 5 /
	/// 60 ≈ 0.17. Clearing iconAnimationRunning skips straight to cleanup.
	/// </summary>
	IEnumerator IconAnimationCoroutine(RectTransform newRT, GameObject objReference, float newSizeTarget) {

		yield return new WaitForSeconds(0.10f);

		iconAnimationRunning = true;
			
		while (newSizeTarget < scaleIconAnimation + 0.49f && iconAnimationRunning == true) {

			newSizeTarget += ((scaleIconAnimation + 0.5f) - newSizeTarget) * 4f * speedIconAnimation * Time.deltaTime;
			newRT.localScale = new Vector3(newSizeTarget, newSizeTarget, newSizeTarget);
			yield return null;

		}

		while (newSizeTarget > 1f && iconAnimationRunning == true) {

			newSizeTarget -= (1f + newSizeTarget) * speedIconAnimation * Time.deltaTime;
			newRT.localScale = new Vector3(newSizeTarget, newSizeTarget,newSizeTarget);
			yield return null;

		}

		iconAnimationRunning = false;
		Destroy (newRT.gameObject);
		objReference.SetActive(true);

		yield return null;
	}









	/// <summary>
	/// Shows the premium currency packs over an otherwise empty menu and sets the back button so it
	/// leaves this screen.
	/// </summary>
	public void ShowCurrencyPremiumStoreScreen(){

		MasterController.instance.MenuButtonBack.SetOtherScreenOn ();
		TurnOffScreensAndModels ();
		CurrencyPremiumScreen.SetActive (true);
		CurrencyPremiumScreen.GetComponent<CurrencyPremiumScreen>().SetCurrencyPacks ();
	}

	public void UpdateStatsScreenLevelText(int newLevel){
		
		menuBarController.UpdateLevelQuantityTyping (newLevel);

	}

	public void CallScrollRectWeaponsAdjust(float newPositionX){

		menuStoreScreen.CallScrollRectWeaponsAdjust (newPositionX);

	}

	public void CallScrollRectItemsAdjust(float newPositionX){

	}

	public int GetWeaponIndexSorted(int elementIndex){
		return menuStoreScreen.GetWeaponIndexSorted (elementIndex);
	}

	public int GetItemIndexSorted(int elementIndex){
		return menuStoreItems.GetItemIndexSorted (elementIndex);
	}

	public void InstantiateEquipmentContainers(){
		menuEquipmentPopUp.InstantiateEquipmentContainers ();
	}


	float rectTransformWidth = 0f, equipmentPopUpElementWidth = 220f, marginBetweenElements = 10f, marginLeftAndRight = 25f, scrollRectComponentsSize = 0f;

	/// <summary>
	/// Sizes the horizontal content of one scroll rect from its element count. Each element takes a
	/// 220 width plus a 10 gap, and the ends add 25 each. For example, 4 elements give (220 + 10) *
	/// 4 + 50 = 970.
	/// </summary>
	public void SetScrollRectComponentsHorizontalSliderSize(int index, int elements){

		scrollRectComponentsSize = ((equipmentPopUpElementWidth + marginBetweenElements) * (elements)) + (2 * marginLeftAndRight) ;
		ScrollRectComponents[index].GetComponent<RectTransform> ().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, scrollRectComponentsSize );

	}

	public GameObject GetContainerObject(int index){
		return menuEquipmentPopUp.GetContainerObject (index);
	}

	public EquipmentContainer GetContainerScript(int index){
		return menuEquipmentPopUp.GetContainerScript (index);
	}

	/// <summary>
	/// Opens settings over an empty menu and reapplies the stored resolution in windowed mode. The
	/// dev buttons follow the cheat check only when a DevDebugger instance exists; otherwise they
	/// keep their current state.
	/// </summary>
	public void ShowSettingsMainPanel(){
		
		TurnOffScreensAndModels ();
		PanelSettingsActive (true);
		MasterController.instance.MenuSettingsController.ShowSettingsMainScreen ();
		MasterController.instance.MenuButtonBack.SetOtherScreenOn();

		Screen.SetResolution (UserConfigController.instance.GetWidthCurrent(), UserConfigController.instance.GetHeightCurrent(), false);

		if( DevDebugger.instance){
			if (DevDebugger.instance.CanCheat ()) {
				DevButtons.SetActive (true);
			} else {
				DevButtons.SetActive (false);
			}
		}

	}

	public void PanelSettingsActive(bool newState){
		MasterController.instance.MenuSettingsController.SetPanelActive (newState);
	}


	/// <summary>
	/// Plays a rewarded ad tied to a fixed pack key in the packs database; AdButtonTokenAction does
	/// the same with another key.
	/// </summary>
	public void AdButtonPremiumAction(){
		DebugOnEditor.Log ("AdButtonPremiumAction()");
		AdsController.instance.ShowRewardedAd (InventoryController.instance.packsDatabase.GetPack ("IdbAPHlkMznh"));
	}

	public void AdButtonTokenAction(){
		DebugOnEditor.Log ("AdButtonTokenAction()");
		AdsController.instance.ShowRewardedAd (InventoryController.instance.packsDatabase.GetPack ("dKp64ERzxKVw"));
	}

	/// <summary>
	/// Hides the character and highlights a random pack from the database, with the pop-up camera
	/// on.
	/// </summary>
	public void ShowItemByAdsPopUp(){

		ModelChar.SetActive (false);
		MasterController.instance.MenuButtonBack.ResetButtonBack ();
		MasterController.instance.MenuPopUpController.SetCameraActive (true);

		InventoryController.instance.PacksDatabaseHighlight(InventoryController.instance.packsDatabase.GetRandomPackKey(),
		true);
}

	public void ShowSpecialSalePopUp( CreateSpecialSale.ProductType newElementType, int newElementIndex, int newElementQuantity, int newElementDiscount ){

		ModelChar.SetActive (false);
		MasterController.instance.MenuButtonBack.ResetButtonBack ();
		MasterController.instance.MenuPopUpController.GetMenuSpecialSalePopUp().SetElement(newElementType, newElementIndex, newElementQuantity, newElementDiscount );

	}

	/// <summary>
	/// Loads the level-select scene once, passing on whether a mission should be picked
	/// automatically; playCalled blocks repeat presses during loading.
	/// </summary>
	public void ButtonPlay(bool autoSelect){

		if (playCalled == false) {
			playCalled = true;
			SoundController.instance.playDefaultPistolUI ();

			PlayerLevelController.instance.missionAutoSelect = autoSelect;
			FXLoadingAnimationController.instance.LoadNextScene ("MenuLevel", true);
		}

	}

	/// <summary>
	/// Loads the scene for the current mission with the same once-only guard as ButtonPlay.
	/// </summary>
	public void ButtonStartMission(){
		
		if (playCalled == false) {
			playCalled = true;
			SoundController.instance.playDefaultPistolUI ();

			FXLoadingAnimationController.instance.LoadNextScene (PlayerLevelController.instance.GetCurrentScene_New ());
		}

	}
		

	/// <summary>
	/// Toggles the drag-to-rotate input on the character and on both stores' models together.
	/// </summary>
	public void SetMenuRotateObjsActive(bool newState){

		menuRotateChar.SetBoxColliderActive (newState);
		menuStoreScreen.SetMenuRotateWeaponsActive (newState);
		menuStoreItems.SetMenuRotateWeaponsActive (newState);

	}

	/// <summary>
	/// The callback is kept by the confirmation pop-up and runs when the player confirms, as
	/// WeaponPurchaseSuccessfulConfirmation does.
	/// </summary>
	public void SetMenuPurchaseConfirmationPopUp(string newName, Sprite newIcon, System.Action newCallFunction){

		menuPurchaseConfirmationPopUp.SetPurchaseConfirmation (newName, newIcon, newCallFunction);

	}

	List<Camera> allEnabledCameras;

	/// <summary>
	/// Disables every camera that is enabled now and keeps the list. Disabled cameras are removed
	/// while walking backwards, so RemoveAt does not shift unvisited entries.
	/// </summary>
	public void TurnOffAllEnabledCameras(){

		//Turn off enabled only
		allEnabledCameras = FindObjectsOfType<Camera>().ToList();
		count = allEnabledCameras.Count;
		for (i = count - 1; i >= 0; i--) {
			if (allEnabledCameras [i].enabled == false) {
				allEnabledCameras.RemoveAt (i);
			}

		}

		count = allEnabledCameras.Count;
		for (i = 0; i < count; i++) {
			allEnabledCameras [i].enabled = false;
		}

	}

	/// <summary>
	/// Re-enables the cameras saved by the last TurnOffAllEnabledCameras, using its stored count.
	/// Before any such call count is 0, so nothing happens.
	/// </summary>
	public void TurnOnAllEnabledCameras(){
			for (i = 0; i < count; i++) {
				allEnabledCameras [i].enabled = true;
			}
	}

	/// <summary>
	/// Shows equipped weight against the limit for the current player level. The fill works out to
	/// weight divided by limit; for example, 30 of 120 gives 0.25.
	/// </summary>
	public void WeightUpdate(){

		float tempPlayerWeight = InventoryController.instance.GetWeightOfEquipped ();
		currentWeight.text = tempPlayerWeight.ToString() + " / " + PlayerLevelController.instance.weightGrade[ PlayerLevelController.instance.GetCurrentPlayerLevel()].ToString();  
		weightBarFill.fillAmount = ((tempPlayerWeight *100)/PlayerLevelController.instance.weightGrade[ PlayerLevelController.instance.GetCurrentPlayerLevel()])/100;
	}

	public void SaveButtonAction(){

		CloudSaveController.instance.SaveToCloud ();

	}

	public void LoadButtonAction(){

		CloudSaveController.instance.ShowLoadUI ();

	}

}
