/*
 * Drives the big-head option on the mods menu. CheckPlayerPrefs copies the saved mode into the
 * toggle, and unlocks it only when a current stage is saved and has reached the release stage;
 * otherwise it greys the toggle out and forces the mode off. BigHeadAction passes toggle changes
 * to the game controller and then refreshes the avatar.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuModsScreen : MonoBehaviour
{
    [SerializeField]
    HeadSizeOverrider scriptHeadSizeOverrider;

    // BigHead Sections
    [SerializeField]
    Toggle bigHeadToggle;

    [SerializeField]
    Image bigHeadBaseImage;

    [SerializeField]
    Color normalBaseColor;

    bool firstToggleCheck = true;

    public void CheckPlayerPrefs()
    {
        bigHeadToggle.isOn = InventoryController.instance.GetBigHeadMode();

        if (PlayerPrefs.HasKey("PLR_currentStage"))
        {
            if (InventoryController.instance.GetCurrentStage() >= InventoryController.instance.GetCurrentStageReleaseBigHeadMode())
            {
                bigHeadToggle.interactable = true;

                bigHeadBaseImage.color = normalBaseColor;
            }
            else
            {
                BigHeadInactive();
            }
        }
        else
        {
            BigHeadInactive();
        }
    }

    void BigHeadInactive()
    {
        bigHeadToggle.interactable = false;

        bigHeadBaseImage.color = Color.gray;

        bigHeadToggle.isOn = false;

        InventoryController.instance.SetBigHeadMode(false);
    }

    public void BigHeadAction()
    {
        MasterController.instance.MenuGameController.SetBigHead(bigHeadToggle.isOn, firstToggleCheck);

        // Only the first BigHeadAction call passes true as SetBigHead's second argument; every
        // later call passes false.
        firstToggleCheck = false;

        MasterController.instance.AvatarController.UpdateBigHead();
    }
}
