using System.Linq;
using System.Reflection;
using DraveZo;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// A mission's set-up and direction, shooting, reloading, enemies, hostages, damage, props and the boss.
public class MissionPlayTests : GameTest
{
    const string Kevlar = "kV3vR8sT2mQa", FastLoader = "fL8dR2wQ5zXc";
    static GameController Game { get { return MasterController.instance.GameController; } }
    static TimeControllerHeaders CameraEvents { get { return MasterController.instance.TimeControllerHeaders; } }
    static MagazineController MainMagazine { get { return MasterController.instance.MainMagazineController; } }

    // the player owns one more of the item and equips it for the next mission, as the equipment slots do
    static void Equip(string key)
    {
        InventoryController.instance.GainItemQuantityOnInventory(InventoryController.instance.GetItem(key));
        InventoryController.instance.AddEquippedItem(key);
    }

    // the mission camera's events that open the HUD and allow shooting
    static void OpenHud()
    {
        CameraEvents.OpenTarges();
        CameraEvents.AllowShooting();
        Host.RunSeconds(1);
    }

    // the camera's scene event: its actor comes out of a spawner and acts
    static GameObject SceneEvent(int index)
    {
        int before = Game.GetActiveCharactersCount();
        CameraEvents.DoEvent(index);
        Assert.True(Host.RunUntil(() => Game.GetActiveCharactersCount() > before, 90));
        Host.Run(2);
        return Game.GetActiveCharacter();
    }

    // a finger on the screen: the touch area's pointer-down, the touch held a few frames, then lifted
    static void Touch()
    {
        Host.SetTouches(new Touch { phase = TouchPhase.Began, position = new Vector2(640, 360) });
        ExecuteEvents.Execute(GameObject.Find("TouchArea"), new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
        Host.Run(1);
        Host.SetTouches(new Touch { phase = TouchPhase.Stationary, position = new Vector2(640, 360) });
        Host.Run(3);
        Host.SetTouches(new Touch { phase = TouchPhase.Ended, position = new Vector2(640, 360) });
        Host.Run(1);
        Host.SetTouches();
        Host.RunSeconds(1);
    }

    // what ShotController does with the RaycastHit of a bullet that hit this collider
    static void Hit(Collider collider)
    {
        RaycastHit hit = new RaycastHit { collider = collider, point = collider.transform.position, normal = Vector3.back };
        typeof(ShotController).GetMethod("VFXShot", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(MasterController.instance.ShotController, new object[] { new Ray(Vector3.zero, Vector3.forward), hit, false });
        Host.Run(2);
    }

    static Collider Part(GameObject human, string name)
    {
        return human.GetComponentsInChildren<CharacterBodyParts>(true).First(p => p.name == name).GetComponent<Collider>();
    }

    [Fact]
    public void TheMissionStartsWithItsLivesStarScoresLoadoutEquippedItemsAndFilledPools()
    {
        StartGame();
        Equip(Kevlar);
        Equip(FastLoader);
        LoadScene("C1_A1_M1_D1");

        Assert.Equal(3, Game.GetLives());
        Assert.Equal(3, Game.GetShields());
        Assert.Equal(3, Game.GetReloadImmediates());
        Assert.Equal(3, Find<UIController>().transform.Find("HUD/HudShields").GetComponentsInChildren<HudLivesShieldsChild>().Length);
        Assert.Equal(0, MasterController.instance.ShotController.GetActiveWeaponIndex());
        Assert.Equal((6, 6), (MainMagazine.ammoLoaded, Game.GetCurrentWeaponAmmo()));
        Assert.Equal(MasterController.instance.EnemyPooler.pooledAmount, Find<EnemyPooler>().GetComponentsInChildren<HumanController>(true).Length);
        Assert.Equal(MasterController.instance.HostagePooler.pooledAmount, Find<HostagePooler>().GetComponentsInChildren<HumanController>(true).Length);
        Assert.Equal(Game.MAXACTIVECHARACTERS, Find<UIController>().transform.Find("Crosshairs").childCount);

        OpenHud();
        Hit(Part(SceneEvent(0), "head"));
        Assert.Equal(500f / 3000f, Find<StarBarController>().transform.Find("barFill").GetComponent<Image>().fillAmount, 3);
        AssertNoNewExceptions();
    }

    [Fact]
    public void CameraEventsSpawnActorsPauseForThemAndRunSubtitlesTeleportsAndDarkness()
    {
        StartGame();
        OpenHud();
        GameObject enemy = SceneEvent(0);
        Assert.Equal(HumanController.HumanType.Enemy, enemy.GetComponent<HumanController>().humanType);
        Assert.Equal(GameObject.Find("EnemySpawner0").transform.position, enemy.transform.position);
        Assert.True(enemy.GetComponent<Animator>().triggerLog.Count > 0);
        CameraEvents.DoEvent(1);
        Host.RunSeconds(0.5f);
        Assert.Equal(HumanController.HumanType.Hostage, GameObject.Find("HostageSpawner0").GetComponentInChildren<HumanController>().humanType);

        Animation camera = GameObject.Find("Animation Camera").GetComponent<Animation>();
        CameraEvents.AnimationPauseConditional();
        Host.Run(3);
        Assert.Equal(0f, camera[camera.clip.name].speed);
        Hit(Part(enemy, "head"));
        GameObject.Find("HostageSpawner0").GetComponentInChildren<HostageController>().DoneAnimation();
        Host.RunSeconds(1);
        Assert.Equal(1f, camera[camera.clip.name].speed);

        CameraEvents.ShowSubtitleByIndex(1);
        GameObject subtitlePanel = Find<SubtitleController>().transform.Find("subtitlePanel").gameObject;
        Assert.True(subtitlePanel.activeSelf);
        Assert.Equal("Civilians in the street. Watch your fire!", Find<SubtitleController>().GetComponentInChildren<Text>().text);
        CameraEvents.HideSubtitle();
        Assert.False(subtitlePanel.activeSelf);
        CameraEvents.ExecuteTeleport(0);
        Assert.Equal(GameObject.Find("VehicleTeleportTarget").transform.position, GameObject.Find("Vehicle").transform.position);
        CameraEvents.GI_ActivateDarkness();
        Host.RunSeconds(8);
        Assert.Equal(130f, Camera.main.farClipPlane, 0);
        Assert.False(Game.GetBlockShooting());
        CameraEvents.CloseTarges();
        Host.RunSeconds(1);
        Assert.True(Game.GetBlockShooting());
        AssertNoNewExceptions();
    }

    [Fact]
    public void HoldingATouchInACutsceneSpeedsItUpThenSkipsToTheMission()
    {
        StartGame();
        CameraEvents.CutsceneInputControllerOnWithSkip();
        Host.SetTouches(new Touch { phase = TouchPhase.Began });
        Host.Run(1);
        Host.SetTouches(new Touch { phase = TouchPhase.Stationary });
        Host.Run(10);
        Assert.True(Time.timeScale >= 3f);
        Assert.True(MasterController.instance.TimeController.CutsceneRolling());
        Host.RunSeconds(3.5f);
        Host.SetTouches();
        Host.Run(2);
        Assert.Equal("CameraMission", GameObject.Find("Animation Camera").GetComponent<Animation>().clip.name);
        Assert.False(MasterController.instance.TimeController.CutsceneRolling());
        Assert.Equal(1f, Time.timeScale);
        AssertNoNewExceptions();
    }

    [Fact]
    public void ATouchShotSpendsAmmoAndHitsScoreByBodyPartWithCombos()
    {
        StartGame();
        Touch();
        Assert.Equal(6, MainMagazine.ammoLoaded);
        OpenHud();
        Touch();
        Assert.Equal(5, MainMagazine.ammoLoaded);
        Assert.Equal(1, Game.GetShots());
        // without a touch screen a mouse click shoots, and so does the next one once the button was let go
        for (int ammo = 4; ammo >= 3; ammo--)
        {
            Host.SetMouseButton(0, true);
            Host.Run(1);
            Host.SetMouseButton(0, false);
            Host.RunSeconds(1);
            Assert.Equal(ammo, MainMagazine.ammoLoaded);
        }

        CameraEvents.DoEvent(2);
        Host.RunSeconds(1);
        foreach (HumanController enemy in GameObject.Find("EnemySpawner1").GetComponentsInChildren<HumanController>())
            Hit(Part(enemy.gameObject, "hand_R"));
        Assert.Equal(2, Game.GetDisarms());
        Assert.Equal(650 + 670, Game.GetScore());
        Hit(Part(SceneEvent(0), "head"));
        Assert.Equal(1, Game.GetHeadshots());
        Assert.Equal(1320 + 500, Game.GetScore());
        HumanController runner = SceneEvent(3).GetComponent<HumanController>();
        Hit(Part(runner.gameObject, "chest"));
        Assert.False(runner.GetHumanIsDead());
        Assert.Equal(1820, Game.GetScore());
        Hit(Part(runner.gameObject, "chest"));
        Assert.True(runner.GetHumanIsDead());
        Assert.Equal(1820 + 300, Game.GetScore());
        Assert.Equal(4, Game.GetGangsters());
        Assert.Equal(5, Game.GetHits());
        AssertNoNewExceptions();
    }

    [Fact]
    public void ReloadRefillsTheMagazineAFastLoaderSpeedsItAndSwitchingSwapsTheMagazine()
    {
        StartGame();
        SavedDataController.instance.saveDataOnJson.guns[12].bought = true;
        PlayerPrefs.SetInt("PLR_specialWeaponIndex", 12);
        Equip(FastLoader);
        LoadScene("C1_A1_M2_D1");
        OpenHud();
        Button reload = GameObject.Find("ButtonReload").GetComponent<Button>();
        Animator mainMagazine = MainMagazine.GetComponent<Animator>();

        Touch();
        reload.onClick.Invoke();
        Assert.True(Game.GetIsReloading());
        Assert.Equal(1f / 1.8f, mainMagazine.speed, 3);
        MainMagazine.GetComponent<MagazineAnimationEvents>().BulletsReset();
        MainMagazine.GetComponent<MagazineAnimationEvents>().ReloadComplete();
        Host.Run(5);
        Assert.False(Game.GetIsReloading());
        Assert.Equal(6, MainMagazine.ammoLoaded);

        Touch();
        reload.onClick.Invoke();
        reload.onClick.Invoke();
        Assert.Equal(2, Game.GetReloadImmediates());
        Assert.Equal(100f, mainMagazine.speed);

        MainMagazine.GetComponent<MagazineAnimationEvents>().BulletsReset();
        MainMagazine.GetComponent<MagazineAnimationEvents>().ReloadComplete();
        Host.Run(5);
        GameObject.Find("ButtonChangeWeapon").GetComponent<Button>().onClick.Invoke();
        Host.RunSeconds(1);
        Assert.True(MasterController.instance.ShotController.GetUsingSpecialWeapon());
        Assert.Equal(12, Game.GetCurrentWeaponIndex());
        Touch();
        Assert.Equal(4, MasterController.instance.SpecialMagazineController.ammoLoaded);
        Assert.Equal(6, MainMagazine.ammoLoaded);
        Assert.True(GameObject.Find("MaxWeaponAmmoText").GetComponent<Text>().enabled);
        AssertNoNewExceptions();
    }

    [Fact]
    public void AnEnemyActsOutItsActionAndShootsThePlayerOnItsTimer()
    {
        StartGame();
        OpenHud();
        GameObject enemy = SceneEvent(0);
        Host.RunSeconds(1.5f);
        Assert.Equal(new[] { "GETUPANDSHOOT", "AIM" }, enemy.GetComponent<Animator>().triggerLog);
        Assert.True(enemy.GetComponent<Animator>().GetBool(AnimatorStrings.hash_b_Aiming));
        Assert.Equal(enemy, Game.GetCharacterThatWillShoot());
        Host.RunSeconds(2);
        Assert.Equal(3, Game.GetLives());
        Host.RunSeconds(1);
        Assert.Equal(2, Game.GetLives());
        Host.RunSeconds(2);
        Assert.Equal(1, Game.GetLives());
        AssertNoNewExceptions();
    }

    [Fact]
    public void ShootingAHostageCostsALifeAndTheScore()
    {
        StartGame();
        OpenHud();
        Hit(Part(SceneEvent(0), "head"));
        GameObject hostage = SceneEvent(1);
        Assert.Contains("WalkLeft", hostage.GetComponent<Animator>().triggerLog);
        Hit(Part(hostage, "chest"));
        Assert.Equal(2, Game.GetLives());
        Assert.Equal(1, Game.GetCivillians());
        Assert.Equal(0, Game.GetScore());
        Assert.Equal(0, Game.GetActiveCharactersCount());
        AssertNoNewExceptions();
    }

    [Fact]
    public void EnemyShotsTakeTheShieldsThenTheLivesThenTheContinueScreenRunsOutToGameOver()
    {
        StartGame();
        Equip(Kevlar);
        LoadScene("C1_A1_M1_D1");
        OpenHud();
        SceneEvent(0);
        Host.RunSeconds(5);
        Assert.Equal(new[] { 2, 3 }, new[] { Game.GetShields(), Game.GetLives() });
        Host.RunSeconds(4.5f);
        Assert.Equal(new[] { 0, 3 }, new[] { Game.GetShields(), Game.GetLives() });
        Host.RunSeconds(2);
        Assert.Equal(2, Game.GetLives());
        Assert.Contains("LOSE", Find<UIController>().transform.Find("HUD/HudLives").GetComponentsInChildren<HudLivesShieldsChild>()[2].GetComponent<Animator>().triggerLog);
        Assert.False(Find<UIController>().GetContinueScreenActive());
        Host.RunSeconds(4.5f);
        Assert.Equal(0, Game.GetLives());
        Assert.True(Find<UIController>().GetContinueScreenActive());
        Assert.Equal(0f, Time.timeScale);

        Host.RunSeconds(11);
        Assert.False(Find<UIController>().GetContinueScreenActive());
        Assert.True(Game.GetPlayerIsDead());
        Assert.True(GameObject.Find("GameOverController/GameOver").activeSelf);
        AssertNoNewExceptions();
    }

    [Fact]
    public void AShotBarrelBlowsUpTheEnemyAndGlassInReachAndAShotTrashCanDropsALife()
    {
        StartGame();
        OpenHud();
        HumanController enemy = SceneEvent(0).GetComponent<HumanController>();
        Hit(GameObject.Find("TimelineProp").GetComponent<Collider>());
        Host.RunSeconds(0.5f);
        Assert.True(enemy.GetHumanIsDead());
        Assert.Equal(1, Game.GetGangsters());
        Assert.Equal(2, Game.GetBrokenObjects());
        Assert.False(GameObject.Find("GlassPane"));
        Assert.Equal(650 + 100 + 100, Game.GetScore());

        Hit(GameObject.Find("TrashCan/Bottom").GetComponent<Collider>());
        Assert.Equal(3, Game.GetLives());
        Host.RunSeconds(1);
        Assert.Equal(4, Game.GetLives());
        Hit(GameObject.Find("TrashCan/Bottom").GetComponent<Collider>());
        Host.RunSeconds(1);
        Assert.Equal(4, Game.GetLives());
        AssertNoNewExceptions();
    }

    [Fact]
    public void TheBossAttacksOnItsEventsAndHitsOnItsPartsTakeItThroughItsStagesToItsDeath()
    {
        StartGame();
        LoadScene("C1_A6_M1_D1");
        OpenHud();
        CameraEvents.ShowBossLife();
        BOSSController boss = MasterController.instance.BOSSController;
        boss.ShowRocketLaunchers();
        boss.ShowMinigun();
        CameraEvents.DoEvent(0);
        CameraEvents.DoEvent(2);
        CameraEvents.DoEvent(3);
        Host.RunSeconds(2.5f);
        Assert.Equal(3, boss.GetRocketPoolControllers.Count(r => r.GetRocketActive()));
        Assert.Equal(3, Game.GetLives());
        Host.RunSeconds(1.5f);
        Assert.Equal(4, boss.GetMinePoolControllersActive.Count(m => m.GetMineActive()));
        Assert.Equal(2, Game.GetLives());

        Hit(boss.GetRocketPoolControllers.First(r => r.GetRocketActive()).GetComponentInChildren<Collider>());
        Assert.Equal(2, boss.GetRocketPoolControllers.Count(r => r.GetRocketActive()));
        RectTransform lifeBar = GameObject.Find("UIController/HUD/BOSSLife/Bar").GetComponent<RectTransform>();
        Collider leftLauncher = boss.transform.Find("Helicopter/RocketLaunchers/Left/Collider").GetComponent<Collider>();
        Hit(leftLauncher);
        float barAfterOneShot = lifeBar.offsetMax.x;
        for (int shot = 1; shot < 17; shot++) Hit(leftLauncher);
        Assert.True(boss.GetLeftRocketLauncherDestroyed);
        Assert.Equal(barAfterOneShot - 400f * 480f / 3500f, lifeBar.offsetMax.x, 1);
        Collider minesHolder = boss.transform.Find("Helicopter/MinesHolder").GetComponent<Collider>();
        for (int shot = 0; shot < 200 && boss.GetBossStage < 2; shot++) Hit(minesHolder);
        Assert.Contains("BOSS_GOTOSTAGE2", boss.GetComponent<Animator>().triggerLog);
        for (int shot = 0; shot < 200 && boss.GetBossStage < 3; shot++) Hit(minesHolder);
        Assert.Contains("BOSS_GOTOSTAGE3", boss.GetComponent<Animator>().triggerLog);
        for (int shot = 0; shot < 200 && boss.enabled; shot++) Hit(minesHolder);
        Assert.False(boss.enabled);
        Assert.Equal(barAfterOneShot - 400f * 3470f / 3500f, lifeBar.offsetMax.x, 1);
        Assert.Equal(1, Game.GetGangsters());
        Assert.Equal(0, boss.GetMinePoolControllersActive.Count(m => m.GetMineActive()));
        AssertNoNewExceptions();
    }

    [Fact]
    public void ABodyHitHoldsTheEnemysShotAndItsBodyBlinksBackToItsMaterial()
    {
        StartGame();
        OpenHud();
        GameObject enemy = SceneEvent(0);
        Host.RunSeconds(1.5f);
        Hit(Part(enemy, "chest"));
        Host.RunSeconds(1);
        SkinnedMeshRenderer body = enemy.GetComponentInChildren<SkinnedMeshRenderer>();
        Assert.NotNull(body.sharedMaterial);
        Assert.Same(body.GetComponent<CustomLOD>().GetMaterialHIGH(), body.sharedMaterial);
        Host.RunSeconds(2.5f);
        Assert.Equal(3, Game.GetLives());
        Host.RunSeconds(2);
        Assert.Equal(2, Game.GetLives());
        AssertNoNewExceptions();
    }

    [Fact]
    public void AVestAndADamagedVestGiveTheirShieldsOnceEach()
    {
        StartGame();
        InventoryController.instance.GainItemQuantityOnInventory(InventoryController.instance.GetItem(Kevlar));
        Equip(Kevlar);
        LoadScene("C1_A1_M1_D1");
        OpenHud();
        SceneEvent(0);
        Host.RunSeconds(5);
        Assert.Equal(2, Game.GetShields());
        CameraEvents.CompleteMission();
        Host.Run(5);
        // as saved before the catalogue's last item was added
        System.Collections.Generic.List<SaveDataItems> savedItems = SavedDataController.instance.saveDataOnJson.items;
        SaveDataItems newestItem = savedItems[savedItems.FindIndex(item => item.damaged) - 1];
        savedItems.Remove(newestItem);
        SavedDataController.instance.SaveGameData();
        Restart();
        SaveDataItems newestItemSaved = SavedDataController.instance.saveDataOnJson.items[newestItem.index];
        Assert.Equal((newestItem.name, 0), (newestItemSaved.name, newestItemSaved.quantity));
        ItemsProperties damagedVest = InventoryController.instance.items.Single(item => item.damagedItem);
        Assert.Equal(2, damagedVest.shieldQuantity);
        Assert.Equal(1, InventoryController.instance.GetItemQuantityOnInventory(InventoryController.instance.GetItem(Kevlar)));

        InventoryController.instance.AddEquippedItem(Kevlar);
        InventoryController.instance.AddEquippedItem(damagedVest.key);
        LoadScene("C1_A1_M1_D1");
        Assert.Equal(5, Game.GetShields());
        AssertNoNewExceptions();
    }

    [Fact]
    public void ShotsAndReloadsAreRefusedWhenTheyCannotHappen()
    {
        StartGame();
        OpenHud();
        Button reload = GameObject.Find("ButtonReload").GetComponent<Button>();
        reload.onClick.Invoke();
        Assert.False(Game.GetIsReloading());
        for (int shot = 0; shot < 7; shot++) Touch();
        Assert.Equal(0, MainMagazine.ammoLoaded);
        Assert.Equal(6, Game.GetShots());
        Assert.Contains("ANIMATE", GameObject.Find("ReloadWarningReforced").GetComponent<Animator>().triggerLog);
        CameraEvents.BlockShooting();
        reload.onClick.Invoke();
        Assert.False(Game.GetIsReloading());
        AssertNoNewExceptions();
    }
}
