/*
 * Forwards Action to the MenuWeaponSelected in this object's parents, looking it up once and
 * caching it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WeaponStoreButtonTutorial : MonoBehaviour
{
	#region Variables
	private MenuWeaponSelected menuWeaponSelected;
    #endregion

    #region Methods
	private void Action(){
		if(menuWeaponSelected == null)
			menuWeaponSelected = GetComponentInParent<MenuWeaponSelected> ();

		menuWeaponSelected.ActionWeapon ();
	}
	#endregion
}
