/*
 * Drives the premium-currency reward banner: it writes a "+amount" label for the reward source
 * and, in the scene named "Menu", fires the animator trigger. Its other public methods forward to
 * the menu UI refresh and to sound playback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuCurrencyPremiumEvents : MonoBehaviour
{
    public enum CurrencyPremiumType {
        Pack,
        Ads,
        Custom
    }

    #region Controllers/Attributes
    private CurrencyPremiumType currencyPremiumType;
    [SerializeField] private Text newAmountText;
    private int currencyPremiumPackBought, customAmount;
    private Animator myAnimator;
    #endregion

    #region Methods
    void Awake()
    {
        myAnimator = this.gameObject.GetComponent<Animator>();
    }

    public void UpdateCurrency()
    {
        MasterController.instance.MenuUIController.UpdateCurrencies();
    }
    /// <summary>
    /// Same as the two-argument version with a custom amount of 0, which only matters for the
    /// Custom type.
    /// </summary>
    public void UpdateAmountText(CurrencyPremiumType newCurrencyPremiumType)
    {
        UpdateAmountText(newCurrencyPremiumType, 0);
    }
    /// <summary>
    /// Pack leaves the label unchanged. Ads shows the rewarded amount from the ads controller.
    /// Custom shows the given amount, so 25 becomes "+25". The type is stored before the label is
    /// written.
    /// </summary>
    public void UpdateAmountText(CurrencyPremiumType newCurrencyPremiumType, int newCustomAmount)
    {
        currencyPremiumType = newCurrencyPremiumType;
        switch (newCurrencyPremiumType)
        {
            case CurrencyPremiumType.Pack:                
                break;
            case CurrencyPremiumType.Ads:
                TextController.instance.WriteText(newAmountText, "+" + AdsController.instance.GetRewardedCurrencyPremium().ToString());
                break;
            case CurrencyPremiumType.Custom:
                TextController.instance.WriteText(newAmountText, "+" + newCustomAmount);                
                break;
        }
        // The animation only plays in the Menu scene. Outside it, only the text changes.
        if (SceneManager.GetActiveScene().name == "Menu")
            myAnimator.SetTrigger(AnimatorStrings.hash_t_ANIMATE);
    }
    public void UpdateNewAmountText()
    {

    }
    #endregion

    #region Sounds
    public void PlayDiamondBoughtSound()
    {
        SoundController.instance.PlayDiamondBought();
    }
    public void PlaySlowWhoosh()
    {
        SoundController.instance.PlaySlowWhoosh();
    }
    public void PlayEnterUIElement()
    {
        SoundController.instance.PlayEnterUIElement();
    }
    public void PlayExitUIElement()
    {
        SoundController.instance.PlayExitUIElement();
    }
    #endregion
    public void SetCurrencyPremiumType()
    {

    }
}
