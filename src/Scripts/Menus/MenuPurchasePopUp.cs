/*
 * Fills and shows the store's purchase dialog for a weapon or an inventory item. Each
 * PopUpPurchase call sets the icon; when newState is true it also sets the name and the price for
 * the store's current currency type. SetPopUpPurchaseScreenElements then shows the balance, the
 * cost and the balance after purchase, and styles the dialog for that currency. ButtonBuy asks
 * MenuGameController to buy and MenuUIController to hide the dialog; ButtonCancel only hides it,
 * and only while it is visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPurchasePopUp : MonoBehaviour
{ 
    // Canvas
    [SerializeField]
    GameObject MyChild;

    // Apariencia
    [SerializeField]
    Image background;

    [SerializeField]
    Image detail1;

    [SerializeField]
    Image detail2;

    [SerializeField]
    Image backgroundObject;

    [SerializeField]
    Image currencyImage;

    // Primera fila
    [SerializeField]
    Text currentBalanceText;

    // Segunda fila
    [SerializeField]
    Text costText;

    // Tercera fila
    [SerializeField]
    Text newBalanceText;

    [SerializeField]
    Text confirmButtonText;

    [SerializeField]
    Color normalColorBG;

    [SerializeField]
    Color normalColorDetail;

    [SerializeField]
    Color premiumColorBG;

    [SerializeField]
    Color premiumColorDetail;

    // Name
    [SerializeField]
    Text nameText;

    // Botón confirmar
    [SerializeField]
    Button confirmButton;

    [SerializeField]
    Sprite currencyNormalSprite;

    [SerializeField]
    Sprite currencyPremiumSprite;

    /// <summary>
    /// Price of the shown product in the current currency, for items as well as weapons; it is only
    /// set when newState is true, so otherwise it keeps the previous product's price.
    /// </summary>
    int weaponCost;

    /// <summary>
    /// Balance in the current currency, reread by each SetPopUpPurchaseScreenElements call.
    /// </summary>
    int currentBalanceAmount;

    /// <summary>
    /// Switches the shared pop-up camera and blocker along with this dialog's own child;
    /// GetPopUpActive reads only the child.
    /// </summary>
    public void SetPopUpAtive(bool newState)
    {
        MasterController.instance.MenuPopUpController.SetCameraActive(newState);

        MyChild.SetActive(newState);
    }

    /// <summary>
    /// The icon is replaced even when newState is false; the name and price are refreshed only when
    /// it is true.
    /// </summary>
    public void PopUpPurchaseWeapon(bool newState, int weaponIndex)
    {
        backgroundObject.sprite = GunsController.instance.GetWeapon(weaponIndex).weaponIcon;

        if (newState)
        {//Se reciben los datos del arma seleccionada
            TextController.instance.WriteText(nameText, GunsController.instance.GetWeapon(weaponIndex).Name.ToUpper());

            // The currency type stored in StoreController picks which price applies; a value
            // outside these two cases leaves weaponCost unchanged.
            switch (StoreController.instance.GetCurrencyType())
            {
                case StoreController.CurrencyType.Normal:
                    weaponCost = StoreController.instance.GetWeaponPriceInNormalCurrency(weaponIndex);
                    break;
                case StoreController.CurrencyType.Premium:
                    weaponCost = StoreController.instance.GetWeaponPriceInPremiumCurrency(weaponIndex);
                    break;
            }

            SetPopUpPurchaseScreenElements();
        }
    }

    public void PopUpPurchaseItem(bool newState, int itemIndex)
    {
        backgroundObject.sprite = InventoryController.instance.items[itemIndex].icon;

        if (newState)
        {//Se reciben los datos del item seleccionado
            TextController.instance.WriteText(nameText, InventoryController.instance.items[itemIndex].name);

            switch (StoreController.instance.GetCurrencyType())
            {
                case StoreController.CurrencyType.Normal:
                    weaponCost = InventoryController.instance.items[itemIndex].priceNormal;
                    break;
                case StoreController.CurrencyType.Premium:
                    weaponCost = InventoryController.instance.items[itemIndex].pricePremium;
                    break;
            }
            SetPopUpPurchaseScreenElements();
        }
    }

    /// <summary>
    /// Both branches show the balance after purchase, which goes negative when funds fall short: a
    /// balance of 500 against a cost of 800 shows -300 in red.
    /// </summary>
    void SetPopUpPurchaseScreenElements()
    {
        switch (StoreController.instance.GetCurrencyType())
        {
            case StoreController.CurrencyType.Normal://Compra una mejora, item o arma con currency normal
                currentBalanceAmount = InventoryController.instance.GetNormalCurrencyAmount();

                TextController.instance.WriteText(currentBalanceText, currentBalanceAmount.ToString("n0"));

                background.color = normalColorBG;
                detail1.color = normalColorDetail;
                detail2.color = normalColorDetail;

                currencyImage.sprite = currencyNormalSprite;

                TextController.instance.WriteText(costText, weaponCost.ToString("n0"));

                // With normal currency, a short balance disables the confirm button, and its label
                // becomes the translated not-enough text.
                if (currentBalanceAmount < weaponCost)
                {
                    confirmButton.interactable = false;
                    TextController.instance.TranslateAndWriteText(confirmButtonText, "titleNotEnoughMoney", TextController.ChangeCase.Upper);
                    newBalanceText.color = Color.red;                   //Muestra en rojo cuando no alcanza
                }
                else
                {
                    confirmButton.interactable = true;
                    TextController.instance.TranslateAndWriteText(confirmButtonText, "titleSpend", TextController.ChangeCase.Upper);
                    // The translation is written first and the cost is then appended to that text,
                    // grouped by thousands with no decimals ("n0"): a cost of 1200 adds " 1,200"
                    // under a culture that uses commas.
                    TextController.instance.WriteText(confirmButtonText, confirmButtonText.text + " " + weaponCost.ToString("n0"));
                    newBalanceText.color = Color.white;
                }//Muestra en blanco cuando si alcanza
                TextController.instance.WriteText(newBalanceText, (currentBalanceAmount - weaponCost).ToString("n0"));
                break;


            case StoreController.CurrencyType.Premium://Compra una mejora, item o arma con currency premium

                currentBalanceAmount = InventoryController.instance.GetPremiumCurrencyAmount();

                TextController.instance.WriteText(currentBalanceText, currentBalanceAmount.ToString("n0"));

                background.color = premiumColorBG;
                detail1.color = premiumColorDetail;
                detail2.color = premiumColorDetail;

                currencyImage.sprite = currencyPremiumSprite;

                TextController.instance.WriteText(costText, weaponCost.ToString("n0"));

                // Unlike the normal-currency branch, the confirm button stays interactable here
                // even when the balance is short; only the label and the red balance text signal
                // it.
                if (currentBalanceAmount < weaponCost)
                {
                    confirmButton.interactable = true;
                    TextController.instance.TranslateAndWriteText(confirmButtonText, "titleNotEnoughMoney", TextController.ChangeCase.Upper);
                    newBalanceText.color = Color.red;                   //Muestra en rojo cuando no alcanza
                }
                else
                {
                    confirmButton.interactable = true;
                    TextController.instance.TranslateAndWriteText(confirmButtonText, "titleSpend", TextController.ChangeCase.Upper);
                    TextController.instance.WriteText(confirmButtonText, confirmButtonText.text + " " + weaponCost.ToString("n0"));
                    newBalanceText.color = Color.white;
                    //Muestra en blanco cuando si alcanza
                }
                    TextController.instance.WriteText(newBalanceText, (currentBalanceAmount - weaponCost).ToString("n0"));
                break;
        }
    }

    /// <summary>
    /// The purchase runs before the dialog is hidden; there is no visibility check, so
    /// AIPopUpsInteraction checks GetPopUpActive before calling this.
    /// </summary>
    public void ButtonBuy()
    {
        MasterController.instance.MenuGameController.BuyProduct();

        MasterController.instance.MenuUIController.HidePurchasePopUp();

        SoundController.instance.PlayMenuButton();
    }

    public void ButtonCancel()
    {
        if(GetPopUpActive())
        {
            MasterController.instance.MenuUIController.HidePurchasePopUp();

            SoundController.instance.PlayMenuButton();
        }
    }

    /// <summary>
    /// Visibility comes from MyChild alone, so it reflects this dialog's last SetPopUpAtive call,
    /// not the shared camera state.
    /// </summary>
    public bool GetPopUpActive()
    {
        return MyChild.activeSelf;
    }
}
