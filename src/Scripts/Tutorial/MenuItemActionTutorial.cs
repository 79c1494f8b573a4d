/*
 * Forwards an action to the MenuWeaponSelected in its parents, looking it up once and caching it.
 */
using UnityEngine;

public class MenuItemActionTutorial : MonoBehaviour {

	MenuWeaponSelected menuWeaponSelected;

    void Action()
	{
		if (menuWeaponSelected == null) {
			menuWeaponSelected = GetComponentInParent<MenuWeaponSelected> ();
		}
		menuWeaponSelected.ActionItem ();
	}
}
