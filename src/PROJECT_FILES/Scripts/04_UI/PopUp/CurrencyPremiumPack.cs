/*
 * Drives one premium-currency pack tile in the store. SetValues hides the tile's contents, shows a
 * loading animation and disables the button, then starts two StoreController coroutines that fetch
 * the pack size and price. The price callback marks the tile as set and reveals it, so the tile
 * becomes clickable only once its price is shown. ButtonAction buys the pack by the index and sale
 * flag stored in SetValues.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CurrencyPremiumPack : MonoBehaviour
{
    private int i;
    private int packIndex;
    private int packSizeTemp;
    private bool isSpecialSaleTemp;
    private bool setDone;
    private string packPriceTemp;
    private Button myButton;

    [SerializeField]
    private List<GameObject> ObjsToHide = new List<GameObject>();
    [SerializeField]
    private Text textPackSize;
    [SerializeField]
    private Text textButtonBuy;
    [SerializeField]
    private Text textExtras;
    [SerializeField]
    private GameObject loadingAnimation;

    private void Awake()
    {
        myButton = GetComponent<Button>();
    }

    public void ButtonAction()
    {
        StoreController.instance.BuyCurrencyPremiumPack(packIndex, isSpecialSaleTemp);
    }

    public void SetValues(int index, bool newIsSpecialSale)
    {
        // setDone turns true only in the price callback, so calls made before the price arrives
        // start fresh requests, and later calls do nothing.
        if (setDone)
            return;

        SetObjsToHide(false);

        packIndex = index;
        isSpecialSaleTemp = newIsSpecialSale;

        // The coroutines run on StoreController, not on this tile, so they keep going while the
        // tile is inactive.
        StoreController.instance.StartCoroutine(StoreController.instance.GetCurrencyPremiumPackSizeFromStore((int packSizeTemp) =>
        {
            TextController.instance.WriteText(textPackSize, packSizeTemp.ToString());
        }, index));

        StoreController.instance.StartCoroutine(StoreController.instance.GetCurrencyPremiumPackPriceFromStore((string packPriceTemp) =>
        {
            TextController.instance.WriteText(textButtonBuy, packPriceTemp);

            setDone = true;

            SetObjsToHide(true);
        }, index));
    }

    /// <summary>
    /// Contents and button move together while the loading animation does the opposite.
    /// </summary>
    private void SetObjsToHide(bool newState)
    {
        for (i = 0; i < ObjsToHide.Count; i++)
        {
            ObjsToHide[i].SetActive(newState);
        }

        loadingAnimation.SetActive(!newState);
        myButton.interactable = newState;
    }
}
