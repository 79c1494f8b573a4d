/*
 * Adds a read-write playerPrefsName property over _playerPrefsName, which CurrenciesDatabase
 * checks with PlayerPrefs.HasKey.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class CurrenciesProperties : StandardEquippableProperties
{
    public string playerPrefsName
    {
        get { return _playerPrefsName; }
        set { _playerPrefsName = value; }
    }
}
