/*
 * Runs a daily reward pop-up that offers premium currency in two ways, either free or by watching
 * a video. The amounts, labels and button listeners are set once in Start. Every way out, whether
 * claiming or tapping the background, goes through ClosePopUp, which hides the child object and
 * then calls MasterController.ExecuteEvents.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuDailyReward : MonoBehaviour
{
    [SerializeField] private GameObject MyChild;

    [SerializeField] private Text[] amountTexts = null;
    [SerializeField] private Text buttonGetItNowText = null;
    [SerializeField] private Text buttonWatchVideoText = null;
    [SerializeField] private Text titleText = null;

    [SerializeField] private Button buttonGetItNow = null;
    [SerializeField] private Button buttonWatchVideo = null;
    [SerializeField] private Button buttonBG = null;

    void Start()
    {
        // amountTexts needs at least two entries: index 0 shows the free amount and index 1 the
        // amount for watching a video.
        amountTexts[0].text = DraveZo.MenuManager.instance.GetFreeDailyCurrencyPremiumQuantity().ToString();
        amountTexts[1].text = DraveZo.MenuManager.instance.GetAdsDailyCurrencyPremiumQuantity().ToString();

        buttonGetItNowText.text = TextController.instance.TranslateAndChangeCase("titleGetItNow", TextController.ChangeCase.Upper);
        buttonWatchVideoText.text = TextController.instance.TranslateAndChangeCase("titleWatchVideo", TextController.ChangeCase.Upper);
        titleText.text = TextController.instance.TranslateAndChangeCase("titleDailyReward", TextController.ChangeCase.Upper);
        
        buttonGetItNow.onClick.AddListener(() =>
        {
            GetItNow();
        });

        buttonWatchVideo.onClick.AddListener(() =>
        {
            WatchAVideo();
        });

        buttonBG.onClick.AddListener(() =>
        {
            ClosePopUp();
        });
    }

    public void GetItNow()
    {
        // The reward is requested before the pop-up closes, so ExecuteEvents in ClosePopUp runs
        // after the grant call.
        DraveZo.MenuManager.instance.FreeDailyCurrencyPremium();
        ClosePopUp();
    }

    public void WatchAVideo()
    {
        DraveZo.MenuManager.instance.AdsDailyCurrencyPremium();
        ClosePopUp();
    }

    public void OpenPopUp()
    {
        MyChild.SetActive(true);
    }

    public void ClosePopUp()
    {
        MyChild.SetActive(false);
        MasterController.instance.ExecuteEvents();
    }

    public void SkipAction()
    {
        // Skipping takes the free reward, and only while the pop-up is visible, so a skip while it
        // is hidden does nothing.
        if (GetPopUpActive())
        {
            GetItNow();
        }
    }

    public bool GetPopUpActive()
    {
        return MyChild.activeSelf;
    }

}
