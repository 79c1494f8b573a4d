/*
 * Shows a pop-up offering a free item, either a given index and quantity or a random item. It
 * fills the icon, translated title, "+ quantity name" label and button text, and turns on the
 * pop-up camera. Closing through ClosePopUp also runs the master controller's pending events and
 * plays a click.
 */
using UnityEngine;
using UnityEngine.UI;
using DraveZo;

public class MenuItemByAds : MonoBehaviour
{
    #region Controllers/Attributes
    [SerializeField] private GameObject MyChild;
    [SerializeField] private Image itemIcon;
    [SerializeField] private Text itemName;
    [SerializeField] private Text title;
    [SerializeField] private Text buttonName;

    private int itemIndex, itemQuantity;
    private string itemNameTemp;

    #endregion

    #region Methods
    public void SetItem(int index, int quantity)
    {
        itemIndex = index;
        itemQuantity = quantity;
        ShowContent();
    }
    /// <summary>
    /// Random.Range with integers excludes the upper bound, so the pick lies between 1 and
    /// itemsCount - 2. With 6 items the result is 1 to 4.
    /// </summary>
    public void RandomizeItems(int rewardQuantity)
    {
        itemIndex = Random.Range(1, InventoryController.instance.itemsCount - 1);
        itemQuantity = rewardQuantity;
        ShowContent();
    }
    private void ShowContent()
    {
        MasterController.instance.MenuPopUpController.SetCameraActive(true);
        MyChild.SetActive(true);
        SoundController.instance.playMenuPopUpPromotion();
        TextController.instance.TranslateAndWriteText(title, "titleItemForFree", TextController.ChangeCase.Upper);
        itemIcon.sprite = InventoryController.instance.items[itemIndex].icon;
        itemNameTemp = InventoryController.instance.items[itemIndex].name;
        // The name must be translated into the label first, because the next line reads
        // itemName.text back to prefix it. A quantity of 3 gives "+ 3 " followed by the
        // upper-cased translated name.
        TextController.instance.TranslateAndWriteText(itemName, itemNameTemp, TextController.ChangeCase.Upper);
        TextController.instance.WriteText(itemName, "+ " + itemQuantity.ToString() + " " + itemName.text);
        TextController.instance.TranslateAndWriteText(buttonName, "titleGetYourItem", TextController.ChangeCase.Upper);
    }
    /// <summary>
    /// Hides the pop-up without running events or playing a sound, unlike ClosePopUp.
    /// </summary>
    public void HideContent()
    {
        MasterController.instance.MenuPopUpController.SetCameraActive(false);
        MyChild.SetActive(false);
    }
    public void ButtonGetItem()
    {
        SoundController.instance.PlayMenuButton();
    }
    /// <summary>
    /// Does nothing when the pop-up is already hidden, so pending events run only once per opening.
    /// </summary>
    public void ClosePopUp()
    {
        if (GetPopUpActive())
        {
            MasterController.instance.MenuPopUpController.SetCameraActive(false);
            MyChild.SetActive(false);
            MasterController.instance.ExecuteEvents();
            SoundController.instance.PlayMenuButton();
        }
    }
    public bool GetPopUpActive()
    {
        return MyChild.activeSelf;
    }
    #endregion
}
