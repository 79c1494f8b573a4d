using UnityEngine;
using UnityEngine.UI;

namespace DraveZo
{
    /// <summary>
    /// Settings panel of the mission select screen: audio, video, vibration, language, credits,
    /// logout, delete the saved data and quit.
    /// </summary>
    public class MenuSettingsPanelController : MonoBehaviour
    {
        [Header("References")]
        [SerializeField] private GameObject mainSettingsObject;
        [SerializeField] private Text title;

        [Header("Audio")]
        [SerializeField] private Text musicTitleText;
        [SerializeField] private Slider musicSlider;
        [SerializeField] private Text soundFXTitleText;
        [SerializeField] private Slider soundFXSlider;

        [Header("Video")]
        [SerializeField] private Text resolutionTitleText;
        [SerializeField] private Text resolutionText;
        [SerializeField] private Button previousResolutionButton;
        [SerializeField] private Button nextResolutionButton;
        [SerializeField] private Text frameRateTitleText;
        [SerializeField] private Text frameRateText;
        [SerializeField] private Button previousFrameRateButton;
        [SerializeField] private Button nextFrameRateButton;
        [SerializeField] private Text vsyncTitleText;
        [SerializeField] private Text vsyncText;
        [SerializeField] private Button vsyncButton;

        [Header("Options")]
        [SerializeField] private Text vibrateTitleText;
        [SerializeField] private Text vibrateText;
        [SerializeField] private Button vibrateButton;
        [SerializeField] private Text languageTitleText;
        [SerializeField] private Text languageText;
        [SerializeField] private Button previousLanguageButton;
        [SerializeField] private Button nextLanguageButton;
        [SerializeField] private Text applyLanguageText;
        [SerializeField] private Button applyLanguageButton;

        [Header("General")]
        [SerializeField] private Text creditsTitleText;
        [SerializeField] private Text creditsText;
        [SerializeField] private Text logoutText;
        [SerializeField] private Button logoutButton;
        [SerializeField] private Text deleteText;
        [SerializeField] private Button deleteButton;
        [SerializeField] private Text quitText;
        [SerializeField] private Button quitButton;

        // Language chosen with the arrows, applied with the apply button (the scene reloads)
        private int selectedLanguageIndex;

        private bool refreshingValues;

        void Awake()
        {
            musicSlider.onValueChanged.AddListener(ChangeEvent_MusicVolume);
            soundFXSlider.onValueChanged.AddListener(ChangeEvent_SoundFXVolume);

            previousResolutionButton.onClick.AddListener(ClickEvent_PreviousResolution);
            nextResolutionButton.onClick.AddListener(ClickEvent_NextResolution);
            previousFrameRateButton.onClick.AddListener(ClickEvent_PreviousFrameRate);
            nextFrameRateButton.onClick.AddListener(ClickEvent_NextFrameRate);
            vsyncButton.onClick.AddListener(ClickEvent_Vsync);
            vibrateButton.onClick.AddListener(ClickEvent_Vibrate);
            previousLanguageButton.onClick.AddListener(ClickEvent_PreviousLanguage);
            nextLanguageButton.onClick.AddListener(ClickEvent_NextLanguage);
            applyLanguageButton.onClick.AddListener(ClickEvent_ApplyLanguage);
            logoutButton.onClick.AddListener(ClickEvent_Logout);
            deleteButton.onClick.AddListener(ClickEvent_DeleteSave);
            quitButton.onClick.AddListener(ClickEvent_Quit);

            mainSettingsObject.SetActive(false);
        }

        #region Open and Close
        public void Open()
        {
            if (!mainSettingsObject.activeInHierarchy)
            {
                mainSettingsObject.SetActive(true);
            }

            selectedLanguageIndex = MenuManager.instance.GetCurrentLanguageIndex();

            WriteTexts();
            RefreshValues();
        }

        public void Close()
        {
            if (mainSettingsObject.activeInHierarchy)
            {
                mainSettingsObject.SetActive(false);
            }
        }
        #endregion

        #region Texts
        void WriteTexts()
        {
            title.text = MenuManager.instance.TranslateAndChangeCase("titleSettings", TextController.ChangeCase.Upper);
            musicTitleText.text = MenuManager.instance.TranslateAndChangeCase("titleMusic", TextController.ChangeCase.Upper);
            soundFXTitleText.text = MenuManager.instance.TranslateAndChangeCase("titleSoundFX", TextController.ChangeCase.Upper);
            resolutionTitleText.text = MenuManager.instance.TranslateAndChangeCase("titleResolution", TextController.ChangeCase.Upper);
            frameRateTitleText.text = MenuManager.instance.TranslateAndChangeCase("titleFrameRate", TextController.ChangeCase.Upper);
            vsyncTitleText.text = MenuManager.instance.TranslateAndChangeCase("titleVsync", TextController.ChangeCase.Upper);
            vibrateTitleText.text = MenuManager.instance.TranslateAndChangeCase("titleVibrate", TextController.ChangeCase.Upper);
            languageTitleText.text = MenuManager.instance.TranslateAndChangeCase("titleLanguage", TextController.ChangeCase.Upper);
            applyLanguageText.text = MenuManager.instance.TranslateAndChangeCase("titleOk", TextController.ChangeCase.Upper);
            creditsTitleText.text = MenuManager.instance.TranslateAndChangeCase("titleCredits", TextController.ChangeCase.Upper);
            logoutText.text = MenuManager.instance.TranslateAndChangeCase("titleLogOut", TextController.ChangeCase.Upper);
            deleteText.text = MenuManager.instance.TranslateAndChangeCase("titleDelete", TextController.ChangeCase.Upper);
            quitText.text = MenuManager.instance.TranslateAndChangeCase("titleQuit", TextController.ChangeCase.Upper);

            creditsText.text = MenuManager.instance.GetCredits();
        }

        void RefreshValues()
        {
            refreshingValues = true;

            musicSlider.value = MenuManager.instance.GetBGMVolume();
            soundFXSlider.value = MenuManager.instance.GetFXVolume();

            refreshingValues = false;

            resolutionText.text = MenuManager.instance.GetVideoResolutionStageTranslated();
            frameRateText.text = MenuManager.instance.GetFrameRateTarget().ToString();
            vsyncText.text = MenuManager.instance.TranslateAndChangeCase(MenuManager.instance.GetVsyncOn() ? "titleOn" : "titleOff", TextController.ChangeCase.Upper);
            vibrateText.text = MenuManager.instance.TranslateAndChangeCase(MenuManager.instance.GetVibrate() ? "titleOn" : "titleOff", TextController.ChangeCase.Upper);

            languageText.text = MenuManager.instance.GetLanguageName(selectedLanguageIndex);
            applyLanguageButton.interactable = selectedLanguageIndex != MenuManager.instance.GetCurrentLanguageIndex();

            logoutButton.interactable = MenuManager.instance.GetUserIsLoggedIn();
        }
        #endregion

        #region ClickEvents
        void ChangeEvent_MusicVolume(float newVolume)
        {
            if (!refreshingValues)
            {
                MenuManager.instance.SetBGMVolume(newVolume);
            }
        }

        void ChangeEvent_SoundFXVolume(float newVolume)
        {
            if (!refreshingValues)
            {
                MenuManager.instance.SetFXVolume(newVolume);
            }
        }

        void ClickEvent_PreviousResolution()
        {
            MenuManager.instance.Play_SFX_Button();
            MenuManager.instance.PreviousVideoResolution();
            RefreshValues();
        }

        void ClickEvent_NextResolution()
        {
            MenuManager.instance.Play_SFX_Button();
            MenuManager.instance.NextVideoResolution();
            RefreshValues();
        }

        void ClickEvent_PreviousFrameRate()
        {
            MenuManager.instance.Play_SFX_Button();
            MenuManager.instance.PreviousFrameRate();
            RefreshValues();
        }

        void ClickEvent_NextFrameRate()
        {
            MenuManager.instance.Play_SFX_Button();
            MenuManager.instance.NextFrameRate();
            RefreshValues();
        }

        void ClickEvent_Vsync()
        {
            MenuManager.instance.Play_SFX_Button();
            MenuManager.instance.ChangeVsync();
            RefreshValues();
        }

        void ClickEvent_Vibrate()
        {
            MenuManager.instance.Play_SFX_Button();
            MenuManager.instance.ChangeVibrate();
            RefreshValues();
        }

        void ClickEvent_PreviousLanguage()
        {
            MenuManager.instance.Play_SFX_Button();
            selectedLanguageIndex = (selectedLanguageIndex + GetLanguagesCount() - 1) % GetLanguagesCount();
            RefreshValues();
        }

        void ClickEvent_NextLanguage()
        {
            MenuManager.instance.Play_SFX_Button();
            selectedLanguageIndex = (selectedLanguageIndex + 1) % GetLanguagesCount();
            RefreshValues();
        }

        void ClickEvent_ApplyLanguage()
        {
            if (selectedLanguageIndex == MenuManager.instance.GetCurrentLanguageIndex())
            {
                return;
            }

            MenuManager.instance.Play_SFX_Button();
            MenuManager.instance.ChangeLanguage(selectedLanguageIndex);
        }

        void ClickEvent_Logout()
        {
            MenuManager.instance.Play_SFX_Button();
            MenuManager.instance.Logout();
            RefreshValues();
        }

        void ClickEvent_DeleteSave()
        {
            MenuManager.instance.Play_SFX_Button();
            MenuManager.instance.DeleteSave();
        }

        void ClickEvent_Quit()
        {
            MenuManager.instance.Play_SFX_Button();
            MenuManager.instance.QuitGame();
        }
        #endregion

        int GetLanguagesCount()
        {
            return UserConfigController.instance.languagesNames.Length;
        }
    }
}
