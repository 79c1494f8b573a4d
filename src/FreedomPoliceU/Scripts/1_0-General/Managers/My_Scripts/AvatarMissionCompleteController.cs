/*
 * Shows the mission-complete avatar holding a given weapon. Animate starts loading the gun model
 * from Resources in the background and at once fires the pose trigger for the weapon's bullet
 * type, falling back to the pistol pose. The gun appears in the slot only when loading ends.
 */
using System.Collections;
using UnityEngine;

public class AvatarMissionCompleteController : MonoBehaviour
{
    [SerializeField]
    Transform gunSlot;

    [SerializeField]
    Animator avatarAnimator;
    
    Transform gunTransform;
    GameObject gunObj;
    ResourceRequest resourceTemp;

    public void Animate(int weaponIndex)
    {
        StartCoroutine(LoadWeaponAsync(weaponIndex));

        switch (GunsController.instance.GetWeapon(weaponIndex).weaponBulletType)
        {
            case WeaponInventory.WeaponBulletType.Pistol:
                avatarAnimator.SetTrigger(AnimatorStrings.hash_t_PISTOL);
                break;
            case WeaponInventory.WeaponBulletType.Shotgun:
                avatarAnimator.SetTrigger(AnimatorStrings.hash_t_SHOTGUN);
                break;
            case WeaponInventory.WeaponBulletType.Rifle:
                avatarAnimator.SetTrigger(AnimatorStrings.hash_t_RIFLE);
                break;
            default:
                avatarAnimator.SetTrigger(AnimatorStrings.hash_t_PISTOL);
                break;
        }
    }

    IEnumerator LoadWeaponAsync(int weaponIndex)
    {
        string weaponPath = GunsController.instance.GetGunModelPath(weaponIndex);
        int layerUI = LayerMask.NameToLayer("UI");

        resourceTemp = Resources.LoadAsync(weaponPath);
        yield return resourceTemp;

        // The loaded model is parented under the gun slot with its local pose kept, and it and all
        // its children, inactive ones included, move to the UI layer.
        gunObj = (GameObject)Instantiate(resourceTemp.asset);
        gunTransform = gunObj.transform;
        gunTransform.SetParent(gunSlot, false);

        gunObj.AddComponent(typeof(DraveZo.MenuWeaponMaterial));
        foreach (Transform child in gunObj.GetComponentsInChildren<Transform>(true))
        {
            child.gameObject.layer = layerUI;
        }
    }
}
