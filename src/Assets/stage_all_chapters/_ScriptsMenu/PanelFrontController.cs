using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Front panel of the MenuLevel desk: the mission buttons of the selected act photo,
/// four missions for each of the three difficulties.
/// </summary>
public class PanelFrontController : MonoBehaviour
{
    public enum ButtonType
    {
        Locked,
        Unlocked,
        Completed
    }

    [System.Serializable]
    public class MissionButton
    {
        public Button button;
        public Text titleText;
        public Text difficultyText;
        public Image[] starsImages;
        public GameObject LockedObject;

        private PanelFrontController panelFrontController;
        private int buttonIndex;

        private int _difficultyIndex;
        public int difficultyIndex { get { return _difficultyIndex; } }

        private string _sceneName;
        public string sceneName { get { return _sceneName; } }

        private ButtonType _buttonType;
        public ButtonType buttonType { get { return _buttonType; } }

        public void Initialize(PanelFrontController newPanelFrontController, int newButtonIndex)
        {
            panelFrontController = newPanelFrontController;
            buttonIndex = newButtonIndex;

            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(ClickEvent);
        }

        public void SetValues(bool newUnlocked, int newStars, int newDifficultyIndex, string newSceneName)
        {
            _difficultyIndex = newDifficultyIndex;
            _sceneName = newSceneName;

            if (!newUnlocked)
            {
                _buttonType = ButtonType.Locked;
            }
            else if (newStars >= starsPerMission)
            {
                _buttonType = ButtonType.Completed;
            }
            else
            {
                _buttonType = ButtonType.Unlocked;
            }
        }

        //A tap selects only an unlocked mission
        void ClickEvent()
        {
            if (button.interactable)
            {
                Action();
            }
        }

        public void Action()
        {
            if (panelFrontController != null)
            {
                panelFrontController.MissionButtonAction(buttonIndex);
            }
        }
    }

    #region Variables
    public const int difficultiesQuantity = 3;
    public const int missionsPerDifficulty = 4;
    public const int starsPerMission = 3;

    [SerializeField]
    private MissionButton[] missionButtons = new MissionButton[0];
    [SerializeField]
    private Transform buttonsContainer;

    [SerializeField]
    private Color lockedColor = Color.gray;
    [SerializeField]
    private Color unlockedColor = Color.white;
    [SerializeField]
    private Color completedColor = Color.yellow;

    private bool populated;

    private LevelsPointer activeLevelsPointer;
    #endregion

    #region Public functions
    public MissionButton[] GetMissionButtons { get { return missionButtons; } }

    //Makes the twelve mission buttons and wires them
    public void Populate()
    {
        if (!populated)
        {
            populated = true;

            int buttonsQuantity = difficultiesQuantity * missionsPerDifficulty;

            if (missionButtons.Length < buttonsQuantity)
            {
                MissionButton[] missionButtonsTemp = new MissionButton[buttonsQuantity];

                for (int i = 0; i < buttonsQuantity; i++)
                {
                    missionButtonsTemp[i] = (i < missionButtons.Length && missionButtons[i] != null && missionButtons[i].button != null) ? missionButtons[i] : CreateMissionButton(i);
                }

                missionButtons = missionButtonsTemp;
            }

            for (int i = 0; i < missionButtons.Length; i++)
            {
                missionButtons[i].Initialize(this, i);
                SetMissionButton(string.Empty, i, false, 0, i / missionsPerDifficulty + 1, string.Empty);
            }
        }

        DisableMyGameobject();
    }

    public void EnableMyGameobject()
    {
        gameObject.SetActive(true);
    }

    public void DisableMyGameobject()
    {
        gameObject.SetActive(false);
    }

    public void SetActiveLevelsPointer(LevelsPointer newLevelsPointer)
    {
        activeLevelsPointer = newLevelsPointer;
    }

    public void SetMissionButton(string title, int buttonIndex, bool unlocked, int stars, int difficultyIndex, string sceneName)
    {
        if (buttonIndex < 0 || buttonIndex >= missionButtons.Length)
        {
            Debug.LogError("[PanelFrontController.SetMissionButton]: Invalid button index " + buttonIndex);
            return;
        }

        MissionButton missionButton = missionButtons[buttonIndex];

        missionButton.SetValues(unlocked, stars, difficultyIndex, sceneName);

        missionButton.button.interactable = unlocked;

        if (missionButton.titleText != null)
        {
            TextController.instance.WriteText(missionButton.titleText, unlocked ? title : string.Empty);
        }

        if (missionButton.difficultyText != null)
        {
            TextController.instance.TranslateAndWriteText(missionButton.difficultyText, GetDifficultyTag(difficultyIndex), TextController.ChangeCase.Upper);
        }

        if (missionButton.LockedObject != null)
        {
            missionButton.LockedObject.SetActive(!unlocked);
        }

        for (int i = 0; i < missionButton.starsImages.Length; i++)
        {
            missionButton.starsImages[i].enabled = unlocked;
            missionButton.starsImages[i].color = (i < stars) ? completedColor : lockedColor;
        }

        Image buttonImage = missionButton.button.GetComponent<Image>();

        if (buttonImage != null)
        {
            switch (missionButton.buttonType)
            {
                case ButtonType.Locked:
                    buttonImage.color = lockedColor;
                    break;
                case ButtonType.Completed:
                    buttonImage.color = completedColor;
                    break;
                default:
                    buttonImage.color = unlockedColor;
                    break;
            }
        }
    }

    //Only the act's missions are shown
    public void ActiveMissionButtons(int count)
    {
        for (int i = 0; i < missionButtons.Length; i++)
        {
            missionButtons[i].button.gameObject.SetActive(i < count);
        }
    }

    public void MissionButtonAction(int buttonIndex)
    {
        MissionButton missionButton = missionButtons[buttonIndex];

        if (string.IsNullOrEmpty(missionButton.sceneName) || (activeLevelsPointer != null && !activeLevelsPointer.GetPointerActive))
        {
            SoundController.instance.playDryFire();
            return;
        }

        SoundController.instance.PlayMenuButton();

        //The mission selected is the one the play button starts
        PlayerLevelController.instance.SetCurrentScene(missionButton.sceneName);
        MasterController.instance.MenuLevelPlay.SetMissionIndex(GetSceneNameIndex(missionButton.sceneName, "_M"));
        MasterController.instance.MenuLevelPlay.SetDifficultyIndex(missionButton.difficultyIndex);

        //Turns to the back panel, with the mission details and the token slot
        MasterController.instance.MenuLevelPlay.PanelBackController.EnableMyGameobject();
        MasterController.instance.MenuLevelPlay.PanelBackController.ShowMission(buttonIndex);
        DisableMyGameobject();

        MasterController.instance.StagePointersProgress.SetActiveTokenSlot2D(true);
        MasterController.instance.MenuLevelBtHome.SetPanelActive(true);
    }
    #endregion

    #region Local functions
    public static string GetDifficultyTag(int difficultyIndex)
    {
        switch (difficultyIndex)
        {
            case 2:
                return "titleHard";
            case 3:
                return "titleInsane";
            default:
                return "titleNormal";
        }
    }

    //Reads a number of a scene name "C1_A2_M3_D1", as "_M" -> 3
    static int GetSceneNameIndex(string sceneName, string key)
    {
        int index = sceneName.IndexOf(key);
        int value = 0;

        if (index < 0)
        {
            return value;
        }

        for (int i = index + key.Length; i < sceneName.Length && char.IsDigit(sceneName[i]); i++)
        {
            value = value * 10 + (sceneName[i] - '0');
        }

        return value;
    }

    MissionButton CreateMissionButton(int index)
    {
        MissionButton missionButton = new MissionButton();

        GameObject buttonObject = new GameObject("MissionButton_" + index);
        buttonObject.transform.SetParent(buttonsContainer, false);
        buttonObject.AddComponent<Image>();
        missionButton.button = buttonObject.AddComponent<Button>();

        missionButton.titleText = CreateChild("Title", buttonObject.transform).AddComponent<Text>();
        missionButton.difficultyText = CreateChild("Difficulty", buttonObject.transform).AddComponent<Text>();
        missionButton.LockedObject = CreateChild("Locked", buttonObject.transform);

        missionButton.starsImages = new Image[starsPerMission];

        for (int i = 0; i < starsPerMission; i++)
        {
            missionButton.starsImages[i] = CreateChild("Star" + (i + 1), buttonObject.transform).AddComponent<Image>();
        }

        return missionButton;
    }

    static GameObject CreateChild(string childName, Transform parent)
    {
        GameObject child = new GameObject(childName);
        child.transform.SetParent(parent, false);
        return child;
    }
    #endregion
}
