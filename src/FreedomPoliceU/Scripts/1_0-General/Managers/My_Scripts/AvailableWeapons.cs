/*
 * Decides which main and special weapons the player uses in the current mission. Awake reads the
 * mission entry, and if it names either weapon, those indexes override everything; otherwise the
 * getters fall back to indexes saved in player prefs. GetSpecialWeaponIndex also records whether
 * one or two weapons are in play, so GetWeaponsInGame returns 0 until it has been called.
 */
using UnityEngine;
using DraveZo;
using UnityEngine.SceneManagement;

public class AvailableWeapons : MonoBehaviour
{
    public enum Weapons
    {
        _357_Revolver = 0,
        _Sawed_Off_Shotgun = 1,
        _Model_8_Special = 2,
        _Tas_Compact = 3,
        _403_PMG_Raptor = 4,
        _BK_10_Submachine_gun = 5,
        _Thunder_Hawk_50 = 6,
        _GE_07_Submachine_gun = 7,
        _Hassel_Striker_Carbine = 8,
        _Beralt_12_Gauge_Shotgun = 9,
        _MA_01_Assault_Rifle = 10,
        _R4M80_Heavy_Machinegun = 11,
        _Mauber_Querubim = 12,
        _Grand_Rifle = 13,
        _F20_Assault_Shotgun = 14,
        _NONE = -1
    }

    [Header("MAIN WEAPON")]
    [SerializeField]
    Weapons mainWeapon;

    [Header("SPECIAL WEAPON")]
    [SerializeField]
    Weapons specialWeapon;

    [Space(20)]
    [SerializeField]
    bool startWithSpecial;

    [SerializeField]
    bool usingSelectedInEditor;

    [SerializeField]
    bool usingSelectedInBuild;
    int i;
    int weaponsInGame;
    int mainWeaponIndex;
    int specialWeaponIndex;
    bool usingSelectedTemp;

    void Awake()
    {
        // The level controller's chapter, act and mission numbers are 1-based, while the database
        // arrays are 0-based.
        int C = PlayerLevelController.instance.GetCurrentChapter() - 1;
        int A = PlayerLevelController.instance.GetCurrentAct() - 1;
        int M = PlayerLevelController.instance.GetCurrentMission() - 1;
        mainWeapon = PlayerLevelController.instance.missionsDatabase.chapters[C].acts[A].missions[M].mainWeapon;
        specialWeapon = PlayerLevelController.instance.missionsDatabase.chapters[C].acts[A].missions[M].specialWeapon;
        // A mission that names either weapon switches to its own selection, and a slot it leaves
        // unnamed keeps index 0.
        usingSelectedTemp = (mainWeapon == Weapons._NONE && specialWeapon == Weapons._NONE) ? false : true;
        if (usingSelectedTemp)
        {
            if (mainWeapon != Weapons._NONE)
            {
                DebugOnEditor.Log(GunsController.instance.GetWeapon((int)mainWeapon).Name);
                mainWeaponIndex = (int)mainWeapon;
            }
            if (specialWeapon != Weapons._NONE)
            {
                DebugOnEditor.Log(GunsController.instance.GetWeapon((int)specialWeapon).Name);
                specialWeaponIndex = (int)specialWeapon;
            }
        }
    }

    /// <summary>
    /// Priority: the mission selection, then the saved main weapon, then the default index 0.
    /// </summary>
    public int GetMainWeaponIndex()
    {
        if (usingSelectedTemp)
        {
            return mainWeaponIndex;
        }
        if(PlayerPrefs.HasKey("PLR_mainWeaponIndex"))
        {
            return PlayerPrefs.GetInt("PLR_mainWeaponIndex", 0);
        }

        return mainWeaponIndex;
    }
    
    /// <summary>
    /// Index 0 counts as no special weapon. Example: a mission naming only a main weapon leaves
    /// specialWeaponIndex at 0, so weaponsInGame becomes 1 and 0 is returned; a missing or zero
    /// saved index gives the same result.
    /// </summary>
    public int GetSpecialWeaponIndex()
    {
        if (usingSelectedTemp)
        {
            if (specialWeaponIndex > 0)
            {
                weaponsInGame = 2;
            } else
            {
                weaponsInGame = 1;
            }
            return specialWeaponIndex;
        }
        if (PlayerPrefs.HasKey("PLR_specialWeaponIndex") && PlayerPrefs.GetInt("PLR_specialWeaponIndex") > 0)
        {
            weaponsInGame = 2;
            return PlayerPrefs.GetInt("PLR_specialWeaponIndex", 0);
        }
        weaponsInGame = 1;
        return 0;
    }

    public void SetMainWeaponIndex(int index)
    {
        PlayerPrefs.SetInt("PLR_mainWeaponIndex", index);
    }

    public void SetSpecialWeaponIndex(int index)
    {
        PlayerPrefsEncrypted.SetInt("PLR_specialWeaponIndex", index);
    }

    public bool GetStartWithSpecial()
    {
        // The scenes named C1_A1_M1_D1 to C1_A1_M1_D3 never start with the special weapon,
        // whatever the mission or saved setting says.
        for (i = 1; i < 4; i++)
        {
            if (SceneManager.GetActiveScene().name == "C1_A1_M1_D" + i.ToString())
            {
                return false;
            }
        }

        if (usingSelectedTemp)
        {
            return startWithSpecial;
        }

        // Otherwise a special weapon index must have been saved and the saved start flag must
        // equal 1.
        if (PlayerPrefs.HasKey("PLR_specialWeaponIndex") && PlayerPrefsEncrypted.GetInt("PLR_startWithSpecialWeapon", 0) == 1)
        {
            return true;
        }

        return false;
    }

    public bool GetUsingSelectedInEditor() { return usingSelectedInEditor; }

    public bool GetUsingSelectedInBuild() { return usingSelectedInBuild; }

    public int GetWeaponsInGame() { return weaponsInGame; }

    public Weapons GetMainWeaponName() { return mainWeapon; }

    public Weapons GetSpecialWeaponName() { return specialWeapon; }
}
