/*
 * Decides whether a tutorial is available: its PlayerPrefsEncrypted value must still be 0 and
 * every entry in customVerification must pass. Once all checks pass, the same entries get a chance
 * to apply side effects, and only SpecialWeaponBought uses it. SetPlayerPrefs stores the value,
 * and any nonzero value makes CheckAvailability return false.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    [SerializeField] private string myPlayerPrefs;
    public enum CustomVerification
    {
        None,
        SpecialWeaponBought,
        Rails,
        HasAdrenaline,
        AdIsReady,
        HasInternetConnection,
        MissionStage,
        GameIsComplete,
    };
    [SerializeField] private CustomVerification[] customVerification;
    [SerializeField] private int currentMissionStage_Chapter = 1;
    [SerializeField] private int currentMissionStage_Act = 1;
    [SerializeField] private int currentMissionStageRequired;

    private const int weaponElementsSortedIndex = 1;
    /// <summary>
    /// A loop counter shared by both loops in CustomVerificationResult.
    /// </summary>
    private int i;
    private string currentMissionStageTemp;
    public UIEvent[] events;

    public int CheckPlayerPrefs()
    {
        return CheckPlayerPrefs(myPlayerPrefs);
    }
    public int CheckPlayerPrefs(string newPlayerPrefs)
    {
        // A missing key reads as 0, which CheckAvailability treats as available.
        return PlayerPrefsEncrypted.GetInt(newPlayerPrefs, 0);
    }
    public void SetPlayerPrefs(int newValue)
    {
        PlayerPrefsEncrypted.SetInt(myPlayerPrefs, newValue);
    }
    public bool CheckAvailability()
    {
        // The && short-circuits, so the verifications and their side effects run only while the
        // stored value is 0.
        return CheckPlayerPrefs() == 0 && CustomVerificationResult();
    }
    private bool CustomVerificationResult()
    {
        // All checks run before any side effect, so one failing entry leaves state untouched; an
        // empty array passes.
        for (i = 0; i < customVerification.Length; i++)
        {
            if (!CheckVerifications(i))
            {
                return false;
            }
        }
        // The side effects repeat on every passing call, so calling CheckAvailability twice
        // applies them twice.
        for (i = 0; i < customVerification.Length; i++)
        {
            SetSpecialProperties(i);
        }
        return true;
    }
    private bool CheckVerifications(int index)
    {
        switch (customVerification[index])
        {
            case CustomVerification.None:
                return true;

            case CustomVerification.SpecialWeaponBought:
                // Passes while GetSpecialWeaponIndex returns 0.
                if (MasterController.instance.AvailableWeapons.GetSpecialWeaponIndex() == 0)
                    return true;
                break;

            case CustomVerification.Rails:
                if (MasterController.instance.TutorialsControllerRepository.GetShowRailsTutorials())
                    return true;
                break;

            case CustomVerification.HasAdrenaline:
                if (InventoryController.instance.GetEquippableItemBoughtQuantity(5) == 0)
                    return true;
                break;

            case CustomVerification.AdIsReady:
                if (AdsController.instance.AdIsReady())
                    return true;
                break;

            case CustomVerification.HasInternetConnection:
                // Always passes after logging an error.
                Debug.LogError("/HasInternetConnection/ is not implemented");
                return true;

            case CustomVerification.MissionStage:
                // For example, with currentMissionStageRequired at 3, a current stage of 2 for the
                // configured chapter and act fails, and 3 or more passes.
                if (PlayerLevelController.instance.GetCurrentMissionStage(currentMissionStage_Chapter, currentMissionStage_Act) >= currentMissionStageRequired)
                    return true;
                break;
            case CustomVerification.GameIsComplete:
                if (InventoryController.instance.GetGameIsComplete())
                    return true;
                break;
        }

        // Checks that did not pass, and any value without a case, fall through to false.
        return false;
    }

    private void SetSpecialProperties(int index)
    {
        switch (customVerification[index])
        {
            case CustomVerification.None:
                break;

            case CustomVerification.SpecialWeaponBought:
                // Calls BuyCurrencyNormal with the normal price of the weapon at index
                // weaponElementsSortedIndex (1), then refreshes the menu's currency display.
                InventoryController.instance.BuyCurrencyNormal(GunsController.instance.GetWeapon(weaponElementsSortedIndex).weaponPriceNormal);
                MasterController.instance.MenuUIController.UpdateCurrencies();
                break;

            case CustomVerification.Rails:
                break;

            case CustomVerification.HasAdrenaline:
                break;

            case CustomVerification.AdIsReady:
                break;

            case CustomVerification.HasInternetConnection:
                break;

            case CustomVerification.MissionStage:
                break;
        }
    }
}
