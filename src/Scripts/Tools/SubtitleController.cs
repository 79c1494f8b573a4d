using UnityEngine;
using UnityEngine.UI;

//The mission's subtitles, shown by animation events of the mission camera (TimeControllerHeaders).
//Each subtitle is a translation tag; ShowSubtitleByIndex writes the one of that index in the player's language.
public class SubtitleController : MonoBehaviour
{
    [SerializeField]
    private GameObject subtitlePanel;
    [SerializeField]
    private Text subtitleText;
    [SerializeField]
    private string[] subtitleTags;

    private void Awake()
    {
        subtitlePanel.SetActive(false);
    }

    public void ShowSubtitles()
    {
        subtitlePanel.SetActive(true);
    }

    public void HideSubtitles()
    {
        subtitlePanel.SetActive(false);
    }

    public void ShowSubtitleByIndex(int subtitleIndex)
    {
        if (subtitleIndex < 0 || subtitleIndex >= subtitleTags.Length)
        {
            Debug.LogWarning("SubtitleController: no subtitle " + subtitleIndex + " (" + subtitleTags.Length + " subtitles).");
            return;
        }

        TextController.instance.TranslateAndWriteText(subtitleText, subtitleTags[subtitleIndex], true);
        ShowSubtitles();
    }
}
