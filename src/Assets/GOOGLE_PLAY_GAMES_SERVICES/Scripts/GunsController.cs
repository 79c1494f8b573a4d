/*
 * Holds the game's weapon catalogue and loads each weapon's gun and magazine prefabs from
 * Resources on demand. It also builds a second list of the same weapon objects ordered by premium
 * price, and puts weapons into menu slots. Each WeaponInventory records its position in the sorted
 * list (weaponSortedId), and the sorted-index list maps each sorted position back to weaponIndex.
 * Per-weapon upgrade level and purchase state come from the saved JSON data, indexed by the
 * unsorted position. Awake sorts the list before Start encodes the prices into their hex fields.
 */
using DraveZo;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class WeaponInventory
{
    /// <summary>
    /// Filled lazily by prefabName and kept after the first read.
    /// </summary>
    private string _prefabName;

    public string Name = "NEW WEAPON";
    public int weaponIndex;
    public int weaponSortedId;
    public int currentUpgrade;
    public int currentSkin;
    public WeaponType weaponType;
    public WeaponShootType weaponShootType;
    public WeaponBulletType weaponBulletType;
    public WeaponSize weaponSize;
    public WeaponEquipAnimationType weaponEquipAnimationType;
    public List<WeaponUpgrades> WeaponUpgrades = new List<WeaponUpgrades>();
    public List<WeaponSkins> Skins = new List<WeaponSkins>();
    public int weaponPriceNormal;
    public int weaponPricePremium;

    /// <summary>
    /// Written in Start from the plain prices and read back through GetWeaponPrice*FromHex.
    /// </summary>
    [HideInInspector]public string weaponPriceNormalHex;
    [HideInInspector] public string weaponPricePremiumHex;

    [Range(0,500)] public int forceForward;
    [Range(0,100)] public int forceUp;

    public string prefabName
    {
        get
        {
            if (string.IsNullOrEmpty(_prefabName))
            {
                // Dots are stripped before the suffix is added, so "M1.5" becomes "M15_GunPrefab".
                // The same rule builds the Resources paths below.
                _prefabName = Name.Replace(".", string.Empty) + "_GunPrefab";
            }
            return _prefabName;
        }
    }

    public Sprite weaponIcon
    {
        get
        {
            // Returns null until the icon generator is ready. Its sprite array is indexed by
            // weaponIndex, not by the sorted position.
            if (IconGenerator.instance.imReady)
            {
                return IconGenerator.instance.gunSprites[weaponIndex];
            }
            return null;
        }
    }
    public AudioClip shotFire;
    public GameObject magazine;
    public GameObject weaponPrefab;

    public int requiredWeaponsNormalCurrency;
    public int requiredWeaponsPremiumCurrency;
    public int requiredUpgrades;

    public enum WeaponType
    {
        Main,
        Special
    }

    public enum WeaponShootType
    {
        Pistol,
        Rifle,
        Shotgun,
        ShotgunManual,
        Sniper
    }

    public enum WeaponBulletType
    {
        Pistol,
        Rifle,
        Shotgun
    }

    public enum WeaponSize
    {
        Small,
        Medium,
        Big,
        Giant
    }

    public enum WeaponEquipAnimationType
    {
        R4M80HeavyMachineGun,
        Beralt12GaugeShotgun,
        GE07SubmachineGun,
        SawedOffShotgun,
        TasCompact1,
        FPStrikerAssaultRifle,
        UFPSubmachineGun,
        _357Revolver,
        Model8Special,
        _50Thunderhawk,
        _403PMGRaptor,
        MA1AssaultRifle,
        MauberQuerubim,
        Model3WWIIRifle,
        F20AssaultShotgun
    }
}

public class GunsController : MonoBehaviour
{
    public static GunsController instance;
    public List<WeaponInventory> weaponInventory = new List<WeaponInventory>();
    /// <summary>
    /// Holds the same WeaponInventory instances as weaponInventory, so a change made through either
    /// list is seen in both.
    /// </summary>
    public List<WeaponInventory> weaponInventorySorted = new List<WeaponInventory>();
    int i;
    int j;
    int counter;
    int weaponInventoryCount;
    int countWeaponsBoughtTemp;
    string stringTemp;

    List<int> _weaponInventorySortedIndex = new List<int>();
    public List<int> weaponInventorySortedIndex { get { return _weaponInventorySortedIndex; } }
    private GameObject weaponPrefabTemp;
    public static string matGunPath = "Guns/Materials/";
    public static string matMagazinePath = "Magazines/Materials/";
    public Material dafaultMaterial;

    #region LifeSpan
    void Awake()
    {
        if (!instance)
        {
            if (instance == null)
                instance = this;
            else
                Destroy(this);
        }

        DontDestroyOnLoad(gameObject);
        SortWeaponInventory();
    }

    void Start()
    {
        SetWeaponPricesHex();
    }


    #endregion LifeSpan

    #region LoadGunModels
    public void UnLoadEveryModelAndMagazine()
    {
        foreach (WeaponInventory gun in weaponInventory)
        {
            gun.weaponPrefab = null;
            // The sorted entry at weaponSortedId is normally this same object. The write through
            // it keeps the two lists in step even if that mapping points elsewhere.
            weaponInventorySorted[gun.weaponSortedId].weaponPrefab = null;

            gun.magazine = null;
            weaponInventorySorted[gun.weaponSortedId].magazine = null;
        }
    }

    void LoadEveryGunModel()
    {
        foreach (WeaponInventory gun in weaponInventory)
        {
            stringTemp = @"Guns/" + gun.Name.Replace(".", string.Empty) + @"_GunPrefab";
            gun.weaponPrefab = Resources.Load(stringTemp) as GameObject;
        }
    }

    void LoadEveryMagazineModel()
    {
        foreach (WeaponInventory weapon in weaponInventory)
        {
            stringTemp = @"Magazines/" + weapon.Name.Replace(".", string.Empty) + @"_MagazinePrefab";
            weapon.magazine = Resources.Load(stringTemp) as GameObject;
        }
    }

    void LoadGunModel(int weaponID)
    {
        LoadGunModel(weaponID, true);
    }

    public void LoadGunModel(int weaponID, bool includeSorted)
    {
        // Always reloads, unlike LoadMagazineModel. Resources.Load yields null when nothing is at
        // the path, and the "as" cast yields null when the asset is not a GameObject.
        weaponInventory[weaponID].weaponPrefab = Resources.Load (@"Guns/" + weaponInventory[weaponID].Name.Replace(".", string.Empty) + @"_GunPrefab") as GameObject;

        if (includeSorted)
        {
            weaponInventorySorted[weaponInventory[weaponID].weaponSortedId].weaponPrefab = weaponInventory[weaponID].weaponPrefab; ;
        }
    }

    /// <summary>
    /// Gives the full Resources path, while GetGunModelPrefab below gives the bare asset name
    /// without the "Guns/" folder.
    /// </summary>
    public string GetGunModelPath(int weaponID)
    {
        return @"Guns/" + weaponInventory[weaponID].Name.Replace(".", string.Empty) + @"_GunPrefab";
    }

    public string GetGunModelPrefab(int weaponID)
    {
        return weaponInventory[weaponID].Name.Replace(".", string.Empty) + @"_GunPrefab";
    }

    void LoadMagazineModel(int weaponID)
    {
        // Loads only once; later calls keep the cached magazine until UnLoadEveryModelAndMagazine
        // clears it.
        if (weaponInventory[weaponID].magazine == null)
        {
            stringTemp = @"Magazines/" + weaponInventory[weaponID].Name.Replace(".", string.Empty) + @"_MagazinePrefab";
            weaponInventory[weaponID].magazine = Resources.Load(stringTemp) as GameObject;
            weaponInventorySorted[weaponInventory[weaponID].weaponSortedId].magazine = weaponInventory[weaponID].magazine;
        }
    }
    #endregion LoadGunModel

    public void DeleteGameObject()
    {
        Destroy(gameObject);
    }

    public void SortWeaponInventory()
    {
        weaponInventoryCount = weaponInventory.Count;
        for (i = 0; i < weaponInventoryCount; i++)
        {
            // Appends to the existing sorted list without clearing it first.
            weaponInventorySorted.Add(weaponInventory[i]);
        }

        // Ascending by premium price. List.Sort is not stable, so weapons with equal prices may
        // come out in any relative order.
        weaponInventorySorted.Sort((WeaponInventory a, WeaponInventory b)=>
        {
            return a.weaponPricePremium.CompareTo(b.weaponPricePremium);
        });

        // For each weapon, looks for sorted positions with the same premium price, and the last
        // match wins. With prices [300,100,200], the sorted order is [100,200,300], so entries 0,
        // 1 and 2 get sortedIds 2, 0 and 1. Two weapons with the same price both get the later
        // position.
        for (i = 0; i < weaponInventoryCount; i++)
        {
            for (j = 0; j < weaponInventoryCount; j++)
            {
                if (object.Equals(weaponInventory[i].weaponPricePremium, weaponInventorySorted[j].weaponPricePremium))
                {
                    weaponInventory[i].weaponSortedId = j;
                }
            }
        }
        _weaponInventorySortedIndex.Clear();
        // The example above gives [1,2,0] when weaponIndex equals each weapon's list position.
        for (i = 0; i < weaponInventoryCount; i++)
        {
            _weaponInventorySortedIndex.Add(weaponInventorySorted[i].weaponIndex);
        }
    }

    public void AddNewGun()
    {
        weaponInventory.Add(new WeaponInventory());
        int newIndex = weaponInventory.Count - 1;
        // weaponIndex is set to the list position. RemoveGun does not renumber the entries that
        // follow.
        weaponInventory[newIndex].weaponIndex = newIndex;
    }

    public void RemoveGun(int newIndex)
    {
        weaponInventory.RemoveAt(newIndex);
    }

    public WeaponInventory GetWeapon(int i)
    {
        return GetWeapon(i, true);
    }

    public WeaponInventory GetWeapon(int i, bool loadModels)
    {
        if(weaponInventory[i]!= null)
        {
            if (loadModels)
            {
                // With a ShotController present, only the magazine is loaded; otherwise the gun
                // prefab is loaded into both lists. An index outside the list throws before the
                // null check can return null.
                if (MasterController.instance.ShotController != null)
                {
                    LoadMagazineModel(i);
                }
                else
                {
                    LoadGunModel(i);
                }
            }
            return weaponInventory[i];
        }
        else
        {
            return null;
        }
    }

    public WeaponInventory GetWeaponSorted(int index)
    {
        return weaponInventorySorted[index];
    }

    public WeaponInventory GetWeaponSortedAndLoadModel(int index)
    {
        return GetWeapon(i);
    }

    public int GetWeaponSortedId(int index)
    {
        return weaponInventory[index].weaponSortedId;
    }

    public int GetWeaponIndexFromSorted(int indexSorted)
    {
        return weaponInventorySorted[indexSorted].weaponIndex;
    }

    public int CountMainOnWeaponInventory()
    {
        counter = 0;
        for (i = 0; i < weaponInventory.Count; i++)
        {
            if (weaponInventory[i].weaponType == WeaponInventory.WeaponType.Main)
            {
                counter += 1;
            }
        }
        return counter;
    }

    public WeaponInventory.WeaponType GetWeaponType(int index)
    {
        return weaponInventory[index].weaponType;
    }

    public WeaponInventory.WeaponType GetWeaponTypeSorted(int index)
    {
        return weaponInventorySorted[index].weaponType;
    }

    public WeaponUpgrades GetWeaponUpgrades(int weaponIndex)
    {
        // The upgrade level is read from the save slot with the same index as the inventory, so
        // the save's guns list must line up with weaponInventory.
        return GetWeapon(weaponIndex).WeaponUpgrades[SavedDataController.instance.saveDataOnJson.guns[weaponIndex].currentUpgrade];
    }

    /// <summary>
    /// Takes both indices because the weapon is looked up by sorted position while its upgrade
    /// level is stored by inventory position.
    /// </summary>
    public WeaponUpgrades GetWeaponUpgradesSorted(int weaponIndex, int weaponIndexSorted)
    {
        return GetWeaponSorted(weaponIndexSorted).WeaponUpgrades[SavedDataController.instance.saveDataOnJson.guns[weaponIndex].currentUpgrade];
    }

    public int CountSpecialOnWeaponInventory()
    {
        counter = 0;
        for (i = 0; i < weaponInventory.Count; i++)
        {
            if (weaponInventory[i].weaponType == WeaponInventory.WeaponType.Special)
            {
                counter += 1;
            }
        }
        return counter;
    }

    public int GetTotalInventoryLength()
    {
        return weaponInventory.Count;
    }

    public int GetTotalInventoryLengthSorted()
    {
        return weaponInventorySorted.Count;
    }

    public void InstantiateWeaponByIndex(GameObject weaponSlot, int weaponIndex, string weaponLayer)
    {
        // GetWeapon loads the prefab only when no ShotController exists. Otherwise this
        // instantiates whatever weaponPrefab already holds.
        weaponPrefabTemp = Instantiate(GetWeapon(weaponIndex).weaponPrefab);
        // The model goes under the slot's first child, and its local transform is reset so it sits
        // exactly at that anchor.
        weaponPrefabTemp.transform.parent = weaponSlot.transform.GetChild(0);
        weaponPrefabTemp.transform.localPosition = Vector3.zero;
        weaponPrefabTemp.transform.localRotation = Quaternion.identity;
        weaponPrefabTemp.transform.localScale = Vector3.one;
        weaponPrefabTemp.layer = LayerMask.NameToLayer(weaponLayer);
        weaponPrefabTemp.AddComponent(typeof(MenuWeaponMaterial));

        // The true argument includes inactive children, so every renderer under the model ends up
        // on the given layer.
        Transform[] trans = weaponPrefabTemp.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in trans)
        {
            t.gameObject.layer = LayerMask.NameToLayer(weaponLayer);
        }
    }

    public void InstantiateWeapons(List<GameObject> weaponSlots, string weaponLayer)
    {
        // Slot i receives weapon i, so weaponSlots needs at least as many entries as the
        // inventory.
        for (i = 0; i < GetTotalInventoryLength(); i++)
        {
            weaponPrefabTemp = Instantiate(GetWeapon(i).weaponPrefab);
            weaponPrefabTemp.transform.parent = weaponSlots[i].transform.GetChild(0);
            weaponPrefabTemp.transform.localPosition = Vector3.zero;
            weaponPrefabTemp.transform.localRotation = Quaternion.identity;
            weaponPrefabTemp.transform.localScale = Vector3.one;
            weaponPrefabTemp.layer = LayerMask.NameToLayer(weaponLayer);
            weaponPrefabTemp.AddComponent(typeof(MenuWeaponMaterial));
            Transform[] trans = weaponPrefabTemp.GetComponentsInChildren<Transform>(true);
            foreach (Transform t in trans)
            {
                t.gameObject.layer = LayerMask.NameToLayer(weaponLayer);
            }
        }
    }

    public bool CheckAllWeaponsBought()
    {
        // Returns true for an empty inventory, and false at the first weapon whose save slot is
        // not marked bought.
        for (i = 0; i < weaponInventory.Count; i++)
        {
            if (!SavedDataController.instance.saveDataOnJson.guns[i].bought)
            {
                return false;
            }
        }
        return true;
    }

    public int CountWeaponsBought()
    {
        countWeaponsBoughtTemp = 0;
        for (i = 0; i < weaponInventory.Count; i++)
        {
            if (SavedDataController.instance.saveDataOnJson.guns[i].bought)
            {
                countWeaponsBoughtTemp += 1;
            }
        }
        return countWeaponsBoughtTemp;
    }


    private void SetWeaponPricesHex()
    {
        for (i = 0; i < GetTotalInventoryLength(); i++)
        {
            weaponInventory[i].weaponPriceNormalHex  = EncryptionSystem.instance.ConvertIntToHexDirty(weaponInventory[i].weaponPriceNormal);
            weaponInventory[i].weaponPricePremiumHex = EncryptionSystem.instance.ConvertIntToHexDirty(weaponInventory[i].weaponPricePremium);
        }

    }

    public int GetWeaponPriceNormalFromHex(int weaponIndex)
    {
        return EncryptionSystem.instance.ConvertHexToIntDirty(weaponInventory[weaponIndex].weaponPriceNormalHex);
    }

    public int GetWeaponPricePremiumFromHex(int weaponIndex)
    {
        return EncryptionSystem.instance.ConvertHexToIntDirty(weaponInventory[weaponIndex].weaponPricePremiumHex);
    }

    public int GetFirstAmmo(int weaponIndex)
    {
        // Starting ammo is clips times clipSize at the saved upgrade level; for example, 3 clips
        // of 12 give 36 rounds.
        return weaponInventory[weaponIndex].WeaponUpgrades[SavedDataController.instance.saveDataOnJson.guns[weaponIndex].currentUpgrade].clips * weaponInventory[weaponIndex].WeaponUpgrades[SavedDataController.instance.saveDataOnJson.guns[weaponIndex].currentUpgrade].clipSize;
    }

    public int GetCurrentWeaponDamage()
    {
        // The active weapon index from the ShotController is used as an unsorted inventory index,
        // for both the weapon and its save slot.
        int index = MasterController.instance.ShotController.GetActiveWeaponIndex();
        return weaponInventory[index].WeaponUpgrades[SavedDataController.instance.saveDataOnJson.guns[index].currentUpgrade].normalBulletDamage;
    }

    public Vector2 GetCurrentWeaponForce()
    {
        Vector2 force;
        force = new Vector2();
        int index = MasterController.instance.ShotController.GetActiveWeaponIndex();
        // x carries the forward force (0..500 in the inspector) and y the upward force (0..100).
        force.x = weaponInventory[index].forceForward;
        force.y = weaponInventory[index].forceUp;

        return force;
    }

}

[Serializable]
public class WeaponUpgrades
{
    public string name;

    public bool isPiercing;
    public bool isAutomatic;

    public bool vibrateMobile;

    public float delayForShoot;

    public int clips;
    public int clipSize;
    public int burstQuantity;

    public float burstSpread;
    public float burstDelay;
    public float screenShake;

    public float reloadTime;

    public int normalBulletDamage;
    public int normalBulletDamageBoss;

    public bool hasSpreadProperty;
    public int spreadQuantity;
    public float spreadDistance;

    public float weight;

    public int priceNormal;
    public int pricePremium;
}

[Serializable]
public class WeaponSkins
{
    public string name;

    public int priceNormal;
    public int pricePremium;

    public string weaponSkinName;
    public string magazineSkinName;

    public Material weaponSkin;
    public Material magazineSkin;
}
