/*
 * Shows free reward items in one column, with a button that plays a rewarded ad for the pending
 * pack. SetEquippableUI destroys the entries from the previous call, clones the template once per
 * item, stacks the clones top-down and sizes the content to fit. ButtonConfirm and Close both hide
 * this whole object, but only Close runs the pending events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuRewardEquippablePopUp : MonoBehaviour
{
    [SerializeField] private GameObject MyChild = null;
    [SerializeField] private GameObject equippableUIObj = null;
    [SerializeField] private RectTransform contentRT = null;
    [SerializeField] private Text title = null, buttonName = null;
    private int i, sepListCount;
    private const float border = 5;
    private Vector2 pivotOddTemp = new Vector2(0, 1), pivotPairTemp = new Vector2(1, 1);
    private Vector2 contentSizeDelta = Vector2.zero;
    private GameObject equippableUIObjTemp;
    private EquippableUI equippableUITemp;
    private Vector3 positionTemp;
    private List<EquippableUI> equippableUIList = new List<EquippableUI>();

    public void SetEquippableUI(List<StandardEquippableProperties> sepList)
    {
        MyChild.SetActive(true);
        sepListCount = sepList.Count;

        contentSizeDelta.y = 0;
        // Entries from the last call are destroyed first, so repeated calls do not pile up.
        for (i = 0; i < equippableUIList.Count; i++)
            Destroy(equippableUIList[i].gameObject);
        equippableUIList.Clear();
        for (i = 0; i < sepListCount; i++)
        {
            equippableUIObjTemp = Instantiate(equippableUIObj, contentRT);
            equippableUITemp = equippableUIObjTemp.GetComponent<EquippableUI>();
            equippableUIObjTemp.SetActive(true);
            equippableUIList.Add(equippableUITemp);

            positionTemp.x = 0;
            // Each entry sits one height plus border below the one before: with height 100, index
            // 2 lands at y = -105*2 - 5 = -215.
            positionTemp.y = (-equippableUITemp.equippableRT.rect.height - border) * i - border;
            positionTemp.z = 0;
            contentSizeDelta.y += equippableUITemp.equippableRT.rect.height + border;
            equippableUITemp.equippableRT.anchoredPosition3D = positionTemp;

            equippableUITemp.name.text = sepList[i].name;
            equippableUITemp.quantity.text = sepList[i].quantityTemp.ToString();
            equippableUITemp.icon.sprite = sepList[i].icon;
            equippableUITemp.icon.preserveAspect = true;
        }
        // The last entry gets a closing border: three entries of height 100 give a content height
        // of 3*105 + 5 = 320.
        contentSizeDelta.y += border;
        contentRT.sizeDelta = contentSizeDelta;

        equippableUIObj.SetActive(false);

        TextController.instance.TranslateAndWriteText(title, "titleItemForFree", TextController.ChangeCase.Upper);
        TextController.instance.TranslateAndWriteText(buttonName, "titleWatchVideo", TextController.ChangeCase.Upper);
    }

    public void ButtonConfirm()
    {
        // The ad is requested only when a rewarded pack key is pending; the pop-up hides either
        // way.
        if (InventoryController.instance.rewardedPackKeyTemp != null)
            AdsController.instance.ShowRewardedAd(InventoryController.instance.rewardedPackKeyTemp);

        gameObject.SetActive(false);
    }

    public void Close()
    {
        MasterController.instance.ExecuteEvents();

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Checks this object, which ButtonConfirm and Close turn off, not the child that
    /// SetEquippableUI turns on.
    /// </summary>
    public bool GetPopUpActive()
    {
        return gameObject.activeSelf;
    }

}
