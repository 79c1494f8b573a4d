using DraveZo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The mission select boards, picking a mission, Play, the next-mission animation,
// the old MenuLevel desk and the old Menu hub.
public class MissionSelectAndMenusTests : GameTest
{
    const string Board = "ChapterBoards/Board C", Panels = "Canvas/MainScrollView/MainScroll/Panels/";

    static GameObject Go(string path) { return GameObject.Find(path); }
    static new void Click(string path) { Go(path).GetComponent<Button>().onClick.Invoke(); Host.Run(5); }
    static void Click(Button button) { button.onClick.Invoke(); Host.Run(5); }
    static Vector3 Camera() { return Go("Main Camera").transform.position; }
    static string TextOf(Component c, string path) { return c.transform.Find(path).GetComponent<Text>().text; }
    static ActPhotoController Photo(int chapter, int act) { return Go(Board + chapter + "/Photos/Photo A" + act).GetComponent<ActPhotoController>(); }
    static GameObject Part(int chapter, int act, string path) { return Photo(chapter, act).transform.Find(path).gameObject; }
    static MissionButtonController MissionButton(int i) { return Go(Panels + "MissionSelectPanel/Viewport/Content").transform.GetChild(i).GetComponent<MissionButtonController>(); }
    static PanelFrontController.MissionButton DeskMission(int i) { return Find<PanelFrontController>().GetMissionButtons[i]; }
    static bool Shown(string screen) { return Find<MenuUIController>().transform.Find("MainScreen/" + screen).gameObject.activeInHierarchy; }

    // a mission played and completed with these stars, as the save holds it
    static void Complete(string scene, int stars)
    {
        SaveDataMissionProgress save = PlayerLevelController.instance.GetMissionsSave(scene);
        save.stars = stars;
        save.timesPlayed = 1;
    }

    void SaveAndRestart()
    {
        SavedDataController.instance.SaveGameData();
        Restart();
    }

    // on the mission select board: an act photo, a mission button, then Select
    static void PickMission(int act, int button)
    {
        Click(Photo(1, act).button);
        Click(MissionButton(button).button);
        Click("Canvas/BottomBar/Select");
    }

    // the camera ends in front of the photo the animation went to
    static void AssertCameraOn(ActPhotoController photo)
    {
        Assert.Equal(photo.transform.position.x, Camera().x, 2);
        Assert.Equal(photo.transform.position.y, Camera().y, 2);
    }

    [Fact]
    public void ChapterButtonsMoveBetweenBoardsAndPhotosShowTheirLocksFromTheStarsSaved()
    {
        StartGame(2);
        Click(Board + "1/BoardCanvas/NextChapter");
        Host.Run(90);
        Assert.Equal(20f, Camera().x, 2);
        Click(Board + "2/BoardCanvas/PreviousChapter");
        Host.Run(90);
        Assert.Equal(0f, Camera().x, 2);

        // stage 2 with no star: act 1 open, act 2 locked and showing the 8 stars it needs, act 3 locked without a count
        Assert.True(Photo(1, 1).button.interactable);
        Assert.False(Part(1, 1, "LockedObject").activeSelf);
        Assert.False(Photo(1, 2).button.interactable);
        Assert.True(Part(1, 2, "LockedObject").activeSelf);
        Assert.True(Part(1, 2, "StarsToUnlockObject").activeSelf);
        Assert.Equal("8", Part(1, 2, "StarsToUnlockObject/Text").GetComponent<Text>().text);
        Assert.False(Part(1, 3, "StarsToUnlockObject").activeSelf);

        for (int m = 1; m <= 3; m++) Complete("C1_A1_M" + m + "_D1", 3);
        SaveAndRestart();
        Assert.True(Photo(1, 2).button.interactable);
        Assert.False(Part(1, 2, "LockedObject").activeSelf);
        Assert.False(Part(1, 2, "StarsToUnlockObject").activeSelf);
        AssertNoNewExceptions();
    }

    // the four normal missions of act 1 completed open the act's first hard mission
    void StartWithAct1NormalDone()
    {
        StartGame(2);
        int[] stars = { 3, 2, 1, 1 };
        for (int m = 1; m <= 4; m++) Complete("C1_A1_M" + m + "_D1", stars[m - 1]);
        SaveAndRestart();
    }

    [Fact]
    public void ChoosingAHardMissionShowsItsStateAndMakesItTheCurrentScene()
    {
        StartWithAct1NormalDone();
        Click(Photo(1, 1).button);
        MissionButtonController second = MissionButton(1), hard = MissionButton(4), locked = MissionButton(5);
        Assert.Equal("Middle East: Side Mission 1", TextOf(second, "Mission"));
        Assert.Equal("Star_Full", second.transform.Find("StarsBG/Star2").GetComponent<Image>().sprite.name);
        Assert.Equal("Star_Empty", second.transform.Find("StarsBG/Star3").GetComponent<Image>().sprite.name);
        Assert.False(second.transform.Find("TagNew").GetComponent<Image>().enabled);
        Assert.Equal("Hard", TextOf(hard, "DifficultyBG/Difficulty"));
        Assert.True(hard.button.interactable && hard.transform.Find("TagNew").GetComponent<Image>().enabled);
        Assert.False(locked.button.interactable);

        Click(hard.button);
        Assert.Equal("MIDDLE EAST: MAIN MISSION", Go(Panels + "MissionInfoPanel/Name").GetComponent<Text>().text);
        Click("Canvas/BottomBar/Select");
        Assert.Equal("C1_A1_M1_D2", PlayerLevelController.instance.GetCurrentScene());
        Assert.Equal(2, PlayerLevelController.instance.GetCurrentDifficult());

        // every mission of the database has its title on its button (the overlay's cheat mode opens every act)
        DevDebugger.instance.activated = true;
        LoadScene("MissionSelect");
        MissionsDatabase.ChaptersList chapters = MenuManager.instance.GetMissionsDatabase().chapters;
        for (int c = 0; c < chapters.Length; c++)
            for (int a = 0; a < chapters[c].acts.Length; a++)
            {
                Click(Photo(c + 1, a + 1).button);
                for (int m = 0; m < chapters[c].acts[a].missions.Length; m++)
                    Assert.DoesNotContain("translation", TextOf(MissionButton(m), "Mission").ToLower());
            }
        AssertNoNewExceptions();
    }

    [Fact]
    public void PlaySpendsATokenAndLoadsTheChosenMission()
    {
        StartWithAct1NormalDone();
        int tokens = MenuManager.instance.GetTokensAmount();
        PickMission(1, 4);
        Click("Canvas/BottomBar/Play/PlayButton");
        Assert.Equal(tokens - 1, MenuManager.instance.GetTokensAmount());
        Assert.True(Host.RunUntil(() => Host.ActiveSceneName == "C1_A1_M1_D2", 300));
        Restart();
        Assert.Equal(tokens - 1, MenuManager.instance.GetTokensAmount());
        AssertNoNewExceptions();
    }

    [Fact]
    public void PlayOverweightOrWithoutTokensOpensAPopUpInstead()
    {
        StartGame(2);
        PickMission(1, 0);
        for (int i = 0; i < 4; i++) MenuManager.instance.AddEquippedItem("bB6gX2aM8mOw");
        int tokens = MenuManager.instance.GetTokensAmount();
        Click("Canvas/BottomBar/Play/PlayButton");
        Assert.True(Find<AdjustWeightPopUp>().GetPopUpActive());
        Assert.Equal(tokens, MenuManager.instance.GetTokensAmount());

        for (int i = 0; i < 4; i++) MenuManager.instance.RemoveEquippedItem("bB6gX2aM8mOw");
        InventoryController.instance.SetCurrencyQuantity(CurrenciesDatabase.CurrencyType.Token, 0);
        Click("Canvas/BottomBar/Play/PlayButton");
        Host.Run(90);
        Assert.True(Find<MenuLevelTokensPopUp>().GetPopUpActive());
        Assert.Equal("MissionSelect", Host.ActiveSceneName);
        AssertNoNewExceptions();
    }

    [Fact]
    public void NextMissionGoesToTheNextActsPhotoAndSelectsItsFirstMission()
    {
        StartGame(2);
        for (int m = 1; m <= 4; m++) Complete("C1_A1_M" + m + "_D1", 3);
        SaveAndRestart();

        Click("Canvas/BottomBar/NextMission");
        Host.Run(90);
        AssertCameraOn(Photo(1, 2));
        Assert.Equal("C1_A2_M1_D1", PlayerLevelController.instance.GetCurrentScene());
        Assert.True(Go("Canvas/BottomBar/Play").activeSelf);
        AssertNoNewExceptions();
    }

    // next to the released mission, the animation goes to the act still to play, counted over the
    // chapters; the released mission itself is coming soon
    [Fact]
    public void NextToTheReleasedMissionTheAnimationGoesToTheChapterTwoActStillToPlay()
    {
        StartGame(8);
        for (int a = 1; a <= 6; a++)
            for (int m = 0; m < 12; m++) Complete("C1_A" + a + "_M" + (m % 4 + 1) + "_D" + (m / 4 + 1), 3);
        Complete("C2_A1_M1_D1", 3);
        SaveAndRestart();

        Click("Canvas/BottomBar/NextMission");
        Host.Run(90);
        AssertCameraOn(Photo(2, 1));
        Assert.Equal("C2_A1_M2_D1", PlayerLevelController.instance.GetCurrentScene());

        Click(Photo(2, 2).button);
        Assert.False(MissionButton(0).button.interactable);
        Assert.NotNull(MissionButton(0).transform.Find("Inner/ComingSoonText"));
        AssertNoNewExceptions();
    }

    // from the Menu's Play to the desk, then the first act's photo and its first mission
    void OpenDeskOnFirstMission()
    {
        StartGame(2);
        LoadScene("Menu");
        Click("MenuUI/MainScreen/StatsScreen/ButtonPlay");
        Assert.True(Host.RunUntil(() => Host.ActiveSceneName == "MenuLevel", 300));
        Host.Run(10);
        Click("Pointer1Action/Button");
        Assert.True(Go("PanelFront").activeSelf);
        Assert.Equal("Middle East: Main Mission", DeskMission(0).titleText.text);
        Assert.True(DeskMission(0).button.interactable);
        Assert.False(DeskMission(1).button.interactable);
        Click(DeskMission(0).button);
        Assert.True(Go("PanelBack").activeSelf);
        Assert.Equal("MIDDLE EAST: MAIN MISSION", Go("PanelBack/Title").GetComponent<Text>().text);
    }

    [Fact]
    public void DeskPhotoShowsTheActsMissionsAndAMissionStartsWithAToken()
    {
        OpenDeskOnFirstMission();
        int tokens = InventoryController.instance.GetTokensQuantity();
        Click("Canvas/TokenSlot2D/ButtonStart");
        Assert.Equal(tokens - 1, InventoryController.instance.GetTokensQuantity());
        AssertNoNewExceptions();
        Assert.True(Host.RunUntil(() => Host.ActiveSceneName == "C1_A1_M1_D1", 300));
    }

    [Fact]
    public void DeskWithoutTokensOpensTheTokensPopUpAndHomeStepsBackToTheMenu()
    {
        OpenDeskOnFirstMission();
        InventoryController.instance.SetCurrencyQuantity(CurrenciesDatabase.CurrencyType.Token, 0);
        Click("Canvas/TokenSlot2D/ButtonStart");
        Host.Run(90);
        Assert.True(Find<MenuLevelTokensPopUp>().GetPopUpActive());
        Assert.Equal("MenuLevel", Host.ActiveSceneName);

        Click("Canvas/ButtonHome");
        Assert.True(Go("PanelFront").activeSelf);
        Click("Canvas/ButtonHome");
        Host.Run(90);
        Assert.Null(Go("PanelFront"));
        Assert.Equal(new Vector3(0, 8, 0), Camera());
        Click("Canvas/ButtonHome");
        Assert.True(Host.RunUntil(() => Host.ActiveSceneName == "Menu", 300));
        AssertNoNewExceptions();
    }

    [Fact]
    public void DeskChapterButtonsMoveTheCameraBetweenBoards()
    {
        StartGame(8);
        for (int a = 1; a <= 6; a++)
            for (int m = 0; m < 12; m++) Complete("C1_A" + a + "_M" + (m % 4 + 1) + "_D" + (m / 4 + 1), 3);
        LoadScene("MenuLevel");
        Click("Canvas/WorldBase/ButtonNextChapter");
        Host.Run(90);
        Assert.Equal(new Vector3(20, 8, 0), Camera());
        Assert.Equal("CHAPTER 2", Go("Canvas/WorldBase/Text").GetComponent<Text>().text);
        Click("Canvas/WorldBase/ButtonPreviousChapter");
        Host.Run(90);
        Assert.Equal(new Vector3(0, 8, 0), Camera());

        // the second board's first photo starts a mission of chapter 2
        Click("Canvas/WorldBase/ButtonNextChapter");
        Host.Run(90);
        Click("Pointer7Action/Button");
        Click(DeskMission(0).button);
        Click("Canvas/TokenSlot2D/ButtonStart");
        AssertNoNewExceptions();
        Assert.True(Host.RunUntil(() => Host.ActiveSceneName == "C2_A1_M1_D1", 300));
    }

    [Fact]
    public void MenuTabsSwitchScreensBackReturnsAndStartPlaysTheMissionChosen()
    {
        StartGame(7);
        Complete("C1_A1_M1_D1", 3);
        PickMission(1, 1);
        LoadScene("Menu");
        const string tabs = "MenuUI/MainScreen/Tabs/";
        Assert.True(Shown("StatsScreen"));
        Click(tabs + "TabMods");
        Assert.True(Shown("ModsScreen") && !Shown("StatsScreen"));
        Click("MenuUI/BarPanel/ButtonBack");
        Assert.True(Shown("StatsScreen") && !Shown("ModsScreen"));
        Click(tabs + "TabWeapons");
        Assert.True(Shown("StoreWeapons/Store") && !Shown("StatsScreen"));
        Click(tabs + "TabItems");
        Assert.True(Shown("StoreItems/Store") && !Shown("StoreWeapons/Store"));
        Click(tabs + "TabStats");
        Assert.True(Shown("StatsScreen") && !Shown("StoreItems/Store"));
        AssertNoNewExceptions();

        Click("MenuUI/MainScreen/StatsScreen/ButtonStartMission");
        Assert.True(Host.RunUntil(() => Host.ActiveSceneName == "C1_A1_M2_D1", 300));
    }
}
