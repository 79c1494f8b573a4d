/*
 * Puts a main or special magazine model under this object and keeps its ammo in step with the
 * shot, game and UI controllers. Start clones the prefab given by the shot controller, registers
 * its MagazineController with the master controller, and retextures it with the saved skin. It
 * then reads clip size, clip count and reload time and passes them to that child. When no prefab
 * is given, the header counts bullets itself in bulletsRemaining, bulletsSpent and maxWeaponAmmo,
 * and reloads through a coroutine instead. Its public methods forward to the child only when a
 * model was cloned, so they rely on Start having run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MagazineHeader : MonoBehaviour
{
    public enum MagazineType
    {
        Main,
        Special
    }

    public MagazineType magazineType;

    /// <summary>
    /// Found by GetComponentInChildren at the end of Start, after the clone is parented, so it is
    /// null until Start finishes or when no child controller exists.
    /// </summary>
    MagazineController magazineChildScript;

    GameObject magazine;
    GameObject temp;

    int clipSize;
    int clips;

    int mainWeaponIndex;
    int specialWeaponIndex;

    /// <summary>
    /// Set as the local scale after parenting, because assigning transform.parent keeps world scale
    /// and would otherwise change the clone's local scale.
    /// </summary>
    Vector3 magazineScale = new Vector3(1, 1, 1);

    float delayForShoot;
    float reloadTime;

    bool usingSpecialWeapon;
    bool usingSelectedInEditor;
    bool usingSelectedInBuild;

    /// <summary>
    /// Only renderers whose shared material name contains this text receive the skin material; the
    /// others keep theirs.
    /// </summary>
    const string defaulMaterialName = "SimpleUnlit";

    /// <summary>
    /// bulletsRemaining and bulletsSpent are used only in the no-model path; maxWeaponAmmo is the
    /// special weapon's reserve, set to clipSize times clips at setup.
    /// </summary>
    int bulletsRemaining;
    int bulletsSpent;
    int maxWeaponAmmo;

    void Start()
    {
        switch (magazineType)
        {
            case MagazineType.Main:
                if (MasterController.instance.ShotController.GetMagazineMain() != null)
                {
                    magazine = Instantiate(MasterController.instance.ShotController.GetMagazineMain());

                    magazine.transform.parent = this.gameObject.transform;
                    magazine.transform.localPosition = Vector3.zero;
                    magazine.transform.localScale = magazineScale;

                    // Registers the clone's controller so code reaching it through the master
                    // controller works with this instance.
                    MasterController.instance.MainMagazineController = magazine.GetComponent<MagazineController>();

                    MeshRenderer[] magazineMeshRenderers = magazine.GetComponentsInChildren<MeshRenderer>();

                    int weaponIndex = MasterController.instance.AvailableWeapons.GetMainWeaponIndex();
                    WeaponInventory weaponInventory = GunsController.instance.GetWeapon(weaponIndex);
                    int skinIndex = DraveZo.SavedDataController.instance.saveDataOnJson.guns[weaponIndex].currentSkin;

                    // Loads the skin material from Resources on first use and caches it on the
                    // skin entry, so later magazines with the same skin skip the load.
                    if (weaponInventory.Skins[skinIndex].magazineSkin == null)
                    {
                        weaponInventory.Skins[skinIndex].magazineSkin = Resources.Load<Material>(GunsController.matMagazinePath + weaponInventory.Skins[skinIndex].magazineSkinName);
                    }

                    for (int i = 0; i < magazineMeshRenderers.Length; i++)
                        if (magazineMeshRenderers[i].sharedMaterial.name.Contains(defaulMaterialName))
                            magazineMeshRenderers[i].sharedMaterial = weaponInventory.Skins[skinIndex].magazineSkin;
                }

                break;

            case MagazineType.Special:
                // Special magazines are built only when the special weapon index is above zero;
                // otherwise magazine stays null and the header falls back to its own counters.
                if (MasterController.instance.AvailableWeapons.GetSpecialWeaponIndex() > 0)
                {
                    if (MasterController.instance.ShotController.GetMagazineSpecial() != null)
                    {
                        magazine = Instantiate(MasterController.instance.ShotController.GetMagazineSpecial());

                        magazine.transform.parent = this.gameObject.transform;
                        magazine.transform.localPosition = Vector3.zero;
                        magazine.transform.localScale = magazineScale;

                        MasterController.instance.SpecialMagazineController = magazine.GetComponent<MagazineController>();
                    }

                    if (magazine != null)
                    {
                        MeshRenderer[] magazineMeshRenderers = magazine.GetComponentsInChildren<MeshRenderer>();

                        int weaponIndex = MasterController.instance.AvailableWeapons.GetSpecialWeaponIndex();
                        WeaponInventory weaponInventory = GunsController.instance.GetWeapon(weaponIndex);
                        int skinIndex = DraveZo.SavedDataController.instance.saveDataOnJson.guns[weaponIndex].currentSkin;

                        if (weaponInventory.Skins[skinIndex].magazineSkin == null)
                        {
                            weaponInventory.Skins[skinIndex].magazineSkin = Resources.Load<Material>(GunsController.matMagazinePath + weaponInventory.Skins[skinIndex].magazineSkinName);
                        }

                        for (int i = 0; i < magazineMeshRenderers.Length; i++)
                            if (magazineMeshRenderers[i].sharedMaterial.name.Contains(defaulMaterialName))
                                magazineMeshRenderers[i].sharedMaterial = weaponInventory.Skins[skinIndex].magazineSkin;
                    }
                }

                break;
        }

        SetMagazineHeaderActive();

        magazineChildScript = GetComponentInChildren<MagazineController>();
    }
    
    public void ReloadImmediate()
    {
        if (magazine != null)
        {
            magazineChildScript.ReloadImmediate();
        }
        else
        {
            StartCoroutine(ReloadMagazineNull());
        }
    }

    public void Reload()
    {
        if (magazine != null)
        {
            magazineChildScript.Reload();
        }
        else
        {
            StartCoroutine(ReloadMagazineNull());
        }
    }

    public void CollectAmmo(int amount)
    {

    }

    IEnumerator ReloadMagazineNull()
    {
        yield return CoroutineUtil.WaitForRealSeconds(reloadTime);

        switch (magazineType)
        {
            case MagazineType.Main:
                // The main weapon just reports a full clip, and nothing is drawn from a reserve.
                MasterController.instance.GameController.SetCurrentAmmo(clipSize);
                break;

            case MagazineType.Special:
                // Refills only what was spent, capped by the reserve. For example, clipSize 10
                // with 3 clips gives a reserve of 30; after 4 shots, remaining is 6 and spent is
                // 4, so refill is 4, the reserve drops to 26 and remaining returns to 10. With
                // only 2 left in reserve, refill is 2 and remaining becomes 8.
                int refill = Mathf.Min(bulletsSpent, maxWeaponAmmo);
                maxWeaponAmmo -= refill;
                bulletsRemaining += refill;
                bulletsSpent = 0;

                MasterController.instance.GameController.SetCurrentAmmo(bulletsRemaining);
                MasterController.instance.UIController.SetMaxWeaponAmmoText(maxWeaponAmmo.ToString());
                break;
        }
    }

    public void CancelReload()
    {
        if (magazine != null)
        {
            magazineChildScript.CancelReload();
        }
    }

    public void CancelReloadAnimation()
    {

    }

    public void SpendShot()
    {
        if (magazine != null)
        {
            magazineChildScript.Shoot();
        }
        else
        {
            // At zero bullets the shot is ignored, so the counters never go negative.
            if (bulletsRemaining > 0)
            {
                --bulletsRemaining;
                ++bulletsSpent;
            }
        }
    }

    public void SetActiveChild(bool newState)
    {
        if (magazine != null)
        {
            magazineChildScript.SetMagazineActive(newState);
        }
    }

    public bool GetWeaponIsReady()
    {
        // With no child controller, the weapon always counts as ready.
        return magazineChildScript == null || magazineChildScript.GetWeaponIsReady();
    }

    void SetMagazineHeaderActive()
    {
        // Reads the current weapon state before configuring; in the shot controller calls below,
        // index 0 selects the main weapon settings and 1 the special ones.
        usingSpecialWeapon = MasterController.instance.ShotController.GetUsingSpecialWeapon();
        mainWeaponIndex = MasterController.instance.AvailableWeapons.GetMainWeaponIndex();
        specialWeaponIndex = MasterController.instance.AvailableWeapons.GetSpecialWeaponIndex();
        switch (magazineType)
        {
            case MagazineType.Main:
                clipSize = MasterController.instance.ShotController.GetClipSize(0);
                delayForShoot = MasterController.instance.ShotController.GetDelayForShoot(0);
                reloadTime = MasterController.instance.ShotController.GetReloadTime(0);

                if (magazine != null)
                {
                    // The first argument makes the main magazine active only while the special
                    // weapon is not in use; the special magazine gets the opposite value.
                    GetComponentInChildren<MagazineController>().FirstSetActiveBullets(!usingSpecialWeapon, false, clipSize, 1, reloadTime, false);
                }
                else
                {
                    bulletsRemaining = clipSize;
                }
                break;

            case MagazineType.Special:
                if (MasterController.instance.AvailableWeapons.GetSpecialWeaponIndex() > 0)
                {
                    clipSize = MasterController.instance.ShotController.GetClipSize(1);
                    clips = MasterController.instance.ShotController.GetClips(1);
                    // The reserve is a full clip times the clip count, so 10 per clip and 3 clips
                    // gives 30.
                    maxWeaponAmmo = clipSize * clips;
                    delayForShoot = MasterController.instance.ShotController.GetDelayForShoot(1);
                    reloadTime = MasterController.instance.ShotController.GetReloadTime(1);

                    if (magazine != null)
                    {
                        GetComponentInChildren<MagazineController>().FirstSetActiveBullets(usingSpecialWeapon, true, clipSize, clips, reloadTime, false);
                    }
                    else
                    {
                        MasterController.instance.UIController.SetMaxWeaponAmmoText(maxWeaponAmmo.ToString());
                        bulletsRemaining = clipSize;
                    }
                }
                break;
        }

        // Only the header matching the weapon in use pushes its clip size to the game controller.
        // With no special weapon configured, clipSize stays 0, so a special header in use reports
        // 0.
        if (usingSpecialWeapon)
        {
            if (magazineType == MagazineType.Special)
                MasterController.instance.GameController.SetCurrentAmmo(clipSize);
        }
        else if (magazineType == MagazineType.Main)
            MasterController.instance.GameController.SetCurrentAmmo(clipSize);
            
    }

    public void OverrideActiveBullets(int newAmmo)
    {
        // Unity's object truth test also fails for a destroyed controller, so the call is skipped
        // in that case too.
        if (magazineChildScript)
            magazineChildScript.OverrideActiveBullets(newAmmo);
    }

    public void RefreshMagazineAnimatorSpeed() 
    {
        if(magazineChildScript)
        magazineChildScript.RefreshMagazineAnimatorSpeed();
    }
}
