/*
 * Builds a pop-up that shows one cloned tile per received item in a grid of limitX columns, then
 * sizes the window to the grid. SetEquippableUI fills the texts, wires the close button, clones
 * and places the tiles, and sizes the window, content and scroll view. The clones stay in
 * objTempList until ButtonConfirm destroys them, runs the pending events and hides the child.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuReceivedEquippablePopUp : MonoBehaviour
{
    [SerializeField] private GameObject MyChild = null;
    [SerializeField] private GameObject EquippableUIObj = null;
    [SerializeField] private RectTransform contentRT = null;
    [SerializeField] private RectTransform windowRT = null;
    [SerializeField] private RectTransform bgRT = null;
    [SerializeField] private float border = 5;
    [SerializeField] private ScrollRect scrollRect = null;
    [SerializeField] private Image blurDown = null;
    [SerializeField] private Image blurUp = null;
    [SerializeField] private int limitX = 3;
    [SerializeField] private Vector2 distance = new Vector2(20, 10);
    [SerializeField] private Text title = null;
    [SerializeField] private Text buttonCloseText = null;
    [SerializeField] private Button buttonClose = null;
    private int i, sepListCount;
    private int rows;
    private float contentSizeY = 0;
    private Vector2 windowSizeDelta = Vector2.zero;
    private Vector2 contentSizeDelta = Vector2.zero;
    private GameObject equippableUIObjTemp;
    private EquippableUI equippableUITemp;
    private Vector3 positionTemp;
    private Vector2 windowBorder;
    private Vector2 size, equippableSize;
    /// <summary>
    /// Clones live here until ButtonConfirm destroys them, so a second SetEquippableUI before a
    /// confirm adds to the tiles still on screen.
    /// </summary>
    private List<GameObject> objTempList = new List<GameObject>();


    public void SetEquippableUI(List<StandardEquippableProperties> sepList)
    {
        title.text = TextController.instance.TranslateAndChangeCase("titleYouGot", TextController.ChangeCase.Upper);
        buttonCloseText.text = TextController.instance.TranslateAndChangeCase("titleOk", TextController.ChangeCase.Upper);
        buttonClose.onClick.RemoveAllListeners();
        buttonClose.onClick.AddListener(() => ButtonConfirm());
        MyChild.SetActive(true);
        sepListCount = sepList.Count;

        // The template is forced to 150 by 150 and its tile rect is measured once; every position
        // and size below uses this width and height.
        EquippableUIObj.GetComponent<RectTransform>().sizeDelta = new Vector2(150, 150);
        windowBorder = new Vector2(10, 60);
        equippableUITemp = EquippableUIObj.GetComponent<EquippableUI>();
        equippableSize.x = equippableUITemp.equippableRT.rect.width;
        equippableSize.y = equippableUITemp.equippableRT.rect.height;
        rows = 0;

        for (i = 0; i < sepListCount; i++)
        {
            equippableUIObjTemp = Instantiate(EquippableUIObj, contentRT);
            objTempList.Add(equippableUIObjTemp);
            equippableUITemp = equippableUIObjTemp.GetComponent<EquippableUI>();

            // A new row starts at each multiple of limitX: with limitX 3, indices 0–2 are row 0,
            // 3–5 row 1 and 6–8 row 2.
            if (i > 0 && i % limitX == 0) rows++;
            if (i < limitX)
            {
                positionTemp.x = border + (equippableSize.x + distance.x) * i;
                positionTemp.y = -border;
            }
            else
            {
                // Column is i modulo limitX, and each row drops one tile height plus distance.y;
                // with border 5, distance (20,10) and a 150 tile, i 4 lands at (175, -165).
                positionTemp.x = border + (equippableSize.x + distance.x) * (i % limitX);
                positionTemp.y = -(border) - (distance.y * (rows)) - equippableUITemp.equippableRT.rect.height * rows;
            }
            positionTemp.z = 0;
            equippableUITemp.equippableRT.anchoredPosition3D = positionTemp;

            equippableUITemp.quantity.text = sepList[i].quantityTemp.ToString();
            equippableUITemp.icon.sprite = null;
            equippableUITemp.icon.sprite = sepList[i].icon;
            equippableUITemp.icon.preserveAspect = true;

            equippableUIObjTemp.SetActive(true);
        }

        // After the loop i equals the item count; one row fits exactly i tiles, so three tiles
        // give width 10+20+450+40 = 520 and height 150+10+120 = 280.
        if (i <= limitX)
        {
            size.x = border * 2 + windowBorder.x * 2 + equippableSize.x * i + distance.x * (i - 1);
            size.y = equippableSize.y + 2 * border + 2 * windowBorder.y;
            scrollRect.vertical = false;
            blurDown.enabled = false;
            blurUp.enabled = false;
        }
        else if (rows <= 2)
        {
            size.x = border * 2 + windowBorder.x * 2 + equippableSize.x * limitX + distance.x * (limitX - 1);
            size.y = (equippableSize.y) * (rows + 1) + (distance.y * rows) + 2 * border + 2 * windowBorder.y;
            scrollRect.vertical = false;
            blurDown.enabled = false;
            blurUp.enabled = false;
        }
        else
        {
            size.x = border * 2 + windowBorder.x * 2 + equippableSize.x * limitX + distance.x * (limitX - 1);
            size.y = (equippableSize.y + distance.y) * 2 + 2 * border + 2 * windowBorder.y + (equippableSize.y/2);
            scrollRect.vertical = true;
            blurDown.enabled = true;
            blurUp.enabled = true;
        }

        EquippableUIObj.SetActive(false);

        // Row count rounded up, since integer division already floors: 7 items with limitX 3 give
        // 3 rows and a content height of 10+450+20 = 480.
        int temp = (int)(Mathf.Floor(sepListCount / limitX));
        if ((sepListCount % limitX) != 0) temp++;
        contentSizeY = border * 2 + equippableSize.y * temp + distance.y * (temp - 1);

        windowSizeDelta.x = size.x;
        windowSizeDelta.y = size.y;
        windowRT.sizeDelta = windowSizeDelta;
        // With no items the formula gives border*2 minus distance.y, which is 0 with the defaults,
        // so the content keeps its previous size.
        if (contentSizeY > 0)
        {
            contentSizeDelta.y = contentSizeY;
            contentRT.sizeDelta = contentSizeDelta;
        }

        // A negative sizeDelta shrinks the scroll view relative to its anchors by windowBorder on
        // each side: 20 narrower and 120 shorter.
        scrollRect.GetComponent<RectTransform>().sizeDelta = new Vector2(-windowBorder.x * 2, -windowBorder.y * 2);
    }

    public void ButtonConfirm()
    {
        MasterController.instance.ExecuteEvents();
        if (DraveZo.MenuManager.instance) DraveZo.MenuManager.instance.RefreshTopBarValues();

        // Clones are destroyed from last to first, and the list is cleared so the next call starts
        // empty.
        for (int index = objTempList.Count - 1; index >= 0; index--)
            Destroy(objTempList[index]);
        objTempList.Clear();

        MyChild.SetActive(false);
    }

    public bool GetPopUpActive()
    {
        return MyChild.activeSelf;
    }

}
