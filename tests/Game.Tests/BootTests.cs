/*
 * Boots the game through Harness.Start and checks start-up, a save kept across two starts, a
 * forced update dialog and a reload from the save, reading singletons, currencies and the captured
 * log afterwards. Start takes an optional save folder and a callback that configures the
 * GameBackendServer stub. The restart test passes the same folder to both starts, with
 * EngineHost.Quit between them.
 */
using BrataRen.MergeDragons;
using Stubs.Servers;
using UnityEngine;
using I2.Loc;
using Xunit;

public class BootTests
{
    [Fact]
    public void StartUpLoadsTheDataSignsInAndReachesTheWorldMap()
    {
        Harness.Start();

        string log = Harness.Log.ToString();
        Assert.True(log.Contains("[EventDispatcher] ggevent-gbs-auth-success"), log);
        Assert.True(log.Contains("[Load] CinematicsData"), log);
        // 50 premium gems is the starting amount that the other tests count from.
        Assert.Equal(50, Currencies.Amounts[CurrencyID.Premium]);
        Assert.Equal(SceneID.Scene_WorldMap, Game.Instance.m_currentScene);
        WorldMap_UIEventHandler map = Singleton<WorldMap_UIEventHandler>.Instance;
        // Every one of these map modals must be hidden once the map is reached.
        Assert.All(new Component[] { map.CloudSaveFoundDialog, map.CloudSaveUploadChoiceDialog, map.CloudSaveSettings, map.Modal_RateApp, map.LevelInfoPanelScript, map.CompetitionEnterModal, map.CompetitionLeaderboardModal }, d => Assert.False(d.gameObject.activeSelf));
        Harness.NoErrors();
    }

    [Fact]
    public void ASecondStartBringsBackWhatTheFirstSaved()
    {
        string folder = Harness.NewSaveFolder();
        Harness.Start(folder);
        // 25 credited on top of the starting 50 gives the 75 expected after the restart.
        Currencies.Credit(CurrencyID.Premium, 25, EnumEconEarnType.CRM_CODE_REDEEM, null, null, null);
        Singleton<WorldMapManager>.Instance.mostRecentLevelId = "Level_Start_2";
        EngineHost.Quit();

        Harness.Start(folder);

        Assert.Equal(75, Currencies.Amounts[CurrencyID.Premium]);
        Assert.Equal("Level_Start_2", Singleton<WorldMapManager>.Instance.mostRecentLevelId);
        Harness.NoErrors();
    }

    [Fact]
    public void ANewerForcedVersionShowsTheUpdateDialogStillUpOnTheMapAndOpensTheStore()
    {
        // The stub reports version 9.0.0 with ForceUpdate set, and start-up is expected to answer
        // that with the update dialog.
        Harness.Start(null, () => GameBackendServer.SetAppSettings("mergedragonsa", "{\"CurrentVersion\":\"9.0.0\",\"ForceUpdate\":true}"));

        Assert.Equal(ScriptLocalization.Script.Dialog_Update_NewVersion_Title, GuiManager.CurrentDialog?.Title);
        GuiManager.PressButton(0);
        Assert.Contains("[GGUtils] Opening store page", Harness.Log.ToString());
        Assert.Equal(1, Harness.Count("[Dialog] " + ScriptLocalization.Script.Dialog_Update_NewVersion_Title + ": A"));
    }

    [Fact]
    public void ReloadFromSaveTakesTheSavedStateBackAndReturnsToTheMap()
    {
        Harness.Start();
        EngineHost.Pause(true);
        // Charging 20 leaves 30 in memory; the reload must give back the saved 50.
        Currencies.Charge(CurrencyID.Premium, 20);

        Game.Instance.ReloadFromSave();
        Harness.RunUntil(() => Game.GameState == GameStateID.WorldMap);

        Assert.Equal(50, Currencies.Amounts[CurrencyID.Premium]);
        Harness.NoErrors();
    }
}
