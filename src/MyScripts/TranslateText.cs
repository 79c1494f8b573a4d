/*
 * Each time the object is enabled, it waits for TextController.instance to exist, then passes the
 * attached Text or TextMesh to it to be translated by tagNameOrIndex, either written at once or
 * typed out with the two delays.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TranslateText : MonoBehaviour
{
    public string tagNameOrIndex;
    public bool typing;
    public float startDelay;
    public float typingDelay;
    private Text myText;
    private TextMesh myTextMesh;
    public TextController.ChangeCase changeCase;

    private void Awake()
    {
        // Text is checked first, so if both components exist only Text is used; with neither,
        // nothing is written.
        if (GetComponent<Text>())
        {
            myText = GetComponent<Text>();
        }
        else if (GetComponent<TextMesh>())
        {
            myTextMesh = GetComponent<TextMesh>();
        }
    }
    private void OnEnable()
    {
        StartCoroutine(CheckText());
    }
    private IEnumerator CheckText()
    {
        // Polls once per frame, so objects enabled before the controller exists still get their
        // text.
        while (TextController.instance == null)
        {
            yield return null;
        }

        if (myText)
        {
            if (typing)
            {
                TextController.instance.TranslateAndWriteTextTyping(myText, tagNameOrIndex, startDelay, typingDelay, false, true, changeCase);
            }
            else
            {
                TextController.instance.TranslateAndWriteText(myText, tagNameOrIndex, true, changeCase);
            }
        }
        else if (myTextMesh)
        {
            if (typing)
            {
                // changeCase is passed only for Text, never for TextMesh.
                TextController.instance.TranslateAndWriteTextTyping(myTextMesh, tagNameOrIndex, startDelay, typingDelay, false, true);
            }
            else
            {
                TextController.instance.TranslateAndWriteText(myTextMesh, tagNameOrIndex, true);
            }
        }

        yield return null;
    }
}
