/*
 * Skin version of the purchase dialog. PopUpPurchaseSkin fills in the weapon icon and name, the
 * skin name, and the price and balance for the current currency type, then enables or disables the
 * confirm button depending on whether the player can afford the skin. Display goes through
 * SetPopUpAtive, the purchase through MenuGameController.BuySkin, and visibility is read from the
 * child object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DraveZo
{
    public class MenuPurchaseSkinPopUp : MonoBehaviour
    {
        [SerializeField]
        GameObject MyChild;

        [SerializeField]
        Image currencyImage;

        [SerializeField]
        Image backgroundObject;

        // Botón confirmar

        [SerializeField]
        Text confirmButtonText;

        [SerializeField]
        Text nameText;

        [SerializeField]
        Text skinNameText;

        [SerializeField]
        Button confirmButton;

        [SerializeField]
        Sprite currencyNormalSprite;

        [SerializeField]
        Sprite currencyPremiumSprite;

        /// <summary>
        /// Cost and balance are refreshed only when PopUpPurchaseSkin gets newState true; otherwise
        /// the affordability check reuses the last stored values.
        /// </summary>
        int skinCost;

        int currentBalanceAmount;

        private void Awake()
        {
        }

        public void SetPopUpAtive(bool newState)
        {
            MasterController.instance.MenuPopUpController.SetCameraActive(newState);

            MyChild.SetActive(newState);
        }

        /// <summary>
        /// Unlike MenuPurchasePopUp, this updates the skin name and the confirm button even when
        /// newState is false, using the cost and balance stored earlier.
        /// </summary>
        public void PopUpPurchaseSkin(bool newState, int weaponIndex, int skinIndex)
        {
            backgroundObject.sprite = GunsController.instance.GetWeapon(weaponIndex).weaponIcon;

            if (newState)
            {//Se reciben los datos del skin seleccionado
                TextController.instance.WriteText(nameText, GunsController.instance.GetWeapon(weaponIndex).Name.ToUpper());

                switch (StoreController.instance.GetCurrencyType())
                {
                    case StoreController.CurrencyType.Normal:

                        skinCost = GunsController.instance.GetWeapon(weaponIndex).Skins[skinIndex].priceNormal;
                        currentBalanceAmount = InventoryController.instance.GetNormalCurrencyAmount();
                        currencyImage.sprite = currencyNormalSprite;
                        break;

                    case StoreController.CurrencyType.Premium:

                        skinCost = GunsController.instance.GetWeapon(weaponIndex).Skins[skinIndex].pricePremium;
                        currentBalanceAmount = InventoryController.instance.GetPremiumCurrencyAmount();
                        currencyImage.sprite = currencyPremiumSprite;
                        break;
                }
            }
            TextController.instance.WriteText(skinNameText, GunsController.instance.GetWeapon(weaponIndex).Skins[skinIndex].name);

            // Both currencies disable the button when short: a balance of 300 against a price of
            // 450 gives a disabled button with the not-enough label, while 450 against 450 enables
            // it and appends the cost.
            if (currentBalanceAmount < skinCost)
            {
                confirmButton.interactable = false;
                TextController.instance.TranslateAndWriteText(confirmButtonText, "titleNotEnoughMoney", TextController.ChangeCase.Upper);
            }
            else
            {
                confirmButton.interactable = true;
                TextController.instance.TranslateAndWriteText(confirmButtonText, "titleSpend", TextController.ChangeCase.Upper);
                TextController.instance.WriteText(confirmButtonText, confirmButtonText.text + " " + skinCost.ToString("n0"));
            }
        }

        /// <summary>
        /// BuySkin runs before the pop-up is hidden; unlike ButtonCancel, this method does not
        /// check visibility.
        /// </summary>
        public void ButtonBuy()
        {
            MasterController.instance.MenuGameController.BuySkin();

            MasterController.instance.MenuUIController.HidePurchaseSkinPopUp();

            SoundController.instance.PlayMenuButton();
        }

        public void ButtonCancel()
        {
            if (GetPopUpActive())
            {
                MasterController.instance.MenuUIController.HidePurchaseSkinPopUp();

                SoundController.instance.PlayMenuButton();
            }
        }

        public bool GetPopUpActive()
        {
            return MyChild.activeSelf;
        }
    }
}
