/*
 * Shows a limited-time offer for one item or weapon after a configurable delay and handles buying
 * it with premium currency. SetElement stores the product and starts the delayed display. The
 * display coroutine works out the full and discounted prices and fills in the texts. ButtonBuy
 * spends priceFinal, and if the player can't afford it, switches to the currency store window
 * instead. GetPopUpActive, and so ClosePopUp, treat the main window's active state as the popup's
 * visibility.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MenuSpecialSalePopUp : MonoBehaviour
{
    /// <summary>
    /// Delay in seconds between SetElement and the popup appearing.
    /// </summary>
    [SerializeField]
    private float timeToShow;
    [Space(5)]
    [SerializeField]
    private GameObject MainWindow;
    [SerializeField]
    private GameObject CurrencyStoreWindow;
    [Space(5)]
    [SerializeField]
    private Image elementIcon;
    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text elementNameText;
    [SerializeField]
    private Text elementQuantityText;
    [SerializeField]
    private Text discountQuantityText;
    [SerializeField]
    private Text discountText;
    [SerializeField]
    private Text buttonNameText;
    [SerializeField]
    private Text buttonQuantityText;
    [SerializeField]
    private Text priceOnStoreText;
    [SerializeField]
    private Text currencyStoreMessage;

    private int priceFull;
    private int priceFinal;
    private int elementIndex;
    private int elementQuantity;
    private int elementDiscount;

    private float priceFinalTemp;
    private string nameTemp;

    private CreateSpecialSale.ProductType elementType;

    /// <summary>
    /// Stores the offer and schedules its display. Each call starts another coroutine, so calls
    /// made before the delay ends each show the window once.
    /// </summary>
    public void SetElement(CreateSpecialSale.ProductType newElementType, int newElementIndex, int newElementQuantity, int newElementDiscount)
    {
        elementType = newElementType;
        elementIndex = newElementIndex;
        elementQuantity = newElementQuantity;
        elementDiscount = newElementDiscount;
        OpenMainWindow(timeToShow);
    }

    public void MainWindowActive(bool newState)
    {
        MainWindow.SetActive(newState);
    }

    public void CurrencyStoreWindowActive(bool newState)
    {
        CurrencyStoreWindow.SetActive(newState);
    }

    public void OpenMainWindow(float newTimeToShow)
    {
        StartCoroutine(MainWindowCoroutine(newTimeToShow));
    }

    /// <summary>
    /// Waits, then shows the main window and computes prices from the product data. Any product
    /// type other than Item is handled as a weapon.
    /// </summary>
    private IEnumerator MainWindowCoroutine(float newTimeToShow)
    {
        yield return new WaitForSeconds(newTimeToShow);
        MasterController.instance.MenuPopUpController.SetCameraActive(true);
        MainWindowActive(true);
        CurrencyStoreWindowActive(false);
        switch (elementType)
        {
            case CreateSpecialSale.ProductType.Item:
                nameTemp = InventoryController.instance.items[elementIndex].tagName;
                TextController.instance.TranslateAndWriteText(elementNameText, nameTemp, TextController.ChangeCase.Upper);
                elementIcon.sprite = InventoryController.instance.items[elementIndex].icon;
                priceFull = InventoryController.instance.items[elementIndex].pricePremium * elementQuantity;
                // The discount amount is computed with integer division before the result is
                // stored as a float. For example, 150 at 33% gives 150*33/100 = 49, so the final
                // price is 101.
                priceFinalTemp = priceFull - (priceFull * elementDiscount / 100);
                break;
            case CreateSpecialSale.ProductType.Weapon:
            default:
                nameTemp = GunsController.instance.GetWeapon(elementIndex).Name;
                TextController.instance.WriteText(elementNameText, nameTemp);
                elementIcon.sprite = GunsController.instance.GetWeapon(elementIndex).weaponIcon;
                // Weapons are always sold one at a time, whatever quantity SetElement received.
                elementQuantity = 1;
                priceFull = GunsController.instance.GetWeapon(elementIndex).weaponPricePremium * elementQuantity;
                priceFinalTemp = priceFull - (priceFull * elementDiscount / 100);
                break;
        }
        SoundController.instance.playMenuPopUpPromotion();
        TextController.instance.TranslateAndWriteText(titleText, "titleSpecialSale");
        TextController.instance.WriteText(elementQuantityText, "×" + elementQuantity.ToString());
        TextController.instance.WriteText(discountQuantityText, elementDiscount.ToString() + "%");
        // The translated label is written first, and the next line appends ": " and the full price
        // to it, so this order must stay.
        TextController.instance.TranslateAndWriteText(priceOnStoreText, "titlePriceOnStore");
        TextController.instance.WriteText(priceOnStoreText, priceOnStoreText.text + ": " + priceFull.ToString());
        TextController.instance.TranslateAndWriteText(discountText, "titleDiscount");
        TextController.instance.TranslateAndWriteText(buttonNameText, "buttonSpend");
        // Truncated to the int that ButtonBuy compares against and charges.
        priceFinal = (int)priceFinalTemp;
        TextController.instance.WriteText(buttonQuantityText, priceFinal.ToString());
    }

    /// <summary>
    /// Replaces the main window with the premium currency store and refreshes its packs.
    /// </summary>
    private void OpenCurrencyStore()
    {
        MasterController.instance.MenuPopUpController.SetCameraActive(true);
        MainWindowActive(false);
        CurrencyStoreWindowActive(true);
        CurrencyStoreWindow.GetComponent<CurrencyPremiumScreen>().SetCurrencyPacks();
        TextController.instance.TranslateAndWriteText(currencyStoreMessage, "messageSpecialSaleCurrencyStore");
    }

    /// <summary>
    /// The currency check happens here before the purchase call. The button sound plays on every
    /// path: bought, failed or sent to the store.
    /// </summary>
    public void ButtonBuy()
    {
        if (InventoryController.instance.GetPremiumCurrencyAmount() >= priceFinal)
        {
            switch (elementType)
            {
                case CreateSpecialSale.ProductType.Item:
                    if (StoreController.instance.BuyItemWithPremiumCurrency(elementIndex, priceFinal, elementQuantity))
                    {
                        MasterController.instance.MenuUIController.ItemPurchaseSuccessful(elementIndex);
                        ActionBought();
                    }
                    else
                    {
                        ErrorMessageController.instance.ErrorMessageShow("Purchasing has failed");
                        ClosePopUp();
                    }
                    break;
                case CreateSpecialSale.ProductType.Weapon:
                default:
                    if (StoreController.instance.BuyWeaponWithPremiumCurrency(elementIndex, priceFinal))
                    {
                        MasterController.instance.MenuUIController.WeaponPurchaseSuccessful(elementIndex);
                        ActionBought();
                    }
                    else
                    {
                        ErrorMessageController.instance.ErrorMessageShow("Purchasing has failed");
                        ClosePopUp();
                    }
                    break;
            }
        }
        else
        {
            OpenCurrencyStore();
        }
        SoundController.instance.PlayMenuButton();
    }

    /// <summary>
    /// Does anything only while the main window is active. Unlike ActionBought, it also plays a
    /// sound and calls MasterController.ExecuteEvents.
    /// </summary>
    public void ClosePopUp()
    {
        if (GetPopUpActive())
        {
            MasterController.instance.MenuPopUpController.SetCameraActive(false);
            MainWindowActive(false);
            CurrencyStoreWindowActive(false);
            SoundController.instance.PlayMenuButton();
            MasterController.instance.ExecuteEvents();
        }
    }

    /// <summary>
    /// Hides both windows and the popup camera after a successful purchase, without the sound or
    /// event execution that ClosePopUp adds.
    /// </summary>
    private void ActionBought()
    {
        MasterController.instance.MenuPopUpController.SetCameraActive(false);
        MainWindowActive(false);
        CurrencyStoreWindowActive(false);
    }

    public bool GetPopUpActive()
    {
        return MainWindow.activeSelf;
    }

}
