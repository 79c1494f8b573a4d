using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Asset listing the currencies, each identified by a generated key.
/// </summary>
public class CurrenciesDatabase : ScriptableObject
{
    public enum CurrencyType { Normal, Premium, Token, Bounty };
    /// <summary>
    /// Static, so it is shared by every instance and not stored in the asset.
    /// </summary>
    public static CurrencyType currencyType;

    public List<CurrenciesProperties> currencies = new List<CurrenciesProperties>();

    private const string characters = "0123456789abcdefghijklmnopqrstuvwxzABCDEFGHIJKLMNOPQRSTUVWXYZ";
    /// <summary>
    /// Every key is 12 characters long.
    /// </summary>
    private const int keyLength = 12;
    private string result;

    ///<summary>
    /// Returns a random key to be set on the native tool
    ///</summary>
    public string GetRandomKey()
    {
        result = string.Empty;
        for (int i = 0; i < keyLength; i++)
        {
            result += characters[UnityEngine.Random.Range(0, characters.Length - 1)];
        }

        //Checking to ensure each key will never be equal than other previously setted
        for (int i = 0; i < currencies.Count; i++)
        {
            if (result == currencies[i].key)
            {
                result = string.Empty;
                for (int j = 0; j < keyLength; j++)
                {
                    result += characters[UnityEngine.Random.Range(0, characters.Length - 1)];
                }
            }
        }

        return result;
    }

    ///<summary>
    /// Adds a new currency type at the list
    ///</summary>
    public void AddCurrency()
    {
        currencies.Add(new CurrenciesProperties());
        currencies[currencies.Count - 1].key = GetRandomKey();
    }

    #region Getters
    /// <summary>
    /// Gets the refereced playerpref to the key
    /// </summary>
    /// <param name="newKey"></param>
    /// <returns></returns>
    public string GetCurrencyPlayerPrefsName(string newKey)
    {
        // Lookups are linear, and the first matching key wins.
        for (int i = 0; i < currencies.Count; i++)
        {
            if (currencies[i].key == newKey)
            {
                return currencies[i].playerPrefsName;
            }
        }

        // A miss returns empty here, null from GetCurrencyName and GetCurrencyIcon, and -1 from
        // GetCurrencyIndex. Callers must check for the right value.
        return string.Empty;
    }

    ///<summary>
    /// Gets the currency name from a key(e.g. 'Coins')
    ///</summary>
    public string GetCurrencyName(string newKey)
    {
        for (int i = 0; i < currencies.Count; i++)
        {
            if (currencies[i].key == newKey)
            {
                return currencies[i].name;
            }
        }
        return null;
    }

    ///<summary>
    /// Gets the currency icon from a key
    ///</summary>
    public Sprite GetCurrencyIcon(string newKey)
    {
        for (int i = 0; i < currencies.Count; i++)
        {
            if (currencies[i].key == newKey)
            {
                return currencies[i].icon;
            }
        }
        return null;
    }

    /// <summary>
    /// Gets the currency index from a key
    /// </summary>
    public int GetCurrencyIndex(string newKey)
    {
        for (int i = 0; i < currencies.Count; i++)
        {
            if (currencies[i].key == newKey)
            {
                return currencies[i].index;
            }
        }
        return -1;
    }
    #endregion Getters

    public bool IsCurrencySet(CurrencyType newType)
    {
        // The enum value is used as a list index, so list order must match CurrencyType: Normal 0,
        // Premium 1, Token 2, Bounty 3.
        return IsCurrencySet((int)newType);
    }

    public bool IsCurrencySet(int currencyIndex)
    {
        // True only once a value has been saved under this currency's PlayerPrefs name. An index
        // past the list end throws.
        return PlayerPrefs.HasKey(currencies[currencyIndex].playerPrefsName);
    }
}
