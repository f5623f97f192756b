using System.Linq;
using BrataRen.Framework.Context;
using BrataRen.MergeDragons;
using BrataRen.MergeDragons.Components;
using Stubs.Servers;
using UnityEngine;
using Xunit;

public class WorldMapTests
{
    static WorldMapManager Map
    {
        get { return Singleton<WorldMapManager>.Instance; }
    }

    static WorldMap_UIEventHandler Hud
    {
        get { return Singleton<WorldMap_UIEventHandler>.Instance; }
    }

    static string Log
    {
        get { return Harness.Log.ToString(); }
    }

    // Boots with these levels won (as a save holds them) and loads the map again, the V2 map (towers) when v2.
    static void Start(bool v2, params string[] won)
    {
        Harness.Start(null, () => Game.GameState = GameStateID.InitializingLoad);
        foreach (string id in won)
        {
            LevelDataManager.LevelData[id].EverCompleted = true;
        }
        WorldMapManager.Init();
        Context.GetInstance().PutData("mdsettingsctx", "sttg/peppeenabled", v2);
        ToMap(true);
    }

    static void ToMap(bool load = false)
    {
        if (load)
        {
            Game.Instance.Request_LoadWorldMap();
        }
        Harness.RunUntil(() => Game.GameState == GameStateID.WorldMap && !Game.IsChangingScenes);
    }

    static Vector3 At(string levelID)
    {
        return Map.GetLocationForLevelID(levelID).transform.position;
    }

    [Fact]
    public void TheMapHidesFallenTowersShowsLiveOnesAndLinksEachLevelToItsChildren()
    {
        Start(true, "Level_Start_1", "Level_Start_2", "Level_Start_3", "Level_Grasslands_1", "Level_Grasslands_2");

        Assert.All(Map.campZomblinTowers, t => Assert.False(t.gameObject.activeSelf));
        Assert.True(Map.isWorldMapV2CampUnlocked);
        Assert.True(Map.GetLocationForLevelID("Level_Home").Unlocked);
        Assert.True(Hud.CampUIButtonArrow.activeSelf);
        Assert.False(Map.levelLootChest.gameObject.activeSelf);
        Assert.True(Hud.levelLootChest.activeSelf);
        Assert.True(Map.kalasShip.activeSelf);
        Assert.True(Hud.ezraHud.gameObject.activeSelf);
        Assert.True(Map.markerPawn.activeSelf);
        Assert.False(Hud.EzrasLevelArrow.activeSelf);
        Assert.Equal(new[] { "Level_Home", "Level_Grasslands_1" }, Map.GetLocationForLevelID("Level_Start_3").m_unlocks.Select(l => l.m_levelID));
        Assert.False(Map.starZomblinTowers[0].gameObject.activeSelf);

        Map.OnEzraHudTap();
        Assert.Equal("1/3", Hud.ezraHud.genericBubbleProgress.text);
        Assert.True(Hud.ezraHud.genericBubble.gameObject.activeSelf);
        Map.OnEzraHudTap();
        Assert.False(Hud.ezraHud.genericBubble.gameObject.activeSelf);

        // A pulse makes the next star tower live; it stays live with its arrow when the map loads again.
        Map.ShootZomblinTowerPulse("star");
        Harness.Run("seconds 4");
        ToMap(true);
        Assert.True(Map.starZomblinTowers[1].isActive);
        Assert.NotNull(Map.starZomblinTowers[1].arrow);
        Assert.False(Map.starZomblinTowers[2].isActive);
        Harness.NoErrors();
    }

    [Theory]
    [InlineData("camp", "Camp Unlocked!", "[Map] Level_Home unlocked")]
    [InlineData("levelrewards", "Level Rewards Unlocked!", "Bring-home rewards saved: Treasure_Chest")]
    [InlineData("star", "Level Quests Unlocked!", "[Audio] SFX_Celebrate_QuestsUnlocked")]
    [InlineData("kala", "Kala Saved!", "[Cinematic] End")]
    public void TheThirdTapFellsALiveTowerAndTheLastOfItsTypeBringsItsReward(string type, string header, string line)
    {
        Start(true);
        Component_ZomblinTower[] towers = Object.FindObjectsOfType<Component_ZomblinTower>().Where(t => t.type == type).OrderBy(t => t.name).ToArray();
        foreach (Component_ZomblinTower tower in towers)
        {
            Map.ShootZomblinTowerPulse(type);
        }
        Harness.Run("seconds 4\nclick Tower_" + type + "_0\nclick Tower_" + type + "_0");
        Assert.Equal(2, towers[0].tapCount);
        Assert.True(towers[0].isActive);
        Assert.Contains("[Audio] SFX_Bundle_ZomblinTowerDamaged", Log);
        Assert.False(Map.AreAllTowersDestroyed(type));

        foreach (Component_ZomblinTower tower in towers)
        {
            Harness.Run("click " + tower.name + "\nclick " + tower.name + "\nclick " + tower.name + "\nclick " + tower.name);
        }
        Assert.Equal(3, towers[0].tapCount);
        Harness.Run("seconds 20");

        Assert.All(towers, t => Assert.False(t.gameObject.activeSelf));
        Assert.True(Map.AreAllTowersDestroyed(type));
        Assert.Equal(header, Hud.victoryPopup.m_headerLabel.text);
        Assert.Contains(line, Log);
        Assert.Equal(type == "kala", !Map.kalasShip.activeSelf);
        Harness.NoErrors();
    }

    [Fact]
    public void AClickSelectsALevelAndOnlyASecondClickWithinTheWindowPlaysIt()
    {
        Start(false, "Level_Start_1");
        Harness.Run("click Level_Start_1\nseconds 1");
        Assert.True(Hud.LevelInfoPanelScript.IsShowingFor("Level_Start_1"));
        Assert.Equal(At("Level_Start_1").x, Map.markerPawn.transform.position.x, 2);
        Assert.Contains("[Audio] SFX_Bundle_PageFlipSound", Log);

        Harness.Run("click Level_Start_1\nseconds 1");
        Assert.Equal(GameStateID.WorldMap, Game.GameState);

        Hud.SkipToLastLevelButtonClicked();
        Assert.True(Hud.LevelInfoPanelScript.IsShowingFor("Level_Start_2"));
        Hud.UnlockAllLevelsButtonClicked();
        Harness.Run("click Level_Secret_1\nseconds 2");
        Assert.Contains("[Audio] SFX_SelectSecretLevel", Log);

        Harness.Run("click Level_Start_1\nseconds 2\nclick Level_Start_2\nclick Level_Start_2");
        Assert.Equal("Level_Start_2", GGSaveLoad.LoadWorldMap().m_mostRecentLevelID);
        Assert.Equal(GameStateID.LoadingLevel, Game.GameState);
    }

    [Theory]
    [InlineData("Level_Start_3", "Level_Home", "Level Reward", "Level_Start_1,Level_Start_2")]
    [InlineData("Level_Grasslands_3", "Level_Grasslands_4", null, "Level_Start_1,Level_Start_2,Level_Start_3,Level_Grasslands_1,Level_Grasslands_2")]
    public void AFirstWinRevealsTheChildrenButNotTheSecretOnes(string levelID, string firstChild, string dialog, string won)
    {
        Start(false, won.Split(','));
        Assert.True(WorldMapManager.TryEnterLevelAndChargeProperEnergyCost(levelID, true));
        Harness.RunUntil(() => Game.GameState == GameStateID.InLevel);
        Game.Instance.LevelCompleted();
        ToMap();
        Harness.Run("seconds 3");

        Assert.Equal(dialog, GuiManager.CurrentDialog == null ? null : GuiManager.CurrentDialog.Title);
        Assert.Equal(string.Empty, Game.Instance.m_levelIDJustCompletedForFirstTime);
        Assert.All(Map.GetLocationForLevelID(levelID).m_unlocks, l => Assert.Equal(!l.IsSecret, l.gameObject.activeSelf));
        Assert.Equal((Vector2)At(firstChild), (Vector2)Map.markerPawn.transform.position);
        // The camp's tip opens after Level_Start_3 and keeps the info panel shut.
        bool tip = levelID == "Level_Start_3";
        Assert.Equal(tip, Log.Contains("[Modal] TomeTip Tip_CampUnlocked"));
        Assert.Equal(!tip, Hud.LevelInfoPanelScript.IsShowingFor(firstChild));
        Assert.Equal(tip, Hud.CampLevelArrow.activeSelf);
        Harness.NoErrors();
    }

    [Fact]
    public void LeavingTheMapSavesTheCameraAndLevelAndComingBackPutsThemBackWithoutATween()
    {
        Start(false, "Level_Start_1");
        Harness.Run("click Level_Start_2\nseconds 2\nclick Level_Start_1\nclick Level_Start_1");
        SaveData_Map_World saved = GGSaveLoad.LoadWorldMap();
        Assert.Equal("Level_Start_1", saved.m_mostRecentLevelID);
        Harness.RunUntil(() => Game.GameState == GameStateID.InLevel);

        Game.Instance.Request_LoadWorldMap();
        ToMap();
        Assert.Equal(saved.m_cameraData.m_x, Camera.main.transform.position.x, 3);
        Assert.Equal("Level_Start_1", Map.mostRecentLevelId);
        Assert.Equal(At("Level_Start_1").x, Map.markerPawn.transform.position.x);
        Harness.NoErrors();
    }

    [Fact]
    public void TheStarCampAndMasteryDialogsShowTheirFigures()
    {
        Harness.Start(null, () =>
        {
            Game.GameState = GameStateID.InitializingLoad;
            GameBackendServer.SetRegisteredABTest("{\"TestName\":\"map\",\"VariantName\":\"b\",\"VariantData\":{\"dragon_sleeping_variant\":1}}");
        });
        LevelDataManager.LevelData["Level_Start_1"].StarsEarned = 6;

        Hud.Event_StarCountPressed();
        Assert.Equal("You have earned 6 of " + LevelDataManager.TotalStarsPossible + " stars.", GuiManager.CurrentDialog.Text);
        GuiManager.PressButton(0);
        Hud.CampButtonClicked();
        Assert.Equal("Camp Locked", GuiManager.CurrentDialog.Title);
        GuiManager.PressButton(0);

        Hud.ShowMasteryInfoPanel();
        Assert.Equal("1/10", Hud.Component_NGUI_ModalMastery.m_starsLabel.text);
        Assert.Equal("50", Hud.Component_NGUI_ModalMastery.m_capacityLabel.text);

        LevelDataManager.AwaitingMasteryUpgradePopup = true;
        ToMap(true);
        Assert.Equal("40 > 50", Hud.Component_NGUI_ModalMastery.m_capacityLabel.text);
        Assert.True(Hud.Component_NGUI_ModalMastery.gameObject.activeSelf);
        Assert.False(LevelDataManager.AwaitingMasteryUpgradePopup);
    }

    [Fact]
    public void TheRateModalOpensFromTheButtonButNeverOverAnotherModal()
    {
        Start(false);
        Assert.False(Hud.RateButtonObj.activeSelf);
        ((MonoBehaviour)UniRate.Instance).SendMessage("UniRateUserWantRemind");
        Hud.UpdateRateButtonState();
        Assert.True(Hud.RateButtonObj.activeSelf);

        Hud.RateButtonClicked();
        Assert.True(Hud.Modal_RateApp.gameObject.activeSelf);
        UniRate.Instance.PromptForRating();
        Assert.Equal(1, Game.NumModalsShowingOnWorldMap);

        Hud.Modal_RateApp.DeclinePressed();
        Assert.False(Hud.RateButtonObj.activeSelf);
        Assert.Equal(0, Game.NumModalsShowingOnWorldMap);
    }

    [Fact]
    public void TakingACloudSaveFromAnotherDeviceReloadsTheGameFromIt()
    {
        string files = "{\\\"m_levels\\\":[{\\\"m_levelID\\\":\\\"Level_Start_1\\\",\\\"m_everCompleted\\\":true,\\\"m_timesWon\\\":1}]}";
        Harness.Start(null, () =>
        {
            Game.GameState = GameStateID.InitializingLoad;
            CloudSaveServer.TryUpload("player-1", "{\"m_savedAt\":5,\"m_files\":{\"LevelProgress.json\":\"" + files + "\",\"Map_World.json\":\"{\\\"m_mostRecentLevelID\\\":\\\"Level_Start_1\\\"}\"}}");
        });
        Hud.CloudButtonClicked();
        Hud.CloudSaveSettings.SaveNowPressed();
        Assert.True(Hud.CloudSaveFoundDialog.gameObject.activeSelf);
        Hud.CloudSaveFoundDialog.KeepLocalSavePressed();
        Assert.True(Hud.CloudSaveUploadChoiceDialog.gameObject.activeSelf);
        Hud.CloudSaveUploadChoiceDialog.BackPressed();
        Hud.CloudSaveFoundDialog.UseCloudSavePressed();
        ToMap();

        Assert.True(LevelDataManager.LevelData["Level_Start_1"].EverCompleted);
        Assert.Equal("Level_Start_1", Map.mostRecentLevelId);
        Assert.True(Map.markerPawn.activeSelf);
        Harness.NoErrors();
    }

    [Theory]
    [InlineData(21.5f, false, 0.75f)]
    [InlineData(16.6f, false, 0.05f)]
    [InlineData(16.6f, true, 1.45f)]
    [InlineData(27.1f, true, -0.05f)]
    public void PlaceZSetsTheDepthFromTheHeightWhileEditingAndStopsInPlay(float y, bool invert, float z)
    {
        EngineHost.Reset();
        WorldMap_PlaceZ placeZ = new GameObject("Tree").AddComponent<WorldMap_PlaceZ>();
        placeZ.InvertSort = invert;
        placeZ.AdditionalZPush = 0.25f;
        placeZ.transform.position = new Vector3(3f, y, 9f);
        typeof(WorldMap_PlaceZ).GetMethod("Update", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(placeZ, null);
        Assert.Equal(z, placeZ.transform.position.z, 3);

        EngineHost.Frame();
        Assert.False(placeZ.enabled);
    }
}
