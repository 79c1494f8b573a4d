using System.Linq;
using DraveZo;
using UnityEngine;
using Xunit;

// JOBS.md 1 and 3: the boot scene creates the persistent controllers and routes the player.
public class StartUpTests : GameTest
{
    [Fact]
    public void NewPlayerIsSentToTheFirstMissionWhichStarts()
    {
        StartGame();

        Assert.Equal("C1_A1_M1_D1", Host.ActiveSceneName);
        Assert.Equal("C1_A1_M1_D1", PlayerLevelController.instance.GetCurrentScene());
        GameController game = MasterController.instance.GameController;
        Assert.Equal(PlayerLevelController.instance.GetCurrentMissionLives(), game.GetLives());
        Assert.Equal(MasterController.instance.EnemyPooler.pooledAmount, Find<EnemyPooler>().GetComponentsInChildren<HumanController>(true).Length);
        Assert.Equal(1, PlayerLevelController.instance.GetCurrentMissionSave().timesPlayed);
        Assert.True(SoundController.instance && GunsController.instance && TextController.instance && StoreController.instance
            && InventoryController.instance && TutorialsController.instance && UserConfigController.instance && AnalyticsController.instance
            && SavedDataController.instance && IconGenerator.instance && AdsController.instance && DevDebugger.instance);
        AssertNoNewExceptions();
    }

    [Fact]
    public void PlayerPastTheFirstStageStartsAtMissionSelectWithOneControllerOfEachKind()
    {
        StartGame(2);

        Assert.Equal("MissionSelect", Host.ActiveSceneName);
        Assert.NotNull(MenuManager.instance);
        Assert.NotNull(Find<MissionSelectionScreenController>());
        Assert.Single(Object.FindObjectsOfType<SoundController>());
        Assert.Single(Object.FindObjectsOfType<InventoryController>());
        AssertNoNewExceptions();
    }
}
