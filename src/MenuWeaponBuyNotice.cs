using DraveZo;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls the pop-up window that appears every time a weapon is bought.
/// </summary>
public class MenuWeaponBuyNotice : MonoBehaviour {

    #region VARIABLES

    [SerializeField]
    private GameObject MyChild;

    [SerializeField]
    private Text weaponName;

    [SerializeField]
    private Text weaponPrice;

    [SerializeField]
    private Text reloadValue;

    [SerializeField]
    private Text damageValue;

    [SerializeField]
    private Text clipSizeValue;

    [SerializeField]
    private Text buttonText;

    [SerializeField]
    private Image weaponIcon;

    [SerializeField]
    private bool openConfirmationPopUp;

    private int i;

    private int index;

    private int currencyNormal;

    private string playerPrefsTemp;

    #endregion VARIABLES

    #region METHODS

    /// <summary>
    /// Opens the pop-up window that confirms that a weapon has been bought.
    /// </summary>
    public void OpenPopUp() {

			// The index is read once and kept, and ButtonAction later buys this same weapon, so
			// OpenPopUp must run before ButtonAction. The weapon is also marked as presented here,
			// before anything is shown.
			index = MasterController.instance.MenuUIController.GetWeaponBuyNoticeIndex();

      //Sets the presented var to true
      SavedDataController.instance.saveDataOnJson.guns[index].presented = true;

			MasterController.instance.MenuPopUpController.SetCameraActive (true);
			MyChild.SetActive (true);
			TextController.instance.WriteText (weaponName, GunsController.instance.GetWeapon (index).Name.ToUpper ());
			TextController.instance.WriteText (weaponPrice, GunsController.instance.GetWeapon (index).weaponPriceNormal.ToString ());
			// The stats come from the weapon's saved upgrade level, so currentUpgrade must be a
			// valid index into WeaponUpgrades.
			TextController.instance.WriteText (reloadValue, GunsController.instance.GetWeapon (index).WeaponUpgrades [SavedDataController.instance.saveDataOnJson.guns [index].currentUpgrade].reloadTime.ToString () + "s");
			TextController.instance.WriteText (damageValue, GunsController.instance.GetWeapon (index).WeaponUpgrades [SavedDataController.instance.saveDataOnJson.guns [index].currentUpgrade].normalBulletDamage.ToString ());
			TextController.instance.WriteText (clipSizeValue, GunsController.instance.GetWeapon (index).WeaponUpgrades [SavedDataController.instance.saveDataOnJson.guns [index].currentUpgrade].clipSize.ToString ());
			TextController.instance.TranslateAndWriteText (buttonText, "titleBuy", TextController.ChangeCase.Upper);
			weaponIcon.sprite = GunsController.instance.GetWeapon (index).weaponIcon;
    }

    /// <summary>
    /// Closes the pop-up window that confirms that a weapon has been bought.
    /// </summary>
    public void ClosePopUp() {
      // The guard keeps a second close from turning the camera off again and from running
      // ExecuteEvents again.
      if(GetPopUpActive()){
				MasterController.instance.MenuPopUpController.SetCameraActive (false);
        MyChild.SetActive(false);
				MasterController.instance.ExecuteEvents ();
      }
    }

    public void ButtonAction() {
			// The currency type is set before the product is activated, so the buy goes through in
			// normal currency.
			StoreController.instance.SetCurrencyType (StoreController.CurrencyType.Normal);
			MasterController.instance.MenuGameController.WeaponStoreActiveProduct (index, MenuGameController.ProductType.WeaponType);
      MasterController.instance.MenuUIController.SetFirstUpdateWeaponActive(true);

      // With the confirmation flag set, the purchase pop-up gets the same index. Otherwise the buy
      // happens right away. The pop-up hides either way, but unlike ClosePopUp this path does not
      // call ExecuteEvents.
      if (openConfirmationPopUp) {
				MasterController.instance.MenuUIController.PopUpPurchaseWeapon (true, index);
      }
      else {
				MasterController.instance.MenuGameController.BuyProduct ();
      }

      MasterController.instance.MenuPopUpController.SetCameraActive(false);
      MyChild.SetActive(false);
    }

    /// <summary> Clear the presented var from all weapons. </summary>
    public void ClearAllPresented() {

      // The bound is the sorted inventory length, not guns.Length, so the saved guns list needs at
      // least that many entries.
      for (i = 0; i < GunsController.instance.GetTotalInventoryLengthSorted(); i++) {

        SavedDataController.instance.saveDataOnJson.guns[i].presented = false;
      }
    }

    /// <summary> returns true if the child object is active </summary>
    /// <returns> returns true if the child object is active </returns>
    public bool GetPopUpActive() {
      return MyChild.activeSelf;
    }
    #endregion METHODS

}
