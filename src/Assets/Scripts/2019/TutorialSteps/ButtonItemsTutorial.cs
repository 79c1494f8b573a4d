/*
 * Tutorial step whose Action switches the menu to its items tab.
 */
using UnityEngine;

public class ButtonItemsTutorial : MonoBehaviour
{
    void Action()
    {
        MasterController.instance.MenuUIController.TabItemsAction();
    }
}
