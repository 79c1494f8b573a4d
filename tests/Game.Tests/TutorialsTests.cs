using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The guided tutorials of the menus and of the first mission.
public class TutorialsTests : GameTest
{
    static TutorialsController Tut { get { return TutorialsController.instance; } }
    static Transform Panel { get { return Tut.transform.Find("Canvas/Panel"); } }
    static GameObject Target { get { return Tut.GetProceedButtonScript().targetButton; } }
    static string Info { get { return Tut.GetInformationTextComponent().text; } }
    static bool OnTutorialLayer(GameObject target) { return LayerMask.LayerToName(target.layer) == "UIEvents"; }

    static new void Click(string button) { Panel.Find(button).GetComponent<Button>().onClick.Invoke(); Host.Run(30); }

    // the shown step: its text and whether its target is drawn on the tutorial layer with the finger on it
    static void AssertStep(string info, string target)
    {
        Assert.Equal(info, Info);
        Assert.True(Panel.gameObject.activeInHierarchy);
        Assert.Equal(target != null, Tut.GetFingerPointerRectTransform().gameObject.activeSelf);
        if (target == null) { Assert.True(Panel.Find("SkipStepButton").gameObject.activeSelf); return; }
        Assert.Equal(target, Target.name);
        Assert.True(OnTutorialLayer(Target) && Panel.Find("ProceedButton").gameObject.activeSelf);
    }

    // the main menu tutorial, step by step: Proceed runs each target's own action (the tab buttons open their stores)
    static void WalkMainMenuTutorial()
    {
        Transform menu = Find<MenuUIController>().transform;
        AssertStep("Main menu", null);
        Click("SkipStepButton");
        AssertStep("Weapons", "TabWeapons");
        Click("ProceedButton");
        Assert.True(menu.Find("MainScreen/StoreWeapons/Store").gameObject.activeSelf);
        AssertStep("Items", "TabItems");
        Click("ProceedButton");
        Assert.True(menu.Find("MainScreen/StoreItems/Store").gameObject.activeSelf);
        Assert.False(OnTutorialLayer(menu.Find("MainScreen/Tabs/TabWeapons").gameObject));
        AssertStep("Main menu", "ButtonBack");
        Click("ProceedButton");
    }

    // the intro's animation events have run: the mission is playable
    static void EndIntro()
    {
        TimeControllerHeaders headers = Find<TimeControllerHeaders>();
        headers.OpenTarges();
        headers.AllowShooting();
        Host.Run(10);
    }

    // taps until the dry fires open the reload tutorial
    static void ShootUntilTutorial()
    {
        ShotController shot = MasterController.instance.ShotController;
        Assert.True(Host.RunUntil(() => { shot.Input_StartShooting(); Host.Run(15); shot.Input_StopShooting(); return Time.timeScale == 0; }, 600));
        Host.Run(20);
    }

    [Fact]
    public void MenuTutorialRunsItsStepsInOrderAndIsNotShownAgainAfterARestart()
    {
        StartGame();
        LoadScene("Menu");
        Host.RunSeconds(2);
        Camera menuCamera = GameObject.Find("Main Camera").GetComponent<Camera>();

        Assert.False(menuCamera.enabled);
        WalkMainMenuTutorial();
        Assert.True(Find<MenuUIController>().GetTabStatsSelected);
        Assert.False(Tut.transform.Find("CameraUIEvents").gameObject.activeSelf);
        Assert.True(menuCamera.enabled);

        Restart();
        LoadScene("Menu");
        Host.RunSeconds(2);
        AssertStep("Items", "TabItems");
        Click("SkipButton");
        Assert.False(Tut.transform.Find("CameraUIEvents").gameObject.activeSelf);
        Assert.True(GameObject.Find("Main Camera").GetComponent<Camera>().enabled);
        Assert.Equal(1, PlayerPrefs.GetInt("TUT_presentedMainMenu"));
        Assert.Equal(1, PlayerPrefs.GetInt("TUT_presentedBuyAdrenaline"));
        AssertNoNewExceptions();
    }

    [Fact]
    public void DeskTutorialPointsAtTheFirstActPhotoWhoseActionZoomsIn()
    {
        StartGame();
        LoadScene("MenuLevel");
        Host.RunSeconds(2.5f);

        AssertStep("", "Pointer1Action");
        Assert.False(GameObject.Find("Main Camera").GetComponent<Camera>().enabled);
        Click("ProceedButton");
        Assert.Equal(1, Find<StagePointersProgress>().GetLevelBack());
        Assert.True(GameObject.Find("Main Camera").GetComponent<Camera>().enabled);
        Assert.False(OnTutorialLayer(GameObject.Find("Pointer1Action")));
        Assert.Equal(1, PlayerPrefs.GetInt("TUT_presentedMenuLevel"));
        AssertNoNewExceptions();
    }

    [Fact]
    public void FirstMissionPlacesItsTutorialPrefabsAndPausesForItsTutorialsUntilProceed()
    {
        StartGame();
        TimeControllerHeaders headers = Find<TimeControllerHeaders>();
        GameController game = MasterController.instance.GameController;
        headers.InstantiateCutscenePrefab();
        Host.Run(2);
        Transform intro = GameObject.Find("CutsceneObjects").transform.Find("IntroCutscene");
        Assert.All(headers.GetCutsceneCameras(), camera => Assert.Equal(intro, camera.parent));
        headers.ResetGameValues();
        Host.Run(2);
        BreakableObject_Intact pane = GameObject.Find("Moveable").GetComponentInChildren<BreakableObject_Intact>();
        pane.GetComponent<Collider>().SendMessage("Animate", new RaycastHit { collider = pane.GetComponent<Collider>() });
        Assert.False(pane.gameObject.activeSelf);
        headers.ResetGameValues();
        Host.Run(2);
        Assert.True(GameObject.Find("Moveable").GetComponentInChildren<BreakableObject_Intact>().gameObject.activeSelf);
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Moveable");
        EndIntro();

        ShootUntilTutorial();
        Assert.True(game.GetGamePaused());
        AssertStep("Reload", "MagazineMain");
        GameObject magazine = Target;
        Click("ProceedButton");
        Assert.Equal(1, Time.timeScale);
        Assert.False(game.GetGamePaused() || Tut.GetShowingTutorial() || OnTutorialLayer(magazine));

        headers.DoEvent(1);
        Host.Run(30);
        HumanController hostage = Object.FindObjectsOfType<HumanController>().First(h => h.humanType == HumanController.HumanType.Hostage);
        hostage.GetComponentInChildren<CharacterBodyParts>().Animate();
        Host.Run(20);
        Assert.Equal(0, Time.timeScale);
        AssertStep("Civilians", null);
        Click("SkipStepButton");
        Assert.Equal(1, Time.timeScale);
        Assert.False(game.GetGamePaused());
        Assert.Equal(1, PlayerPrefs.GetInt("TUT_presentedCharacterKill"));
        AssertNoNewExceptions();
    }

    // TutorialsController.currentEvent counts every step shown since the program started; a menu tutorial after
    // the mission's tutorials must still prepare each of its steps
    [Fact]
    public void MenuTutorialAfterTheMissionTutorialsHighlightsEachOfItsSteps()
    {
        StartGame();
        EndIntro();
        ShootUntilTutorial();
        Click("ProceedButton");
        LoadScene("Menu");
        Host.RunSeconds(2);

        WalkMainMenuTutorial();
        AssertNoNewExceptions();
    }
}
