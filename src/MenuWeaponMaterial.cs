/*
 * Applies a weapon skin material to every MeshRenderer under this object, either the skin saved as
 * current for that weapon or one passed in for preview. The weapon is found once, lazily, by
 * matching a piece of the object's name against the inventory weapon names, and the renderers are
 * cached at the same moment. A skin material is loaded from Resources the first time it is needed
 * and stored back on the weapon's skin entry, so later calls reuse it.
 */
using UnityEngine;

namespace DraveZo {
  public class MenuWeaponMaterial : MonoBehaviour {

		#region VARIABLES

    private MeshRenderer[] meshRenderers;

		private int weaponIndex;

    private string weaponNameSix;

    private bool weaponIndexSet;

    #endregion VARIABLES

		#region UNITY_METHODS

    /// <summary>
    /// Re-applies the saved skin each time the object is enabled, so a skin chosen while it was
    /// inactive is shown when it returns.
    /// </summary>
    private void OnEnable () {
    	ChangeSkin ();
    }

    #endregion UNITY_METHODS

    #region METHODS

    /// <summary> Change the material of the child according to the player current skin </summary>
    public void ChangeSkin () {

      SetWeaponIndex();

			if (GunsController.instance.GetWeapon(weaponIndex).Skins[SavedDataController.instance.saveDataOnJson.guns[weaponIndex].currentSkin].weaponSkin == null) {
				GunsController.instance.GetWeapon(weaponIndex).Skins[SavedDataController.instance.saveDataOnJson.guns[weaponIndex].currentSkin].weaponSkin = Resources.Load<Material>(GunsController.matGunPath + GunsController.instance.GetWeapon(weaponIndex).Skins[SavedDataController.instance.saveDataOnJson.guns[weaponIndex].currentSkin].weaponSkinName);
			}

			for (int i = 0; i < meshRenderers.Length; i++) {

				meshRenderers[i].sharedMaterial = GunsController.instance.GetWeapon(weaponIndex).Skins[SavedDataController.instance.saveDataOnJson.guns[weaponIndex].currentSkin].weaponSkin;
			}
    }

    private void SetWeaponIndex () {

      // The lookup and the renderer cache run only once, so renderers added under this object
      // later are never picked up.
      if (weaponIndexSet)
        return;

      weaponIndexSet = true;

      meshRenderers = gameObject.GetComponentsInChildren<MeshRenderer>();
      // Takes six characters starting at index 1, e.g. "xPistol 01" gives "Pistol", then removes
      // spaces; a name shorter than seven characters makes Substring throw
      // ArgumentOutOfRangeException.
      weaponNameSix = gameObject.name.Substring(1, 6);
      weaponNameSix = weaponNameSix.Replace(" ", string.Empty);

      for (int i = 0; i < GunsController.instance.weaponInventory.Count; i++) {

        string weaponName = GunsController.instance.GetWeapon(i).Name.Replace(" ", string.Empty);

        // The first weapon whose space-free name contains the fragment wins; if none matches,
        // weaponIndex stays 0 and is not searched again.
        if (weaponName.Contains(weaponNameSix)) {
          weaponIndex = i;
          return;
        }
      }
    }

    public void VisualizeSkin (int currentSkinIndexTemp) {

      SetWeaponIndex();

      if (GunsController.instance.GetWeapon(weaponIndex).Skins[currentSkinIndexTemp].weaponSkin == null)
      {
        GunsController.instance.GetWeapon(weaponIndex).Skins[currentSkinIndexTemp].weaponSkin = Resources.Load<Material>(GunsController.matGunPath + GunsController.instance.GetWeapon(weaponIndex).Skins[currentSkinIndexTemp].weaponSkinName);
      }

      for (int i = 0; i < meshRenderers.Length; i++) {
        meshRenderers[i].sharedMaterial = GunsController.instance.GetWeapon(weaponIndex).Skins[currentSkinIndexTemp].weaponSkin;
      }
    }

    #endregion METHODS
  }
}
