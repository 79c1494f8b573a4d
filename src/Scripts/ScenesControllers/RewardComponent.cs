using System;

/// <summary>
/// One reward of a player level: an item key, a currency key, "Life" or "Weight", and its quantity.
/// </summary>
[Serializable]
public class RewardComponent
{
    public string key = string.Empty;
    public int keyValue;
}
