using UnityEngine;

/// <summary>
/// The sheet of translated texts (Resources/GSLanguages/GSLanguages), one row per text tag.
/// </summary>
public class GSLanguages : ScriptableObject
{
    public GSLanguagesData[] dataArray;
}
