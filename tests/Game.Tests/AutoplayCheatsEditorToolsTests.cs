using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DraveZo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The AI autoplayer, the developer overlay's cheats, and the editor tools through the editor's hooks.
public class AutoplayCheatsEditorToolsTests : GameTest
{
    static GameController Game { get { return MasterController.instance.GameController; } }
    static TimeControllerHeaders CameraEvents { get { return MasterController.instance.TimeControllerHeaders; } }
    static SureShotIdleController Ai { get { return MasterController.instance.SureShotIdleController; } }

    static new void Click(string overlayButton) { DevDebugger.instance.transform.Find(overlayButton).GetComponent<Button>().onClick.Invoke(); Host.Run(2); }

    static void WaitForScene(string name)
    {
        Assert.True(Host.RunUntil(() => Host.ActiveSceneName == name && !FXLoadingAnimationController.instance.GetCalledLoadNextScene(), 1500));
        Host.Run(10);
    }

    static void EnemyShots(int shots)
    {
        for (int i = 0; i < shots; i++) { Game.EnemyShot(null); Host.RunSeconds(0.3f); }
    }

    // a touch on the mission screen, as InputController passes it on
    static void Shoot()
    {
        MasterController.instance.ShotController.Input_StartShooting();
        Host.Run(2);
        MasterController.instance.ShotController.Input_StopShooting();
        Host.RunSeconds(1);
    }

    static int UnlockedActs() { return UnityEngine.Object.FindObjectsOfType<ActPhotoController>().Count(a => a.GetComponentInChildren<Button>(true).interactable); }

    // runs frames as the engine would around the AI: each shot it fires hits the body part nearest its aim on screen
    // (if one is within 40 px), and a reload's magazine animation ends with its events after a second
    static bool RunAsEngine(Func<bool> until, float seconds)
    {
        int shots = Game.GetShots(), reloading = 0;
        for (int frame = 0; frame < seconds * 30 && !until(); frame++)
        {
            Host.Step();
            if (Game.GetShots() > shots)
            {
                Camera camera = GameObject.Find("Camera Environment").GetComponent<Camera>();
                Func<CharacterBodyParts, float> distance = p => ((Vector2)camera.WorldToScreenPoint(p.transform.position) - Ai.GetTargetPosition()).magnitude;
                CharacterBodyParts part = UnityEngine.Object.FindObjectsOfType<CharacterBodyParts>().Where(p => !p.fatherHumanController.GetHumanIsDead()).OrderBy(distance).FirstOrDefault();
                if (part != null && distance(part) < 40)
                {
                    RaycastHit hit = new RaycastHit { collider = part.GetComponent<Collider>(), point = part.transform.position, normal = Vector3.back };
                    typeof(ShotController).GetMethod("VFXShot", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(MasterController.instance.ShotController, new object[] { new Ray(Vector3.zero, Vector3.forward), hit, false });
                }
            }
            shots = Game.GetShots();
            reloading = Game.GetIsReloading() ? reloading + 1 : 0;
            if (reloading == 30)
            {
                MagazineController magazine = MasterController.instance.ShotController.GetUsingSpecialWeapon() ? MasterController.instance.SpecialMagazineController : MasterController.instance.MainMagazineController;
                magazine.GetComponent<MagazineAnimationEvents>().BulletsReset();
                magazine.GetComponent<MagazineAnimationEvents>().ReloadComplete();
            }
        }
        return until();
    }

    [Fact]
    public void TheAiPlaysTheMissionItIsGivenThenClearsThePopUpsAndPlaysTheNextMission()
    {
        StartGame(2);
        Click("ButtonAI");
        Assert.Equal(1, PlayerLevelController.artificialIntelligence);
        Assert.Equal("TinkyWinky", DevDebugger.instance.transform.Find("ButtonAI/Text").GetComponent<Text>().text);
        WaitForScene("C1_A1_M1_D1");
        Assert.True(Ai.GetIdleMode());
        Assert.True(Game.GetDeveloperInvincibility());

        CameraEvents.OpenTarges();
        CameraEvents.AllowShooting();
        // a hostage walks off while the camera follows it, an enemy still in view
        CameraEvents.DoEvent(1);
        CameraEvents.DoEvent(0);
        Assert.True(Host.RunUntil(() => Game.GetActiveCharactersCount() == 2 && Game.GetCharacterThatWillShoot(), 90));
        Game.GetCharacterThatWillShoot().GetComponent<HostageController>().DoneAnimation();
        Assert.True(RunAsEngine(() => Game.GetActiveCharactersCount() == 0, 30));
        foreach (int sceneEvent in new[] { 2, 3 })
        {
            CameraEvents.DoEvent(sceneEvent);
            Host.RunSeconds(0.5f);
            Assert.True(RunAsEngine(() => Game.GetActiveCharactersCount() == 0, 30));
        }
        Assert.Equal(4, Game.GetGangsters());

        // the daily reward is due when MissionSelect opens again
        PlayerPrefs.SetString("CFG_lastDailyRewardDate", DateTime.Now.AddHours(-25).ToBinary().ToString());
        CameraEvents.CompleteMission();
        Host.Run(2);
        Find<ScoreBoardController>().AnimateContentText();
        WaitForScene("MissionSelect");
        Assert.True(MasterController.instance.MenuDailyReward.GetPopUpActive());
        Assert.True(Host.RunUntil(() => !MasterController.instance.MenuDailyReward.GetPopUpActive(), 300));
        WaitForScene("C1_A1_M2_D1");
        Assert.True(PlayerLevelController.instance.GetMissionsSave("C1_A1_M1_D1").stars > 0);
        Assert.True(Ai.GetIdleMode());
        AssertNoNewExceptions();
    }

    // GameOverController's AI branch: the AI uses the continue video once, retries a lost mission, and after four deaths
    // retries it one level wiser
    [Fact]
    public void TheAiRetriesALostMissionAndAfterFourDeathsRetriesItOneLevelWiser()
    {
        StartGame(2);
        Click("ButtonAI");
        Click("ButtonDebug");
        Click("Content/ButtonCheats");
        Click("ButtonDebug");
        Find<MissionSelectionScreenController>().ClickEvent_PlayButton("C1_A1_M1_D1");
        for (int defeat = 1; defeat <= 2; defeat++)
        {
            WaitForScene("C1_A1_M1_D1");
            Assert.Equal(defeat, PlayerLevelController.instance.GetCurrentMissionSave().timesPlayed);
            Click("ButtonDebug");
            Click("Content/ButtonInvincibility");
            Click("ButtonDebug");
            CameraEvents.OpenTarges();
            EnemyShots(3);
            Assert.True(MasterController.instance.UIController.GetContinueScreenActive());
            Host.RunSeconds(8);
            Assert.False(Game.GetPlayerIsDead());
            EnemyShots(3);
            GameController lost = Game;
            Assert.True(Host.RunUntil(() => !lost, 1500));
        }
        WaitForScene("C1_A1_M1_D1");
        Assert.Equal(3, PlayerLevelController.instance.GetCurrentMissionSave().timesPlayed);
        Assert.Equal(2, PlayerLevelController.artificialIntelligence);
        Assert.Equal("Dipsy", DevDebugger.instance.transform.Find("ButtonAI/Text").GetComponent<Text>().text);
        Assert.True(Ai.GetIdleMode());
        AssertNoNewExceptions();
    }

    [Fact]
    public void TheOverlaysCheatsActOnlyInCheatModeAndItsFpsLogWritesTheMinAverageAndMax()
    {
        StartGame(2);
        int tokens = InventoryController.instance.GetTokensQuantity();
        Assert.True(UnlockedActs() < 7);
        Find<MissionSelectionScreenController>().ClickEvent_PlayButton("C1_A1_M1_D1");
        WaitForScene("C1_A1_M1_D1");
        Assert.Equal(tokens - 1, InventoryController.instance.GetTokensQuantity());
        CameraEvents.OpenTarges();
        CameraEvents.AllowShooting();
        MagazineController magazine = MasterController.instance.MainMagazineController;
        string fpsLog = Path.Combine(Application.persistentDataPath, "LOG_FPS.txt");

        // out of cheat mode the cheat buttons do nothing
        Click("ButtonDebug");
        Click("Content/ButtonInvincibility");
        Click("Content/ButtonInfiniteAmmo");
        Click("Content/ButtonComplete3Stars");
        Click("ButtonDebug");
        Game.EnemyShot(null);
        Shoot();
        Assert.Equal((2, 5, false), (Game.GetLives(), magazine.ammoLoaded, Game.GetPlaySessionEnded()));
        Assert.False(File.Exists(fpsLog));

        // in cheat mode: no damage, no ammo spent; the FPS log, on then off, writes its min, max and average
        Click("ButtonDebug");
        Click("Content/ButtonCheats");
        Click("Content/ButtonInvincibility");
        Click("Content/ButtonInfiniteAmmo");
        Click("Content/ButtonFPSLog");
        Click("ButtonDebug");
        Game.EnemyShot(null);
        Shoot();
        Assert.Equal((2, 5), (Game.GetLives(), magazine.ammoLoaded));
        Host.RunSeconds(2);
        Click("ButtonDebug");
        Click("Content/ButtonFPSLog");
        Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(File.ReadAllText(fpsLog), @"\b30\.00\b").Count);
        Click("Content/ButtonComplete3Stars");
        Assert.True(Game.GetPlaySessionEnded());
        Assert.Equal(3, PlayerLevelController.instance.GetMissionsSave("C1_A1_M1_D1").stars);

        // every act opens, and missions cost no token
        Game.ButtonProceedAction();
        WaitForScene("MissionSelect");
        Assert.Equal(UnityEngine.Object.FindObjectsOfType<ActPhotoController>().Length, UnlockedActs());
        Find<MissionSelectionScreenController>().ClickEvent_PlayButton("C1_A1_M2_D1");
        WaitForScene("C1_A1_M2_D1");
        Assert.Equal(tokens - 1, InventoryController.instance.GetTokensQuantity());
        AssertNoNewExceptions();
    }

    [Fact]
    public void TheEditorToolsCutADecalHangACableMakeKeysAndPreviewTheCutsceneFieldOfView()
    {
        StartGame();

        // a 3 x 3.5 quad through a unit decal box: the decal is the quad's 1 x 1 part inside the box, lifted off it along its
        // normal, its UVs projected across the box
        Mesh quad = new Mesh
        {
            vertices = new[] { new Vector3(-1, -2, 0), new Vector3(-1, 1.5f, 0), new Vector3(2, 1.5f, 0), new Vector3(2, -2, 0) },
            uv = new[] { Vector2.zero, Vector2.up, Vector2.one, Vector2.right },
            triangles = new[] { 0, 1, 2, 0, 2, 3 }
        };
        Mesh decal = new Mesh();
        new GameObject("Decal").AddComponent<Decal_BHV>().GenerateDecalMesh(quad, new GameObject("Wall").transform, decal);
        Vector3[] v = decal.vertices;
        int[] t = decal.triangles;
        Assert.Equal(1f, Enumerable.Range(0, t.Length / 3).Sum(i => Vector3.Cross(v[t[3 * i + 1]] - v[t[3 * i]], v[t[3 * i + 2]] - v[t[3 * i]]).magnitude / 2), 3);
        for (int i = 0; i < v.Length; i++)
        {
            Assert.True(Mathf.Abs(v[i].x) <= 0.5001f && Mathf.Abs(v[i].y) <= 0.5001f && Mathf.Approximately(v[i].z, -0.01f));
            Assert.True((decal.uv[i] - new Vector2(0.5f + v[i].x, 0.5f + v[i].y)).magnitude < 0.001f);
        }

        // two curved points 8 m apart: the cable's context-menu item draws it in 8 segments, sagging most in the middle
        PoleCableGenerator cable = new GameObject("Cable").AddComponent<PoleCableGenerator>();
        PoleCableGeneratorPoint[] poles = { new GameObject("Pole0").AddComponent<PoleCableGeneratorPoint>(), new GameObject("Pole1").AddComponent<PoleCableGeneratorPoint>() };
        poles[0].transform.position = new Vector3(0, 5, 0);
        poles[1].transform.position = new Vector3(8, 5, 0);
        typeof(PoleCableGenerator).GetField("Points", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(cable, poles);
        Assert.True(Host.RunContextMenu(cable, "_DrawLine"));
        LineRenderer line = cable.GetComponent<LineRenderer>();
        Assert.Equal(9, line.positionCount);
        Assert.Equal(new Vector3(4, 4.8f, 0), line.GetPosition(4));
        Assert.Equal(4.9125f, line.GetPosition(1).y, 4);
        Assert.Equal(poles[1].transform.position, line.GetPosition(8));

        // the databases' inspectors add entries under new random keys, which then find them
        ItemsDatabase items = ScriptableObject.CreateInstance<ItemsDatabase>();
        items.AddItem();
        items.AddItem();
        items.items[1].name = "Medkit";
        Assert.All(items.items, i => Assert.Matches("^[0-9a-zA-Z]{12}$", i.key));
        Assert.NotEqual(items.items[0].key, items.items[1].key);
        Assert.Equal((1, "Medkit"), (items.FindItemIndexByKey(items.items[1].key), items.GetItemName(items.items[1].key)));
        CurrenciesDatabase currencies = ScriptableObject.CreateInstance<CurrenciesDatabase>();
        currencies.AddCurrency();
        currencies.currencies[0].playerPrefsName = "CUR_gems";
        Assert.Equal("CUR_gems", currencies.GetCurrencyPlayerPrefsName(currencies.currencies[0].key));

        // out of play mode, the cutscene export previews its field of view on the main camera
        GameObject export = new GameObject("CutsceneExport");
        export.AddComponent<TimeControllerHeadersExport>();
        Camera.main.fieldOfView = 60;
        Host.RunEditorUpdate(export);
        Assert.Equal(45f, Camera.main.fieldOfView);
        AssertNoNewExceptions();
    }
}

