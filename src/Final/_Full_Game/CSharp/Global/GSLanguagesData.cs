using UnityEngine;

/// <summary>
/// One row of the languages sheet: a tag and its text in each language.
/// The columns are read by name, through the property names listed in languages,
/// in the order of the CFG_Language values.
/// </summary>
[System.Serializable]
public class GSLanguagesData
{
    private static readonly string[] _languages = new string[] {
        "English",
        "Portuguese",
        "ChineseSimplified",
        "ChineseTraditional",
        "Romanian",
        "Spanish",
        "Arabic",
        "French",
        "German" };

    /// <summary> Property names of the language columns, indexed by CFG_Language </summary>
    public string[] languages { get { return _languages; } }

    [SerializeField]
    string tags;
    public string Tags { get { return tags; } }

    [SerializeField]
    string english;
    public string English { get { return english; } }

    [SerializeField]
    string portuguese;
    public string Portuguese { get { return portuguese; } }

    [SerializeField]
    string chinesesimplified;
    public string ChineseSimplified { get { return chinesesimplified; } }

    [SerializeField]
    string chinesetraditional;
    public string ChineseTraditional { get { return chinesetraditional; } }

    [SerializeField]
    string romanian;
    public string Romanian { get { return romanian; } }

    [SerializeField]
    string spanish;
    public string Spanish { get { return spanish; } }

    [SerializeField]
    string arabic;
    public string Arabic { get { return arabic; } }

    [SerializeField]
    string french;
    public string French { get { return french; } }

    [SerializeField]
    string german;
    public string German { get { return german; } }
}
