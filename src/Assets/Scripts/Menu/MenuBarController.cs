/*
 * Keeps the menu's top bar in step with the player's level, lives, currencies and tokens by
 * writing their current values into its Text and Image fields. Each value is read from
 * PlayerLevelController or InventoryController only when its Update method is called, so callers
 * must call it after the value changes. The "Typing" variants pass the same text to
 * TextController.WriteTextTyping instead of WriteText, and UpdateLevelQuantityTyping shows the
 * number it is given rather than reading the stored level.
 */
using UnityEngine;
using UnityEngine.UI;
using DraveZo;

public class MenuBarController : MonoBehaviour
{   
    [SerializeField] private GameObject barBlocker = null;
    [SerializeField] private Button buttonBack = null;
    [SerializeField] private Button buttonPremiumStore = null;   
    [SerializeField] private Button buttonSettings = null;
    [SerializeField] private Text levelQuantity = null;
    [SerializeField] private Text lifeQuantity = null;
    [SerializeField] private Text normalCurrencyQuantity = null;
    [SerializeField] private Text premiumCurrencyQuantity = null;
    [SerializeField] private Image normalCurrencyIcon = null;
    [SerializeField] private Image premiumCurrencyIcon = null;
    [SerializeField] private Image tokenIcon = null;
    [SerializeField] private Image tokenQuantity = null; 
    
    public void SetBarBlocker(bool newState)
    {
        barBlocker.SetActive(newState);
    }

    public void UpdateLevelQuantity()
    {
        TextController.instance.WriteText(levelQuantity, PlayerLevelController.instance.GetCurrentPlayerLevel().ToString());
    }

    public void UpdateLevelQuantityTyping(int quantity)
    {
        TextController.instance.WriteTextTyping(levelQuantity, quantity.ToString(), 0, 0.02f);
    }

    public void UpdateLifeQuantity()
    {
        TextController.instance.WriteText(lifeQuantity, InventoryController.instance.GetLives().ToString());
    }
    
    public void UpdateNormalCurrency()
    {
        // "n0" formats with group separators and no decimals, so 12345 becomes "12,345" under an
        // en-US culture.
        TextController.instance.WriteText(normalCurrencyQuantity, InventoryController.instance.GetNormalCurrencyAmount().ToString("n0"));
    }

    public void UpdateNormalCurrencyTyping()
    {
        TextController.instance.WriteTextTyping(normalCurrencyQuantity, InventoryController.instance.GetNormalCurrencyAmount().ToString("n0"), 0.4f, 0.01f);
    }

    public void UpdatePremiumCurrency()
    {
        TextController.instance.WriteText(premiumCurrencyQuantity, InventoryController.instance.GetPremiumCurrencyAmount().ToString("n0"));
    }

    public void UpdatePremiumCurrencyTyping()
    {
        TextController.instance.WriteTextTyping(premiumCurrencyQuantity, InventoryController.instance.GetPremiumCurrencyAmount().ToString("n0"), 0.4f, 0.01f);
    }

    public void UpdateTokenQuantity()
    {
        // The cast to float happens before the division so an integer count is not truncated to
        // zero; for example 3 tokens with a maxTokens of 5 gives a fill of 0.6.
        float tokenValue = (float)InventoryController.instance.GetTokensQuantity() / InventoryController.maxTokens;
        tokenQuantity.fillAmount = tokenValue;
    }

    public void UpdateIcons()
    {
        // The currencies database is read by position: entry 0 is used for the normal currency, 1
        // for premium and 2 for tokens, so it needs at least three entries.
        normalCurrencyIcon.sprite = InventoryController.instance.CurrenciesDatabase.currencies[0].icon;
        premiumCurrencyIcon.sprite = InventoryController.instance.CurrenciesDatabase.currencies[1].icon;
        tokenIcon.sprite = InventoryController.instance.CurrenciesDatabase.currencies[2].icon;
    }


}
