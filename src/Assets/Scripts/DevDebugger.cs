using UnityEngine;
using UnityEngine.UI;

//Developer overlay: FPS counter, mission timer, AI control and cheats. Every cheat is off by default.
public class DevDebugger : MonoBehaviour
{
    public static DevDebugger instance;

    #region Variables
    //Cheat mode: every mission unlocked, tokens are not spent
    public bool activated = false;
    //The overlay's panel is open (the player takes no damage meanwhile)
    public bool contentActive = false;
    //The AI was playing when the game was started over, so it takes control again in the first mission
    public bool aiControlActiveBeforeStartOver = false;

    public HUDFPS hudfps;

    [SerializeField] private GameObject content;
    [SerializeField] private Text timerText;
    [SerializeField] private Image aiControlIcon;
    [SerializeField] private Text aiControlText;
    //One icon per SureShotIdleController.PlayerAbility
    [SerializeField] private Sprite[] aiControlIcons;

    private bool fpsLogging;
    private float timeTemp;
    private int minutesTemp, secondsTemp, hundredthsTemp;
    #endregion

    #region LifeSpan
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        SetContentActive(contentActive);
    }

    private void Update()
    {
        UpdateTimerText();
    }

    public void DeleteGameObject()
    {
        Destroy(gameObject);
    }
    #endregion

    #region Timer
    //Time spent on the current scene
    void UpdateTimerText()
    {
        timeTemp = Time.timeSinceLevelLoad;
        minutesTemp = (int)(timeTemp / 60f);
        secondsTemp = (int)(timeTemp % 60f);
        hundredthsTemp = (int)((timeTemp * 100f) % 100f);
        timerText.text = string.Format("{0:00}:{1:00}.{2:00}", minutesTemp, secondsTemp, hundredthsTemp);
    }

    public string GetTimerTextValue
    {
        get { return timerText.text; }
    }
    #endregion

    #region Overlay buttons
    public void ToggleContent()
    {
        SetContentActive(!contentActive);
    }

    public void SetContentActive(bool newState)
    {
        contentActive = newState;
        content.SetActive(newState);
    }

    public void ToggleActivated()
    {
        activated = !activated;
    }

    public bool CanCheat()
    {
        return activated;
    }

    public void ToggleInvincibility()
    {
        if (CanCheat() && MasterController.instance.GameController)
        {
            MasterController.instance.GameController.SetDeveloperInvincibility(!MasterController.instance.GameController.GetDeveloperInvincibility());
        }
    }

    public void ToggleInfiniteAmmo()
    {
        if (CanCheat() && MasterController.instance.GameController)
        {
            MasterController.instance.GameController.SetInfiniteAmmo(!MasterController.instance.GameController.GetInfiniteAmmo());
        }
    }

    public void CompleteMission(int starsQuantity)
    {
        if (CanCheat() && MasterController.instance.GameController)
        {
            SetContentActive(false);
            MasterController.instance.GameController.CHEAT_CompleteMission(starsQuantity);
        }
    }

    //Each tap starts the FPS log, the next one stops it: its min, average and max are kept (hudfps.fpsLogValues) and written to the log
    public void ToggleFPSLogging()
    {
        fpsLogging = !fpsLogging;
        if (fpsLogging)
        {
            hudfps.SetBoolAndStartLogging();
        }
        else
        {
            hudfps.StopLogging();
        }
    }
    #endregion

    #region AI Control
    //Each tap hands the game to the next AI player, then back to the real player
    public void AIControlButtonAction()
    {
        int nextAbility = PlayerLevelController.artificialIntelligence + 1;
        if (nextAbility >= (int)SureShotIdleController.PlayerAbility.Perfect)
        {
            MasterController.instance.SureShotIdleController.SetArtificialIntelligenceActive(false);
            AIControlChangeIcon((int)SureShotIdleController.PlayerAbility.None);
        }
        else
        {
            MasterController.instance.SureShotIdleController.SetArtificialIntelligenceActive(true, nextAbility);
        }
    }

    public void AIControlChangeIcon(int playerAbility)
    {
        if (playerAbility >= 0 && playerAbility < aiControlIcons.Length)
        {
            aiControlIcon.sprite = aiControlIcons[playerAbility];
        }
        aiControlText.text = ((SureShotIdleController.PlayerAbility)playerAbility).ToString();
    }
    #endregion
}
