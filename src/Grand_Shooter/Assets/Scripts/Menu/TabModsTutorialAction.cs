/*
 * Switches the menu to the mods tab and unlocks the inventory slots.
 */
using UnityEngine;

public class TabModsTutorialAction : MonoBehaviour
{
    public void Action()
    {     
        MasterController.instance.MenuUIController.TabModsAction();
		MasterController.instance.MenuUIController.GetMenuInventoryScreen.UnlockInventorySlots();
    }
}
