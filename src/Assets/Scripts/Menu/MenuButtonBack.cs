/*
 * Drives one back button whose behaviour depends on two flags. SetOtherScreenOn and
 * SetSettingsOptionsOn show the button and make it clickable, and ResetButtonBack hides it and
 * clears both flags. Action reads the flags to decide where a press leads.
 */
using UnityEngine;
using UnityEngine.UI;
using DraveZo;

public class MenuButtonBack : MonoBehaviour
{
    bool settingsOptionsOn = false;
    bool otherScreenOn = false;

    [SerializeField] private Image btImage;
    [SerializeField] private Sprite homeImage;
    [SerializeField] private Sprite backImage;
    [SerializeField] private Color backImageColor;

    Button myButton;

    /// <summary>
    /// Sets up the back sprite and tint once; the later state methods only enable or disable the
    /// images and never swap the sprite.
    /// </summary>
    private void Awake() {
        myButton = GetComponent<Button>();
        btImage.color = backImageColor;
        btImage.sprite = backImage;
    }

    public void SetOtherScreenOn()
    {
        otherScreenOn = true;
        settingsOptionsOn = false;
        btImage.enabled = true;
        myButton.image.enabled = true;
        myButton.interactable = true;
    }

    public void SetSettingsOptionsOn()
    {
        // otherScreenOn is left unchanged here, so both flags can be true at once.
        settingsOptionsOn = true;
        btImage.enabled = true;
        myButton.image.enabled = true;
        myButton.interactable = true;
    }

    public void ResetButtonBack()
    {
        settingsOptionsOn = false;
        otherScreenOn = false;
        btImage.enabled = false;
        myButton.image.enabled = false;
        myButton.interactable = false;
    }

    public void Action()
    {
        // The settings flag is checked first and only it is cleared, so with both flags set the
        // first press returns to the settings main screen and the next press takes the
        // other-screen branch.
        if (settingsOptionsOn)
        {
            MasterController.instance.MenuSettingsController.ShowSettingsMainScreen();
            settingsOptionsOn = false;
        }
        else if (otherScreenOn)
        {
            MasterController.instance.MenuUIController.TabStatsAction();
            // Reapplies the user's configured width and height in full-screen mode when leaving
            // the other screen.
            Screen.SetResolution(UserConfigController.instance.GetWidthCurrent(), UserConfigController.instance.GetHeightCurrent(), true);
            ResetButtonBack();
        }
    }

    public void BackToMissionsMenu()
    {
        FXLoadingAnimationController.instance.LoadNextScene("MissionSelect", true);
    }

    public bool GetOtherScreenOn()
    {
        return otherScreenOn;
    }

    public bool GetSettingsOptionsOn()
    {
        return settingsOptionsOn;
    }

    public bool GetSettingsPanelOpen()
    {
        if (otherScreenOn || settingsOptionsOn)
        {
            return true;
        }
        return false;
    }
}
