/*
 * Drives the world map through Harness. Each test boots, marks a leading run of the level table as
 * won, and sets the classic or V2 map through a settings context flag. It then reloads the map and
 * waits until the scene change has finished. Tests click, tap or call HUD handlers and check
 * towers, the marker pawn, dialogs and saved state. Map and Hud are singleton lookups, so they are
 * read fresh after each load.
 */
using System.Linq;
using BrataRen.Framework.Context;
using BrataRen.MergeDragons;
using BrataRen.MergeDragons.Components;
using Stubs.Servers;
using UnityEngine;
using Xunit;

public class WorldMapTests
{
    static WorldMapManager Map { get { return Singleton<WorldMapManager>.Instance; } }

    static WorldMap_UIEventHandler Hud { get { return Singleton<WorldMap_UIEventHandler>.Instance; } }

    // Boots with the levels before firstNotWon (table order) won and loads the map again, the V2 map when v2.
    static void Start(bool v2, string firstNotWon = "Level_Start_1")
    {
        Harness.Start();
        // TakeWhile stops at firstNotWon, so when that level comes first nothing is won, and an id
        // missing from the table marks every level won.
        foreach (LevelData level in LevelDataManager.LevelData.Values.TakeWhile(l => l.LevelID != firstNotWon))
        {
            level.EverCompleted = true;
        }
        WorldMapManager.Init();
        // The V2 flag is written before the map is requested, so the load picks it up.
        Context.GetInstance().PutData("mdsettingsctx", "sttg/peppeenabled", v2);
        Game.Instance.Request_LoadWorldMap();
        ToMap();
    }

    static void ToMap()
    {
        // Waiting for the scene change to end as well avoids checking a map that is still being
        // built.
        Harness.RunUntil(() => Game.GameState == GameStateID.WorldMap && !Game.IsChangingScenes);
    }

    static Vector2 At(string levelID)
    {
        // Converting to Vector2 drops z, so position checks ignore depth.
        return Map.GetLocationForLevelID(levelID).transform.position;
    }

    [Fact]
    public void MapHidesFallenTowersKeepsLiveOnesAndLinksChildren()
    {
        // V2 map with every level before Level_Grasslands_3 won.
        Start(true, "Level_Grasslands_3");

        Assert.All(Map.campZomblinTowers, t => Assert.False(t.gameObject.activeSelf));
        Assert.True(Hud.CampUIButtonArrow.activeSelf);
        Assert.True(!Map.levelLootChest.gameObject.activeSelf && Hud.levelLootChest.activeSelf && Map.kalasShip.activeSelf);
        // Level_Start_3 unlocks the camp and then the first grasslands level, in that order.
        Assert.Equal(new[] { "Level_Home", "Level_Grasslands_1" }, Map.GetLocationForLevelID("Level_Start_3").m_unlocks.Select(l => l.m_levelID));

        Map.OnEzraHudTap();
        Assert.Equal("1/3", Hud.ezraHud.genericBubbleProgress.text);

        // A pulsed tower stays live, with its arrow, when the map loads again; a pawn left on the camp moves off it.
        Map.ShootZomblinTowerPulse("star");
        Harness.Run("seconds 4");
        Map.mostRecentLevelId = "Level_Home";
        Game.Instance.Request_LoadWorldMap();
        ToMap();
        Harness.Run("seconds 2");
        // The pawn ends on Level_Grasslands_3, the first level not yet won.
        Assert.Equal(At("Level_Grasslands_3"), (Vector2)Map.markerPawn.transform.position);
        Assert.False(Map.starZomblinTowers[0].gameObject.activeSelf);
        // The second star tower stays live with its arrow; the first is hidden and the third is
        // inactive.
        Assert.True(Map.starZomblinTowers[1].isActive && Map.starZomblinTowers[1].arrow != null && !Map.starZomblinTowers[2].isActive);
        Harness.NoErrors();
    }

    /// <summary>
    /// Each row pairs a tower type with its victory header and a log line its reward leaves behind.
    /// </summary>
    [Theory]
    [InlineData("camp", "Camp Unlocked!", "[Map] Level_Home unlocked")]
    [InlineData("levelrewards", "Level Rewards Unlocked!", "Bring-home rewards saved: Treasure_Chest")]
    [InlineData("star", "Level Quests Unlocked!", "SFX_Celebrate_QuestsUnlocked")]
    [InlineData("kala", "Kala Saved!", "[Cinematic] End")]
    public void ThirdTapFellsATowerAndTheLastOfItsTypeBringsItsReward(string type, string header, string line)
    {
        Start(true);
        Hud.CampButtonClicked();
        // Before any win, the camp button only shows the locked dialog, which the first button
        // closes.
        Assert.Equal("Camp Locked", GuiManager.CurrentDialog?.Title);
        GuiManager.PressButton(0);
        // Sorted by name so that towers[0] is the one clicked below as Tower_<type>_0.
        Component_ZomblinTower[] towers = Object.FindObjectsOfType<Component_ZomblinTower>().Where(t => t.type == type).OrderBy(t => t.name).ToArray();
        foreach (Component_ZomblinTower tower in towers)
        {
            Map.ShootZomblinTowerPulse(type);
        }
        Harness.Run("seconds 4\nclick Tower_" + type + "_0\nclick Tower_" + type + "_0");
        // Two taps damage the first tower but leave it live.
        Assert.True(towers[0].isActive && Harness.Log.ToString().Contains("SFX_Bundle_ZomblinTowerDamaged"));

        foreach (Component_ZomblinTower tower in towers)
        {
            // Each tower gets four more clicks, yet towers[0], with six in all, stops at a tap
            // count of 3, the tap that fells it.
            Harness.Run(string.Concat(Enumerable.Repeat("click " + tower.name + "\n", 4)));
        }
        Assert.Equal(3, towers[0].tapCount);
        // Twenty seconds lets the fall and reward sequence finish.
        Harness.Run("seconds 20");

        Assert.All(towers, t => Assert.False(t.gameObject.activeSelf));
        Assert.Equal(header, Hud.victoryPopup.m_headerLabel.text);
        Assert.Contains(line, Harness.Log.ToString());
        // Only felling the kala towers removes Kala's ship.
        Assert.Equal(type == "kala", !Map.kalasShip.activeSelf);
        Harness.NoErrors();
    }

    [Fact]
    public void ClickSelectsALevelASecondWithinTheWindowPlaysItAndTheMapIsRestored()
    {
        // Classic map with only the levels before Level_Start_2 won.
        Start(false, "Level_Start_2");
        Harness.Run("click Level_Start_1\nseconds 1");
        Assert.True(Hud.LevelInfoPanelScript.IsShowingFor("Level_Start_1"));
        Assert.Equal(At("Level_Start_1"), (Vector2)Map.markerPawn.transform.position);
        // This click comes a second after the first, and the map stays open, so the level does not
        // start.
        Harness.Run("click Level_Start_1\nseconds 1");
        Assert.Equal(GameStateID.WorldMap, Game.GameState);

        Hud.SkipToLastLevelButtonClicked();
        Assert.True(Hud.LevelInfoPanelScript.IsShowingFor("Level_Start_2"));
        // With every level unlocked, the secret level can be selected and plays its own select
        // sound.
        Hud.UnlockAllLevelsButtonClicked();
        Harness.Run("click Level_Secret_1\nseconds 2");
        Assert.Contains("SFX_SelectSecretLevel", Harness.Log.ToString());

        // A late click starts the window again. Playing saves the camera and level; coming back puts them back, the pawn
        // without a tween.
        Harness.Run("click Level_Start_2\nseconds 2\nclick Level_Start_2\nclick Level_Start_2");
        // The save is read right after the double click, before the level has finished loading.
        SaveData_Map_World saved = GGSaveLoad.LoadWorldMap();
        Assert.Equal("Level_Start_2", saved.m_mostRecentLevelID);
        Harness.RunUntil(() => Game.GameState == GameStateID.InLevel);
        Game.Instance.Request_LoadWorldMap();
        ToMap();
        // The camera's x is restored from the save, checked to three decimals.
        Assert.Equal(saved.m_cameraData.m_x, Camera.main.transform.position.x, 3);
        Assert.Equal("Level_Start_2", Map.mostRecentLevelId);
        Assert.Equal(At("Level_Start_2"), (Vector2)Map.markerPawn.transform.position);
        Hud.DeleteSavesButtonClicked();
        // After deletion there is no world map save left to load.
        Assert.Null(GGSaveLoad.LoadWorldMap());
        Harness.NoErrors();
    }

    // On the V2 map a first win of a tower level also pulses its tower live.
    [Theory]
    [InlineData("Level_Start_3", "Level_Home", "Level Reward", false)]
    [InlineData("Level_Grasslands_3", "Level_Grasslands_4", null, false)]
    [InlineData("Level_Grasslands_2", "Level_Grasslands_3", null, true)]
    public void AFirstWinRevealsTheChildrenButNotTheSecretOnes(string levelID, string firstChild, string dialog, bool v2)
    {
        // levelID is the first level not won, so entering it here is its first attempt, and the
        // merge that follows wins it.
        Start(v2, levelID);
        Assert.True(WorldMapManager.TryEnterLevelAndChargeProperEnergyCost(levelID, true));
        Harness.RunUntil(() => Game.GameState == GameStateID.InLevel);
        // Three of its objects merged win it.
        Harness.Run("drag 2,2 3,1");
        ToMap();
        Harness.Run("seconds 4");

        Assert.Equal(dialog, GuiManager.CurrentDialog?.Title);
        Assert.All(Map.GetLocationForLevelID(levelID).m_unlocks, l => Assert.Equal(!l.IsSecret, l.gameObject.activeSelf));
        Assert.Equal(At(firstChild), (Vector2)Map.markerPawn.transform.position);
        // Only Level_Start_3's win unlocks the camp; it shows a tome tip and the camp arrow
        // instead of the child's level panel.
        bool tip = levelID == "Level_Start_3";
        Assert.Equal(tip, Harness.Log.ToString().Contains("[Modal] TomeTip Tip_CampUnlocked"));
        Assert.Equal(!tip, Hud.LevelInfoPanelScript.IsShowingFor(firstChild));
        Assert.Equal(tip, Hud.CampLevelArrow.activeSelf);
        // Only on the V2 map does the win pulse the first star tower live and leave the second
        // inactive.
        Assert.Equal(v2, Map.starZomblinTowers[0].isActive && !Map.starZomblinTowers[1].isActive);
        Harness.NoErrors();
    }

    [Fact]
    public void HudDialogsShowTheirFiguresAndRateModalNotOverAnother()
    {
        Harness.Start(null, () =>
        {
            // Registers an A/B test variant and uploads a cloud save with Level_Start_1 won and 6
            // stars, both before boot.
            GameBackendServer.SetRegisteredABTest("{\"TestName\":\"t\",\"VariantName\":\"b\",\"VariantData\":{\"dragon_sleeping_variant\":1}}");
            CloudSaveServer.TryUpload("player-1", "{\"m_savedAt\":5,\"m_files\":{\"LevelProgress.json\":\"{\\\"m_levels\\\":[{\\\"m_levelID\\\":\\\"Level_Start_1\\\",\\\"m_everCompleted\\\":true,\\\"m_starsEarned\\\":6}]}\"}}");
        });
        ((MonoBehaviour)UniRate.Instance).SendMessage("UniRateUserWantRemind");
        // After the remind-me message the rate button is expected to show.
        Hud.UpdateRateButtonState();
        Assert.True(Hud.RateButtonObj.activeSelf);
        Hud.RateButtonClicked();
        UniRate.Instance.PromptForRating();
        // The second rating prompt is not stacked over the open rate modal, so only one modal
        // counts.
        Assert.Equal(1, Game.NumModalsShowingOnWorldMap);
        Hud.Modal_RateApp.DeclinePressed();
        Assert.False(Hud.RateButtonObj.activeSelf);
        Hud.CampButtonClicked();
        Assert.Equal("Camp Locked", GuiManager.CurrentDialog.Title);

        // Taking the cloud save (Level_Start_1 won, 6 stars) reloads the game.
        Hud.CloudButtonClicked();
        // Walks the cloud dialogs: save now, keep the local save, back out of the upload choice,
        // and finally take the cloud save.
        Hud.CloudSaveSettings.SaveNowPressed();
        Hud.CloudSaveFoundDialog.KeepLocalSavePressed();
        Hud.CloudSaveUploadChoiceDialog.BackPressed();
        Hud.CloudSaveFoundDialog.UseCloudSavePressed();
        ToMap();
        Assert.True(LevelDataManager.LevelData["Level_Start_1"].EverCompleted);
        Hud.Event_StarCountPressed();
        // The total comes from LevelDataManager, so the text holds whatever total the level data
        // yields.
        Assert.Equal("You have earned 6 of " + LevelDataManager.TotalStarsPossible + " stars.", GuiManager.CurrentDialog.Text);
        Hud.ShowMasteryInfoPanel();
        // One of ten stars towards mastery, with a capacity of 50.
        Assert.Equal("1/10", Hud.Component_NGUI_ModalMastery.m_starsLabel.text);
        Assert.Equal("50", Hud.Component_NGUI_ModalMastery.m_capacityLabel.text);
        LevelDataManager.AwaitingMasteryUpgradePopup = true;
        Game.Instance.Request_LoadWorldMap();
        ToMap();
        // With the flag set, reloading the map shows the upgrade popup, whose label gives the old
        // and new capacity.
        Assert.Equal("40 > 50", Hud.Component_NGUI_ModalMastery.m_capacityLabel.text);
        Harness.NoErrors();
    }

    /// <summary>
    /// Each row gives the height y, whether sorting is inverted, and the expected z with an
    /// AdditionalZPush of 0.25.
    /// </summary>
    [Theory]
    [InlineData(21.5f, false, 0.75f)]
    [InlineData(16.6f, true, 1.45f)]
    [InlineData(27.1f, true, -0.05f)]
    public void PlaceZSetsDepthFromHeightWhileEditingAndStopsInPlay(float y, bool invert, float z)
    {
        // Resets the engine host; this component is tested alone, without a game boot.
        EngineHost.Reset();
        WorldMap_PlaceZ placeZ = new GameObject("Tree").AddComponent<WorldMap_PlaceZ>();
        placeZ.InvertSort = invert;
        placeZ.AdditionalZPush = 0.25f;
        placeZ.transform.position = new Vector3(3f, y, 9f);
        // Update is invoked directly by message, as if in the editor, and sets z from the height.
        placeZ.SendMessage("Update");
        Assert.Equal(z, placeZ.transform.position.z, 3);
        EngineHost.Frame();
        // After a played frame the component has disabled itself, so z is no longer updated.
        Assert.False(placeZ.enabled);
    }
}
