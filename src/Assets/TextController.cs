/*
 * A persistent singleton that writes strings into TextMesh and UI Text components, either at once
 * or one character at a time through a coroutine. Every public write path funnels into a full
 * overload. That overload first skips targets that carry a TranslateText component unless
 * forceUpdate is set, then runs the string through DoChangeCase. The TranslateAndWrite variants
 * first resolve a tag name or numeric index through LanguagesController and turn literal
 * backslash-n sequences into line breaks. Immediate writes to UI Text also switch left anchors to
 * right ones when the active language is right-aligned. The typing coroutine started last is kept
 * in coroutineTemp2 so StopTextTyping can halt it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TextController : MonoBehaviour
{
    /// <summary>
    /// The case transform applied by DoChangeCase; FromDocument returns the string unchanged.
    /// </summary>
    public enum ChangeCase
    {
        FromDocument,
        Proper,
        Upper,
        Lower
    }
    /// <summary>
    /// coroutineTemp2 holds only the typing coroutine started most recently; each typing call
    /// overwrites it, so StopTextTyping reaches that one run alone.
    /// </summary>
    private IEnumerator coroutineTemp, coroutineTemp2;
    public static TextController instance;
    /// <summary>
    /// The first instance to wake becomes the shared instance and survives scene loads; any later
    /// copy destroys its whole GameObject.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            // Returning here keeps the duplicate from also being marked DontDestroyOnLoad while
            // its destruction is pending.
            return;
        }

        DontDestroyOnLoad(gameObject);
    }
    /// <summary>
    /// Destroys the whole GameObject this controller sits on, at the end of the current frame as
    /// Unity's Destroy does.
    /// </summary>
    public void DeleteGameObject()
    {
        Destroy(gameObject);
    }
    /// <summary>
    /// Switches only left-anchored alignments (upper, middle or lower left to the matching right)
    /// and only while LanguagesController.rightAlignment is true. Centre and right anchors, and
    /// every anchor in left-to-right languages, stay as they are. It is called by the immediate
    /// Text writes, WriteText and TranslateAndWriteText.
    /// </summary>
    public void CorrectTextAligment(Text textComponent)
    {
        if (LanguagesController.rightAlignment)
        {
            if (textComponent.alignment.Equals(TextAnchor.UpperLeft))
            {
                textComponent.alignment = TextAnchor.UpperRight;
            }
            else if (textComponent.alignment.Equals(TextAnchor.MiddleLeft))
            {
                textComponent.alignment = TextAnchor.MiddleRight;
            }
            else if (textComponent.alignment.Equals(TextAnchor.LowerLeft))
            {
                textComponent.alignment = TextAnchor.LowerRight;
            }
        }
    }
    /// <summary>
    /// Stops the typing coroutine recorded in coroutineTemp2 and forgets it; characters already
    /// shown stay on the component. With nothing recorded it does nothing.
    /// </summary>
    public void StopTextTyping()
    {
        if(coroutineTemp2 != null)
        {
            StopCoroutine(coroutineTemp2);
            coroutineTemp2 = null;
        }

    }
    /* Write Text */
    public void WriteText(TextMesh textComponent, string newString)
    {
        // The shorter overloads fill in forceUpdate = false and ChangeCase.FromDocument before
        // reaching the full overload.
        WriteText(textComponent, newString, ChangeCase.FromDocument);
    }
    public void WriteText(TextMesh textComponent, string newString, bool forceUpdate)
    {
        WriteText(textComponent, newString, forceUpdate, ChangeCase.FromDocument);
    }
    public void WriteText(TextMesh textComponent, string newString, ChangeCase newCase)
    {
        WriteText(textComponent, newString, false, newCase);
    }
    public void WriteText(TextMesh textComponent, string newString, bool forceUpdate, ChangeCase newCase)
    {
        // When the target's GameObject carries a TranslateText component the write is skipped with
        // a log message; forceUpdate = true bypasses this check.
        if (!forceUpdate && textComponent.gameObject.GetComponent<TranslateText>())
        {
            Debug.Log(textComponent.gameObject.name + " has TranslateText component.");
            return;
        }

        textComponent.text = null;
        textComponent.text = DoChangeCase(newString, newCase);
    }
    /* Write Text Typing */
    public void WriteTextTyping(TextMesh textComponent, string newString, float startDelay, float typeDelay)
    {
        WriteTextTyping(textComponent, newString, startDelay, typeDelay, false, false, ChangeCase.FromDocument);
    }
    public void WriteTextTyping(TextMesh textComponent, string newString, float startDelay, float typeDelay, bool isAsync)
    {
        WriteTextTyping(textComponent, newString, startDelay, typeDelay, isAsync, false, ChangeCase.FromDocument);
    }
    public void WriteTextTyping(TextMesh textComponent, string newString, float startDelay, float typeDelay, bool isAsync, bool forceUpdate)
    {
        WriteTextTyping(textComponent, newString, startDelay, typeDelay, isAsync, forceUpdate, ChangeCase.FromDocument);
    }
    public void WriteTextTyping(TextMesh textComponent, string newString, float startDelay, float typeDelay, bool isAsync, ChangeCase newCase)
    {
        WriteTextTyping(textComponent, newString, startDelay, typeDelay, isAsync, false, newCase);
    }
    /// <summary>
    /// Clears the target at once and applies the case change up front, then hands the finished
    /// string to TypeText, which reveals it over time.
    /// </summary>
    public void WriteTextTyping(TextMesh textComponent, string newString, float startDelay, float typeDelay, bool isAsync, bool forceUpdate, ChangeCase newCase)
    {
        if (!forceUpdate && textComponent.gameObject.GetComponent<TranslateText>())
        {
            Debug.Log(textComponent.gameObject.name + " has TranslateText component.");
            return;
        }
        textComponent.text = null;
        string text = DoChangeCase(newString, newCase);

        // Recording the coroutine lets StopTextTyping halt this run. A previous run on the same
        // component stops at its next check once the text no longer matches what it last wrote.
        coroutineTemp2 = TypeText(textComponent, text, startDelay, typeDelay, isAsync);
        StartCoroutine(coroutineTemp2);
    }
    //Text
    public void WriteText(Text textComponent, string newString)
    {
        WriteText(textComponent, newString, ChangeCase.FromDocument);
    }
    public void WriteText(Text textComponent, string newString, bool forceUpdate)
    {
        WriteText(textComponent, newString, forceUpdate, ChangeCase.FromDocument);
    }
    public void WriteText(Text textComponent, string newString, ChangeCase newCase)
    {
        WriteText(textComponent, newString, false, newCase);
    }
    public void WriteText(Text textComponent, string newString, bool forceUpdate, ChangeCase newCase)
    {
        if (!forceUpdate && textComponent.gameObject.GetComponent<TranslateText>())
        {
            Debug.Log(textComponent.gameObject.name + " has TranslateText component.");
            return;
        }
        // Text targets also get the right-to-left alignment correction before the new string is
        // written.
        CorrectTextAligment(textComponent);
        textComponent.text = null;
        textComponent.text = DoChangeCase(newString, newCase);
    }
    public void WriteTextTyping(Text textComponent, string newString, float startDelay, float typeDelay)
    {
        WriteTextTyping(textComponent, newString, startDelay, typeDelay, false, false, ChangeCase.FromDocument);
    }
    public void WriteTextTyping(Text textComponent, string newString, float startDelay, float typeDelay, bool isAsync)
    {
        WriteTextTyping(textComponent, newString, startDelay, typeDelay, isAsync, false, ChangeCase.FromDocument);
    }
    public void WriteTextTyping(Text textComponent, string newString, float startDelay, float typeDelay, bool isAsync, bool forceUpdate)
    {
        WriteTextTyping(textComponent, newString, startDelay, typeDelay, isAsync, forceUpdate, ChangeCase.FromDocument);
    }
    public void WriteTextTyping(Text textComponent, string newString, float startDelay, float typeDelay, bool isAsync, ChangeCase newCase)
    {
        WriteTextTyping(textComponent, newString, startDelay, typeDelay, isAsync, false, newCase);
    }
    public void WriteTextTyping(Text textComponent, string newString, float startDelay, float typeDelay, bool isAsync, bool forceUpdate, ChangeCase newCase)
    {
        if (!forceUpdate && textComponent.gameObject.GetComponent<TranslateText>())
        {
            Debug.Log(textComponent.gameObject.name + " has TranslateText component.");
            return;
        }
        textComponent.text = null;
        string text = DoChangeCase(newString, newCase);
        
        coroutineTemp2 = TypeText(textComponent, text, startDelay, typeDelay, isAsync);
        StartCoroutine(coroutineTemp2);
    }
    public void TranslateAndWriteText(TextMesh textComponent, string tagNameOrIndex)
    {
        TranslateAndWriteText(textComponent, tagNameOrIndex, ChangeCase.FromDocument);
    }
    public void TranslateAndWriteText(TextMesh textComponent, string tagNameOrIndex, bool forceUpdate)
    {
        TranslateAndWriteText(textComponent, tagNameOrIndex, forceUpdate, ChangeCase.FromDocument);
    }
    public void TranslateAndWriteText(TextMesh textComponent, string tagNameOrIndex, ChangeCase newCase)
    {
        TranslateAndWriteText(textComponent, tagNameOrIndex, false, newCase);
    }
    public void TranslateAndWriteText(TextMesh textComponent, string tagNameOrIndex, bool forceUpdate, ChangeCase newCase)
    {
        // Unlike WriteText, the TranslateAndWrite paths skip TranslateText targets silently, with
        // no log.
        if (!forceUpdate && textComponent.gameObject.GetComponent<TranslateText>())
        {
            return;
        }
        textComponent.text = null;
        textComponent.text = TranslateAndChangeCase(tagNameOrIndex, newCase);
    }
    public void TranslateAndWriteTextTyping(TextMesh textComponent, string tagNameOrIndex, float startDelay, float typeDelay, bool isAsync)
    {
        TranslateAndWriteTextTyping(textComponent, tagNameOrIndex, startDelay, typeDelay, isAsync, false, ChangeCase.FromDocument);
    }
    public void TranslateAndWriteTextTyping(TextMesh textComponent, string tagNameOrIndex, float startDelay, float typeDelay, bool isAsync, bool forceUpdate)
    {
        TranslateAndWriteTextTyping(textComponent, tagNameOrIndex, startDelay, typeDelay, isAsync, forceUpdate, ChangeCase.FromDocument);
    }
    public void TranslateAndWriteTextTyping(TextMesh textComponent, string tagNameOrIndex, float startDelay, float typeDelay, bool isAsync, ChangeCase newCase)
    {
        TranslateAndWriteTextTyping(textComponent, tagNameOrIndex, startDelay, typeDelay, isAsync, false, newCase);
    }
    public void TranslateAndWriteTextTyping(TextMesh textComponent, string tagNameOrIndex, float startDelay, float typeDelay, bool isAsync, bool forceUpdate, ChangeCase newCase)
    {
        if (!forceUpdate && textComponent.gameObject.GetComponent<TranslateText>())
        {
            return;
        }
        textComponent.text = null;
        string text = TranslateAndChangeCase(tagNameOrIndex, newCase);
        
        coroutineTemp2 = TypeText(textComponent, text, startDelay, typeDelay, isAsync);
        StartCoroutine(coroutineTemp2);
    }
    /// <summary>
    /// Waits startDelay, then shows one more character per step and waits typeDelay after each one,
    /// including the last. With isAsync false the waits are WaitForSeconds and so follow
    /// Time.timeScale; with isAsync true they go through CoroutineUtil.WaitForRealSeconds. For "Hi"
    /// it shows "H", waits, shows "Hi", waits and ends, taking startDelay + 2 × typeDelay in total.
    /// An empty string only waits startDelay.
    /// </summary>
    private IEnumerator TypeText(TextMesh textComponent, string newString, float startDelay, float typeDelay, bool isAsync)
    {
        if (isAsync)
        {
            yield return CoroutineUtil.WaitForRealSeconds(startDelay);
        }
        else
        {
            yield return new WaitForSeconds(startDelay);
        }

        for (int i = 0; i < newString.Length; i++)
        {
            textComponent.text = newString.Substring(0, i + 1);
            if (isAsync)
            {
                yield return CoroutineUtil.WaitForRealSeconds(typeDelay);
            }
            else
            {
                yield return new WaitForSeconds(typeDelay);
            }
            // If anything else changed the text during the wait, such as another write or a newer
            // typing run, this run stops instead of overwriting it.
            if (textComponent.text != newString.Substring(0, i + 1)) yield break;

        }
    }
    public void TranslateAndWriteText(Text textComponent, string tagNameOrIndex)
    {
        TranslateAndWriteText(textComponent, tagNameOrIndex, ChangeCase.FromDocument);
    }
    public void TranslateAndWriteText(Text textComponent, string tagNameOrIndex, bool forceUpdate)
    {
        TranslateAndWriteText(textComponent, tagNameOrIndex, forceUpdate, ChangeCase.FromDocument);
    }
    public void TranslateAndWriteText(Text textComponent, string tagNameOrIndex, ChangeCase newCase)
    {
        TranslateAndWriteText(textComponent, tagNameOrIndex, false, newCase);
    }
    public void TranslateAndWriteText(Text textComponent, string tagNameOrIndex, bool forceUpdate, ChangeCase newCase)
    {
        if (!forceUpdate && textComponent.gameObject.GetComponent<TranslateText>())
        {
            return;
        }
        CorrectTextAligment(textComponent);
        textComponent.text = null;
        textComponent.text = TranslateAndChangeCase(tagNameOrIndex, newCase);
    }
    public void TranslateAndWriteTextTyping(Text textComponent, string tagNameOrIndex, float startDelay, float typeDelay, bool isAsync)
    {
        TranslateAndWriteTextTyping(textComponent, tagNameOrIndex, startDelay, typeDelay, isAsync, false, ChangeCase.FromDocument);
    }
    public void TranslateAndWriteTextTyping(Text textComponent, string tagNameOrIndex, float startDelay, float typeDelay, bool isAsync, bool forceUpdate)
    {
        TranslateAndWriteTextTyping(textComponent, tagNameOrIndex, startDelay, typeDelay, isAsync, forceUpdate, ChangeCase.FromDocument);
    }
    public void TranslateAndWriteTextTyping(Text textComponent, string tagNameOrIndex, float startDelay, float typeDelay, bool isAsync, ChangeCase newCase)
    {
        TranslateAndWriteTextTyping(textComponent, tagNameOrIndex, startDelay, typeDelay, isAsync, false, newCase);
    }
    public void TranslateAndWriteTextTyping(Text textComponent, string tagNameOrIndex, float startDelay, float typeDelay, bool isAsync, bool forceUpdate, ChangeCase newCase)
    {
        if (!forceUpdate && textComponent.gameObject.GetComponent<TranslateText>())
        {
            return;
        }
        textComponent.text = null;
        string text = TranslateAndChangeCase(tagNameOrIndex, newCase);

        coroutineTemp2 = TypeText(textComponent, text, startDelay, typeDelay, isAsync);
        StartCoroutine(coroutineTemp2);
    }
    /// <summary>
    /// The same typing loop as the TextMesh version, applied to a UI Text, including the
    /// stop-on-foreign-change check.
    /// </summary>
    private IEnumerator TypeText(Text textComponent, string newString, float startDelay, float typeDelay, bool isAsync)
    {
        if (isAsync)
        {
            yield return CoroutineUtil.WaitForRealSeconds(startDelay);
        }
        else
        {
            yield return new WaitForSeconds(startDelay);
        }

        for (int i = 0; i < newString.Length; i++)
        {
            textComponent.text = newString.Substring(0, i + 1);
            if (isAsync)
            {
                yield return CoroutineUtil.WaitForRealSeconds(typeDelay);
            }
            else
            {
                yield return new WaitForSeconds(typeDelay);
            }
            if (textComponent.text != newString.Substring(0, i + 1)) yield break;
        }
    }
    public string TranslateAndChangeCase(string tagNameOrIndex)
    {
        return TranslateAndChangeCase(tagNameOrIndex, ChangeCase.FromDocument);
    }
    /// <summary>
    /// Resolves a localisation entry and prepares it for display: lookup by index or by name, then
    /// line-break conversion, then the case change.
    /// </summary>
    public string TranslateAndChangeCase(string tagNameOrIndex, ChangeCase newCase)
    {
        string translatedText;

        // Any string that parses as an int, such as "12" or "-3", is treated as an index;
        // everything else, such as "title", is looked up by name.
        if (int.TryParse(tagNameOrIndex, out int tagIndex))
        {
            DebugOnEditor.Log("tagIndex: " + tagIndex);
            translatedText = LanguagesController.GetValue(tagIndex);
        }
        else
        {
            translatedText = LanguagesController.GetValue(tagNameOrIndex);
        }

        // The verbatim pattern matches the two characters backslash and n, which are replaced by a
        // real line break.
        translatedText = translatedText.Replace(@"\n", "\n");
        translatedText = DoChangeCase(translatedText, newCase);
        return translatedText;
    }
    public string DoChangeCase(string newString, ChangeCase newCase)
    {
        // Null and empty input both come back as string.Empty, so callers and TypeText never
        // receive null from here.
        if (newString == null || Equals(newString, string.Empty))
            return string.Empty;

        string newStringTemp = newString;
        switch (newCase)
        {
            // Proper lowercases the whole string and uppercases only its first character. "hELLO
            // wORLD" becomes "Hello world", and " abc" stays " abc" because its first character is
            // a space.
            case ChangeCase.Proper:
                if (!string.IsNullOrEmpty(newString))
                {
                    newStringTemp = newString.ToLower();
                    char[] newChar = newStringTemp.ToCharArray();
                    newChar[0] = char.ToUpper(newChar[0]);
                    newStringTemp = new string(newChar);
                }
                break;
            // ToUpper and ToLower use the current culture's casing rules.
            case ChangeCase.Upper:
                newStringTemp = newString.ToUpper();
                break;
            case ChangeCase.Lower:
                newStringTemp = newString.ToLower();
                break;
            default:
                break;
        }
        return newStringTemp;
    }
}
