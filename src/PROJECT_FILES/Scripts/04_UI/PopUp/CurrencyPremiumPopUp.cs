/*
 * Shows a timed notice of premium currency gained. OpenPopUp picks the amount by type, shows it
 * with a plus sign, turns on the pop-up camera and starts a timer that closes the notice after
 * timeToClose seconds. ClosePopUp undoes the camera and visibility, cancels the timer and then
 * runs MasterController's queued events.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CurrencyPremiumPopUp : MonoBehaviour
{
    public enum CurrencyPremiumType { Pack, Ads, Custom};

    [SerializeField]
    private float timeToClose = 3;

    private CurrencyPremiumType currencyPremiumType;

    [SerializeField]
    private GameObject MyChild;
    [SerializeField]
    private Text textAmount;

    public void OpenPopUp(CurrencyPremiumType newCurrencyPremiumType)
    {
        // Uses an amount of 0, which the Ads case replaces; Pack and Custom would show "+0".
        OpenPopUp(newCurrencyPremiumType, 0);
    }

    public void OpenPopUp(CurrencyPremiumType newCurrencyPremiumType, int newAmount)
    {
        switch (newCurrencyPremiumType)
        {
            case CurrencyPremiumType.Pack:
                break;

            case CurrencyPremiumType.Ads:
                // Ads ignore the passed amount and show the rewarded amount from AdsController.
                newAmount = AdsController.instance.GetRewardedCurrencyPremium();
                break;

            case CurrencyPremiumType.Custom:
                break;
        }

        TextController.instance.WriteText(textAmount, "+" + newAmount.ToString());

        MasterController.instance.MenuPopUpController.SetCameraActive(true);
        MyChild.SetActive(true);

        StartCoroutine(Timer());
    }

    public void ClosePopUp()
    {
        // The active check lets the timer and a manual close both call this while the events run
        // only once.
        if (GetPopUpActive())
        {
            MasterController.instance.MenuPopUpController.SetCameraActive(false);
            MyChild.SetActive(false);

            StopAllCoroutines();

            MasterController.instance.ExecuteEvents();
        }
    }

    IEnumerator Timer()
    {
        yield return new WaitForSeconds(timeToClose);
        ClosePopUp();
    }

    public bool GetPopUpActive()
    {
        return MyChild.activeSelf;
    }
}
