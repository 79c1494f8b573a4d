/*
 * Looks up translated UI strings from a spreadsheet asset, loaded from Resources on first use. The
 * saved CFG_Language setting, defaulting to 0, picks a column name, and that column is read from
 * the matching row by reflection. Every returned string passes through Fixer, which also updates
 * rightAlignment for the caller to read afterwards.
 */
using ArabicSupport;
using UnityEngine;

public static class LanguagesController
{
    private static GSLanguages _sheet;
    private static int i;
    private static string temp;

    private static bool _rightAlignment;
    public static bool rightAlignment
    {
        get
        {
            return _rightAlignment;
        }
    }

    public static GSLanguages sheet
    {
        get
        {
            if (_sheet == null)
            {
                _sheet = Resources.Load<GSLanguages>(("GSLanguages/GSLanguages"));
            }

            return _sheet;
        }
    }

    public static string GetValue(string tagName)
    {
        for (i = 0; i < sheet.dataArray.Length; i++)
        {
            // Linear, case-insensitive match on the tag. A missing tag logs an error and returns a
            // visible placeholder instead of empty text.
            if (sheet.dataArray[i].Tags.ToLower() == tagName.ToLower())
            {
                return Fixer((string)typeof(GSLanguagesData).GetProperty(sheet.dataArray[i].languages[PlayerPrefs.GetInt("CFG_Language", 0)]).GetValue(sheet.dataArray[i], null));
            }
        }

        Debug.LogError("LanguagesController: " + tagName + " not found.");
        return "no_translation_found";
    }

    public static string GetValue(int tagIndex)
    {
        if (tagIndex >= 0 && tagIndex < sheet.dataArray.Length)
        {
            return Fixer((string)typeof(GSLanguagesData).GetProperty(sheet.dataArray[tagIndex].languages[PlayerPrefs.GetInt("CFG_Language", 0)]).GetValue(sheet.dataArray[tagIndex], null));
        }

        Debug.LogError("LanguagesController: " + tagIndex.ToString() + " not found.");
        return string.Empty;
    }

    private static string Fixer(string st)
    {
        // Language index 6 is passed through ArabicFixer.Fix and flagged right-aligned.
        // rightAlignment therefore reflects the most recent lookup.
        if (PlayerPrefs.GetInt("CFG_Language", 0) == 6)
        {
            temp = ArabicFixer.Fix(st, false, false);
            _rightAlignment = true;
        }
        else
        {
            temp = st;
            _rightAlignment = false;
        }

        return temp;
    }

}
