/*
 * Switches the menu to the items tab.
 */
using UnityEngine;

public class TabItemsTutorialAction : MonoBehaviour
{
    private void Action()
    {
        MasterController.instance.MenuUIController.TabItemsAction();
    }
}
