/*
 * Builds a horizontal strip of premium-currency pack tiles inside a scroll content rect. The first
 * SetCurrencyPacks call spawns one tile per store pack, sizes the tiles square at 90% of the
 * content height, places them left to right and widens the content to fit. Later calls only
 * recentre the content and call SetValues again on each tile, which does nothing for tiles whose
 * price has already loaded.
 */
using System.Collections.Generic;
using UnityEngine;

public class CurrencyPremiumScreen : MonoBehaviour
{
    [SerializeField]
    private GameObject CurrencyPackPrefab;

    [SerializeField]
    private float border;
    [SerializeField]
    private float distance;
    [SerializeField]
    private float size;

    [Space(20)]
    [SerializeField]
    private GameObject ScrollRectCurrencyPack;
    [SerializeField]
    private float positionY = -8;
    [SerializeField]
    private bool isSpecialSale = false;
    [SerializeField]
    private UnityEngine.UI.Text freeDiamondsText;

    int i;
    int currencyPacksAmount;
    float rectTransformSizeX;
    float myHeightTemp;
    /// <summary>
    /// Set before spawning, so the build runs once per screen instance.
    /// </summary>
    private bool packsAreSet = false;
    private Vector3 position = Vector2.zero;
    GameObject CurrencyPackPrefabTemp;
    RectTransform myRectTransform;
    RectTransform currencyPackPrefabRT;
    Transform scrollRectCurrencyPackTransform;
    private List<CurrencyPremiumPack> currencyPremiumPacks = new List<CurrencyPremiumPack>();

    public void SetCurrencyPacks()
    {
        if (packsAreSet)
        {
            // rectTransformSizeX is the width computed on the first call, so this restores the
            // same starting scroll position.
            myRectTransform.localPosition = new Vector2(rectTransformSizeX / 2, 0);

            for (i = 0; i < currencyPacksAmount; i++)
            {
                currencyPremiumPacks[i].SetValues(i, isSpecialSale);
            }

            return;
        }

        packsAreSet = true;

        currencyPacksAmount = StoreController.instance.GetCurrencyPremiumPackLength();

        myRectTransform = ScrollRectCurrencyPack.GetComponent<RectTransform>();
        // On the first call rectTransformSizeX is still 0, so the width is zeroed before the
        // height is measured; the real width is set after the loop.
        myRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rectTransformSizeX);
        myHeightTemp = ScrollRectCurrencyPack.GetComponent<RectTransform>().rect.height;

        // Update values
        myHeightTemp = myHeightTemp - myHeightTemp * 0.1f;

        scrollRectCurrencyPackTransform = ScrollRectCurrencyPack.transform;

        for (i = 0; i < currencyPacksAmount; i++)
        {
            // Spawn object
            CurrencyPackPrefabTemp = Instantiate(CurrencyPackPrefab);
            currencyPackPrefabRT = CurrencyPackPrefabTemp.GetComponent<RectTransform>();

            // Set it parent
            currencyPackPrefabRT.SetParent(scrollRectCurrencyPackTransform);
            // The scale is reset because SetParent keeps world position by default and may leave
            // the tile scaled.
            currencyPackPrefabRT.localScale = Vector3.one;

            // Resize it
            currencyPackPrefabRT.sizeDelta = new Vector2(myHeightTemp, myHeightTemp);

            // Move it to the correct position
            position.x = border + distance * i + myHeightTemp * i;
            currencyPackPrefabRT.localPosition = new Vector2(position.x, 0);

            // Store
            currencyPremiumPacks.Add(CurrencyPackPrefabTemp.GetComponent<CurrencyPremiumPack>());

            // Set values
            currencyPremiumPacks[i].SetValues(i, isSpecialSale);
        }

        // Update the size of the ScrollRect
        rectTransformSizeX = (2 * border) + currencyPacksAmount * distance + (currencyPacksAmount * currencyPackPrefabRT.rect.size.x);

        // Resize
        myRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rectTransformSizeX);
        // Shifting by half the width (305 for 610) places the content's start in view.
        myRectTransform.localPosition = new Vector2(rectTransformSizeX / 2, 0);
    }
}
