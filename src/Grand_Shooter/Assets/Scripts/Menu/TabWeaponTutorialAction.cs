/*
 * Switches the menu to the weapon tab, passing 1.
 */
using UnityEngine;

public class TabWeaponTutorialAction : MonoBehaviour
{
    private void Action()
    {
        MasterController.instance.MenuUIController.TabWeaponAction(1);
    }
}
