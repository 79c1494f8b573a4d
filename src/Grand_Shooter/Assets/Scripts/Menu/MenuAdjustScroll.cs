/*
 * Builds a horizontal strip of shop buttons, either one per weapon or one per undamaged item,
 * sorts them by premium price, sizes the strip to fit them and lays them out left to right.
 * SetScrollWidth is the entry point: it fills elements, copies and sorts them into elementsSorted,
 * then calls RepositionElements, which places each button and records the sorted positions in
 * indexElementsSorted. After that, RepositionScroll slides the strip so a chosen button is
 * centred, and the Next/Previous methods move a shared cursor, indexTemp, through the sorted
 * buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DraveZo;

public class MenuAdjustScroll : MonoBehaviour
{
    public enum ElementSelectedType
    {
        Weapon,
        Item
    }

    #region Controllers/Attributes
    /// <summary>
    /// Chooses which inventory SetScrollWidth reads from and how many padding entries
    /// SetIndexElementsSorted adds.
    /// </summary>
    [SerializeField] private ElementSelectedType elementSelectedType;
    [SerializeField] private GameObject MenuWeaponSelectedPrefab;
    [SerializeField] private float border;
    [SerializeField] private float distance;
    [SerializeField] private int tutorialFakeTargetIndex;

    private float elementsTotalWidth;
    /// <summary>
    /// Taken from the first sorted button and used as the spacing step for every button, so the
    /// layout assumes all buttons are the same width.
    /// </summary>
    private float elementWidth;
    private float positionX, positionXTemp, positionXPercentage;
    /// <summary>
    /// Shared loop counter and scratch values used by several methods. indexTemp is the current
    /// cursor into the sorted buttons.
    /// </summary>
    private int i, indexTemp, elementsSortedCount, elementsLength, intTemp;
    private const int weaponStoreStartIndex = 0;
    private const int itemStoreStartIndex = 1;

    private RectTransform myScrollRect;
    private GameObject MenuWeaponSelectedTemp;

    /// <summary>
    /// Lookup from creation order to sorted position, with one (Item) or two (Weapon) leading zero
    /// entries before the real values.
    /// </summary>
    private List<int> indexElementsSorted = new List<int>();

    private List<RectTransform> elementsSorted = new List<RectTransform>();
    private List<MenuWeaponSelected> elementsSortedMWS = new List<MenuWeaponSelected>();
    private List<RectTransform> elements = new List<RectTransform>();

    #endregion

    #region Methods
    public List<RectTransform> ElementsSorted { get { return elementsSorted; } }

    private void Awake()
    {
        
    }

    /// <summary>
    /// Creates one button per weapon slot, passing the slot number i to the button. Only the first
    /// weapon's button gets the store tutorial component.
    /// </summary>
    public void InstantiateScrollWeapons()
    {
        elements.Clear();
        intTemp = GunsController.instance.GetTotalInventoryLength();
        for (i = 0; i < intTemp; i++)
        {
            elements.Add(new RectTransform());
            MenuWeaponSelectedTemp = Instantiate(MenuWeaponSelectedPrefab, transform);
            MenuWeaponSelectedTemp.GetComponent<MenuWeaponSelected>().SetButton(i, MenuWeaponSelected.ButtonType.WeaponButton);
            elements[i] = MenuWeaponSelectedTemp.GetComponent<RectTransform>();

            if (i == 0)
                elements[0].gameObject.AddComponent<WeaponStoreButtonTutorial>();
        }
    }
    /// <summary>
    /// Starts at inventory index 1 and skips damaged items, so the list can be shorter than
    /// itemsCount and list positions need not match item indices.
    /// </summary>
    private void InstantiateScrollItems()
    {
        elements.Clear();

        intTemp = InventoryController.instance.itemsCount;
        for (i = 1; i < intTemp; i++)
        {
            if (!InventoryController.instance.GetItem(i).damagedItem)
            {
                elements.Add(new RectTransform());
                MenuWeaponSelectedTemp = Instantiate(MenuWeaponSelectedPrefab, transform);
                MenuWeaponSelectedTemp.GetComponent<MenuWeaponSelected>().SetButton(i, MenuWeaponSelected.ButtonType.ItemButton);
                elements[elements.Count - 1] = MenuWeaponSelectedTemp.GetComponent<RectTransform>();

                // If item 1 is not damaged it is the first button added, so elements[0] is that
                // item's button.
                if (i == 1)
                    elements[0].gameObject.AddComponent<MenuItemActionTutorial>();
            }
            
        }
    }
    /// <summary>
    /// The strip's width is the sum of button widths plus a gap between each pair of neighbours and
    /// a border on both sides. For example, 3 buttons 200 wide with distance 20 and border 50 give
    /// 600 + 40 + 100 = 740.
    /// </summary>
    public void SetScrollWidth()
    {
        myScrollRect = GetComponent<RectTransform>();

        switch (elementSelectedType)
        {
            case ElementSelectedType.Weapon:
                InstantiateScrollWeapons();
                break;
            case ElementSelectedType.Item:
                InstantiateScrollItems();
                break;
        }

        // Sort List
        elementsLength = elements.Count;
        for (i = 0; i < elementsLength; i++)
        {
            elementsSorted.Add(elements[i]);
        }

        elementsSortedCount = elementsSorted.Count;
        if (elementsSortedCount > 0)
            elementsSorted.Sort((a, b) => a.GetComponent<MenuWeaponSelected>().GetPriceInPremiumCurrency().CompareTo(b.GetComponent<MenuWeaponSelected>().GetPriceInPremiumCurrency()));

        if (elementsSortedCount > 0)
            elementWidth = elementsSorted[0].rect.width;
        for (i = 0; i < elementsSortedCount; i++)
        {
            elementsTotalWidth += elementsSorted[i].rect.width;
            elementsSortedMWS.Add(elementsSorted[i].GetComponent<MenuWeaponSelected>());
        }

        myScrollRect.sizeDelta = new Vector2(elementsTotalWidth + (distance * (elementsSorted.Count - 1)) + border * 2, myScrollRect.rect.height);
        RepositionElements();
    }
    /// <summary>
    /// Puts button i at border + i × (distance + elementWidth). With border 50, distance 20 and
    /// width 200, button 2 sits at 490. Each button is told its sorted index, and the lookup is
    /// rebuilt afterwards because it reads those indices back.
    /// </summary>
    private void RepositionElements()
    {
        for (i = 0; i < elementsSortedCount; i++)
        {
            positionX = border + (distance * i) + (elementWidth * i);
            elementsSorted[i].localPosition = new Vector3(positionX, 0, 0);
            elementsSortedMWS[i].SetIndexSorted(i);
        }
        SetIndexElementsSorted();
    }
    /// <summary>
    /// Stops any slide still running so two coroutines never fight over the position. The target is
    /// negated so that the strip moves left. The half width centres the button: for newPosition 490
    /// and width 200, the target is -590.
    /// </summary>
    public void RepositionScroll(float newPosition)
    {
        StopAllCoroutines();
        positionX = -(newPosition + (elementWidth / 2));
        StartCoroutine(RepositionAnimation());
    }
    /// <summary>
    /// Each frame the strip moves 20% of the remaining gap. It stops once it is within 1% of the
    /// target, then snaps to the target exactly. Moving left toward -590, the loop runs while x
    /// &gt; -584.1.
    /// </summary>
    IEnumerator RepositionAnimation()
    {
        positionXTemp = GetComponent<RectTransform>().localPosition.x;
        if (positionXTemp > positionX)
        {
            positionXPercentage = (positionX * 0.99f);
            while (positionXTemp > positionXPercentage)
            {
                positionXTemp += (positionX - positionXTemp) * 0.2f;
                myScrollRect.localPosition = new Vector3(positionXTemp, 0, 0);
                yield return null;
            }
        }
        else
        {
            positionXPercentage = (positionX * 1.01f);
            while (positionXTemp < positionXPercentage)
            {
                positionXTemp += (positionX - positionXTemp) * 0.2f;
                myScrollRect.localPosition = new Vector3(positionXTemp, 0, 0);
                yield return null;
            }
        }
        myScrollRect.localPosition = new Vector3(positionX, 0, 0);
    }

    /// <summary>
    /// Clamped to the last sorted button. The index refers to sorted order, not inventory order.
    /// </summary>
    public void NextWeapon()
    {
        if (indexTemp < elementsSortedCount - 1)
        {
            indexTemp += 1;
            ActionWeapon(indexTemp);
        }
    }
    public void PreviousWeapon()
    {
        if (indexTemp > 0)
        {
            indexTemp -= 1;
            ActionWeapon(indexTemp);
        }
    }
    public void NextItem()
    {
        if (indexTemp < elementsSortedCount - 1)
        {
            indexTemp += 1;
            ActionItem(indexTemp);
        }
    }
    public void PreviousItem()
    {
        if (indexTemp > 0)
        {
            indexTemp -= 1;
            ActionItem(indexTemp);
        }
    }
    /// <summary>
    /// Lets a button tap move the cursor so that Next/Previous continue from it. The value is not
    /// range-checked here.
    /// </summary>
    public void UpdateIndex(int newIndex)
    {
        indexTemp = newIndex;
    }
    public void ActionWeapon(int weaponIndex)
    {
        elementsSortedMWS[weaponIndex].ActionWeapon();

    }
    public void ActionItem(int itemIndex)
    {
        elementsSortedMWS[itemIndex].ActionItem();
    }
    /// <summary>
    /// Entry k+1 (Item) or k+2 (Weapon) holds the sorted position of the k-th created button. This
    /// method must run after every button's SetIndexSorted call.
    /// </summary>
    private void SetIndexElementsSorted()
    {
        switch (elementSelectedType)
        {
            case ElementSelectedType.Item:
                indexElementsSorted.Add(0);
                break;
            case ElementSelectedType.Weapon:
                indexElementsSorted.Add(0);
                indexElementsSorted.Add(0);
                break;
        }
        
        for (i = 0; i < elementsLength; i++)
        {
            indexElementsSorted.Add(elements[i].GetComponent<MenuWeaponSelected>().GetIndexSorted());
        }
    }
    public int GetIndexElementsSorted(int elementIndex)
    {
        return indexElementsSorted[elementIndex];
    }
    /// <summary>
    /// newSortedIndex is one-based: 1 refers to the first, cheapest sorted button.
    /// </summary>
    public void UpdateSortedButton(int newSortedIndex, int newProductIndex, MenuWeaponSelected.ButtonType newButtonType)
    {
		elementsSortedMWS[newSortedIndex-1].SetButton(newProductIndex, newButtonType);
    }
    #endregion
}
