/*
 * Relays a hit on one part of a boss to its controller, with damage read from the boss damage
 * value of the player's current weapon at its saved upgrade level and tagged with this part's
 * type.
 */
using UnityEngine;
using DraveZo;

public class BOSSBodyPart : MonoBehaviour
{
    public enum BodyPartType
    {
        Neutral,
        LeftRocketLauncher,
        RightRocketLauncher,
        Minigun,
        MinesHolder
    }

    [SerializeField]
    BOSSController myBossController;

    [SerializeField]
    BodyPartType bodyPartType;
    float calculation;

    public void Animate(RaycastHit hit)
    {
        int weaponIndex = 
            MasterController.instance.GameController.GetCurrentWeaponIndex();
        
        calculation = GunsController.instance.GetWeapon(weaponIndex).WeaponUpgrades[DraveZo.SavedDataController.instance.saveDataOnJson.guns[weaponIndex].currentUpgrade].normalBulletDamageBoss;

        myBossController.TakeShot(calculation, bodyPartType, hit);
    }
}
