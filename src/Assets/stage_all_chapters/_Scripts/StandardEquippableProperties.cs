using UnityEngine;
using System;

/// <summary>
/// Properties shared by everything the player can receive or equip (items and currencies).
/// </summary>
[Serializable]
public class StandardEquippableProperties
{
    #region Variables
    public string key;
    public string name;
    public int index;
    public Sprite icon;
    public GameObject model;
    public string tagName;

    // 0 means there is no limit
    public int maxOnInventory;

    [HideInInspector]
    public int quantityTemp;

    public PacksPropertiesElement.EquippableType equippableType;

    // a damaged copy of a multi-use item (e.g. a kevlar vest with shields left)
    public bool damagedItem;
    public string damagedItemOfKey;
    public int damagedItemOfIndex;

    [SerializeField]
    protected string _playerPrefsName;
    #endregion Variables
}
