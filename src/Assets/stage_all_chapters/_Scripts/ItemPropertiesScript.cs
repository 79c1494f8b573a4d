/*
 * Serializable record that extends StandardEquippableProperties with one item's prices, backpack
 * and weight flags, life, shield and ammo effects, XP and cash multipliers, and the game events
 * that highlight or use the item. ItemsDatabase keeps a list of these records.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ItemsProperties : StandardEquippableProperties
{
    #region Variables
    public enum SpendType { None, AllAtOnce, OneAtATime };
    public SpendType spendType;

    public float weight;
    public int priceNormal;
    public int pricePremium;
    public int priceUpgrade;
    public bool buyWatchingAds;
    public bool isActive = true;
    public bool uniqueInBackpack;
    public bool consumable = true;
    public bool skipWeightLimit;

    public bool recoverAllLives;
    public int recoverLives;
	public int extraLives;
    public int shieldQuantity;

    public bool reloadWeapon;
    public int reloadImmediateQuantity;
    public int extraAmmoPercentage;
    
    public float multiplierXP;
    public float multiplierCash;

    /// <summary>
    /// Shared event list. HighlightItem and UseItem each hold one value to pick the moment the item
    /// is highlighted or used. None is the default value for both.
    /// </summary>
    public enum Events
    {
        None,
        MissionComplete,
        PlayerDied,
        Revival,
        GameOver,
        MissionStarts,
        OnReload,
        OnReloadWithButton,
        OnDamageTaken,
        OnCatchItem
    }

    public Events HighlightItem;
    public bool useOnHighlight = false;
    public Events UseItem;

    /// <summary>
    /// Starts as an empty string rather than null, so reading it before anything is assigned gives
    /// "".
    /// </summary>
    public string tagDescription = string.Empty;

    public string description;
    public string priceNormalInHex;
    public string pricePremiumInHex;
    #endregion Variables
}
