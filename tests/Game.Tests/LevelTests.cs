/*
 * Checks level entry, leaving, saving and ending, and the dialogs that follow wins. Each test
 * drives the game through a small set of shared steps. Enter uses the world map's charging entry
 * and waits for InLevel. ToMap waits for the map with no scene change in progress. WriteSave puts
 * a level file on disk with a chosen map version, 120 points and one orb. WinAfter marks some
 * levels won and then wins Level_Start_1. Results are read from energy, save files, the current
 * dialog and lines in the captured log.
 */
using System.Linq;
using BrataRen.MergeDragons;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Asserting the entry call first makes a refused entry fail here, rather than as a RunUntil
    /// timeout.
    /// </summary>
    static void Enter(string levelID)
    {
        Assert.True(WorldMapManager.TryEnterLevelAndChargeProperEnergyCost(levelID, true));
        Harness.RunUntil(() => Game.GameState == GameStateID.InLevel);
    }

    static void ToMap()
    {
        // Also waiting for IsChangingScenes to clear means the next step starts only once the
        // scene change has finished.
        Harness.RunUntil(() => Game.GameState == GameStateID.WorldMap && !Game.IsChangingScenes);
    }

    static void WriteSave(string levelID, int mapVersion)
    {
        // The map version lets a test pose an outdated save, with 7 being the old version used
        // below. The 120 points come back as the camp's points and the social score.
        GGSaveLoad.localManager.Write("Levels/" + levelID + ".json", "{\"m_levelID\":\"" + levelID + "\",\"m_mapVersion\":" + mapVersion
            + ",\"m_points\":120,\"m_objects\":[{\"m_prefabName\":\"Life_Orb_2_Root\",\"m_x\":3,\"m_y\":3}]}");
    }

    // Marks other levels won, then wins Level_Start_1 by merging its three orbs.
    static void WinAfter(int wonBefore)
    {
        // Marks the first wonBefore other levels, in dictionary order, as won. Start_1 is then
        // reset to unwon so it can be won again on each call. For example, WinAfter(23) ends with
        // 24 levels won, and later calls with larger numbers only add to the same set.
        LevelDataManager.LevelData.Values.Where(l => l.IsALevel && l.LevelID != "Level_Start_1").Take(wonBefore).ToList().ForEach(l => l.TimesWon = 1);
        LevelDataManager.LevelData["Level_Start_1"].TimesWon = 0;
        Enter("Level_Start_1");
        Harness.Run("drag 2,2 3,1");
        ToMap();
    }

    /// <summary>
    /// Current energy amount.
    /// </summary>
    static int Energy => Currencies.Amounts[CurrencyID.Energy];

    [Fact]
    public void EnteringChargesEnergyResumingChargesEachExitUpToTheCapAndLeavingSaves()
    {
        Harness.Start();
        Enter("Level_Grasslands_1");
        // The first entry leaves 45 energy. Re-entering after one exit without finishing takes it
        // to 39, a cost of 6.
        Assert.Equal(45, Energy);
        Assert.Equal(LevelStateID.Playing, Game.Instance.CurrentLevel.State);

        Game.Instance.Request_LoadWorldMap();
        ToMap();
        Assert.Contains("End Level_Grasslands_1: LEAVE", Harness.Log.ToString());
        Assert.Equal(1, LevelDataManager.LevelData["Level_Grasslands_1"].TimesExitedWithoutEnd);
        Assert.Equal("Level_Grasslands_1", Singleton<WorldMapManager>.Instance.mostRecentLevelId);

        Enter("Level_Grasslands_1");
        Assert.Equal(39, Energy);
        // Pausing mid-level counts as a second exit and writes the level save.
        Harness.Run("pause\nresume");
        Assert.Equal(2, LevelDataManager.LevelData["Level_Grasslands_1"].TimesExitedWithoutEnd);
        Assert.NotNull(GGSaveLoad.LoadLevel("Level_Grasslands_1"));
        Harness.Run("key Escape");
        ToMap();

        // With 99 exits recorded the entry is refused before charging: the dialog asks for 100
        // energy and the 39 held is untouched.
        LevelDataManager.LevelData["Level_Grasslands_1"].TimesExitedWithoutEnd = 99;
        Assert.False(WorldMapManager.TryEnterLevelAndChargeProperEnergyCost("Level_Grasslands_1", true));
        Assert.Equal("Not Enough Energy", GuiManager.CurrentDialog.Title);
        Assert.Contains("need 100", GuiManager.CurrentDialog.Text);
        Assert.Equal(39, Energy);
        Harness.NoErrors();
    }

    [Theory]
    [InlineData("Level_Grasslands_2")]
    [InlineData("Level_Home")]
    public void AnOldMapVersionDeletesALevelSaveButACampIsKeptAndEntered(string levelID)
    {
        Harness.Start();
        WriteSave(levelID, 7);
        bool camp = levelID == "Level_Home";

        // A level save with the old map version is deleted and entry is refused with "Level
        // Updated". A camp save is kept, logged and entered with its 120 points.
        Assert.Equal(camp, WorldMapManager.TryEnterLevelAndChargeProperEnergyCost(levelID, true));

        Assert.Equal(camp, GGSaveLoad.LoadLevel(levelID) != null);
        if (camp)
        {
            Assert.Contains("Camp had an unexpected version number: 7", Harness.Log.ToString());
            Harness.RunUntil(() => Game.GameState == GameStateID.InLevel);
            Assert.Equal(120, Game.Instance.CurrentLevel.Points);
        }
        else
        {
            Assert.Equal("Level Updated", GuiManager.CurrentDialog.Title);
            Assert.Equal(GameStateID.WorldMap, Game.GameState);
        }
    }

    [Theory]
    [InlineData("Level")]
    [InlineData("Home")]
    public void ALevelThatFailsToLoadReturnsToTheMapAndLosesItsSaveUnlessACamp(string type)
    {
        Harness.Start();
        // A level with no map: entry is accepted but loading fails. The game returns to the map,
        // logs error_loading_level and keeps the save only for a Home type.
        LevelDataManager.LevelData["Level_NoMap"] = new LevelData { LevelID = "Level_NoMap", Type = type, Saves = true };
        WriteSave("Level_NoMap", 0);

        Assert.True(WorldMapManager.TryEnterLevelAndChargeProperEnergyCost("Level_NoMap", true));
        ToMap();

        Assert.Null(Game.Instance.CurrentLevel);
        Assert.Contains("error_loading_level {\"level_id\":\"Level_NoMap\"}", Harness.Log.ToString());
        Assert.Equal(type == "Home", GGSaveLoad.LoadLevel("Level_NoMap") != null);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AWinOrADefeatEndsTheLevelOnceAndPausesIt(bool win)
    {
        Harness.Start();
        Enter("Level_Grasslands_4");
        Assert.False(Game.IsSimulationPaused());

        // Its orbs merged win it; a normal level has no defeat by play, so the defeat case calls it.
        if (win)
            Harness.Run("drag 2,2 3,1\nframes 1");
        Game.Instance.Defeated();
        Game.Instance.LevelCompleted();

        Assert.Equal(win ? LevelStateID.Complete : LevelStateID.Defeat, Game.Instance.CurrentLevel.State);
        Assert.True(Game.IsSimulationPaused());
        Assert.Equal(1, Harness.Count("End Level_Grasslands_4"));
        ToMap();
        Assert.Equal(win ? 1 : 0, LevelDataManager.LevelData["Level_Grasslands_4"].TimesWon);
        // The level save is removed after either a win or a defeat.
        Assert.Null(GGSaveLoad.LoadLevel("Level_Grasslands_4"));
        Harness.NoErrors();
    }

    [Fact]
    public void TheCampIsSavedOnPauseNeverDeletedAndRaisesTheSocialHighScore()
    {
        Harness.Start();
        // Without a camp save, loading home falls back to the world map.
        Game.Instance.Request_LoadHome(true);
        ToMap();
        Assert.Contains("Cannot load camp, defaulting to world map", Harness.Log.ToString());
        // A profile is set so the camp's points can raise the user's score, and local
        // notifications are toggled on so that pausing schedules one.
        GGServices.GetFriendService().SetProfileInfo("Hearth", "", null, null);
        Game.Instance.Notifications.ToggleLocalNotifications();
        WriteSave("Level_Home", 1);

        Enter("Level_Home");
        Assert.Equal(120, GGServices.GetFriendService().GetMyUserModel().Score);
        // Pausing in the camp saves it and schedules one notification; resuming clears it.
        Harness.Run("pause");
        Assert.Contains("[Save] Camp Level_Home saved", Harness.Log.ToString());
        Assert.Equal(1, LocalNotifications.ScheduledCount);
        Harness.Run("resume");
        Assert.Equal(0, LocalNotifications.ScheduledCount);

        // DeleteCurrentLevel does not remove a camp save: the camp ends as CAMP and its file is
        // still there.
        Game.Instance.DeleteCurrentLevel = true;
        Game.Instance.Request_LoadWorldMap();
        ToMap();
        Assert.Contains("End Level_Home: CAMP", Harness.Log.ToString());
        Assert.NotNull(GGSaveLoad.LoadLevel("Level_Home"));
        Game.Instance.Request_LoadHome();
        Harness.RunUntil(() => Game.InAHomeArea && Game.GameState == GameStateID.InLevel);

        Game.Instance.LoadFriendCamp(new GGUserModel("p2", "PAL", "Pal", "Pal's camp", "", 0, 0, 0, 0, null, ""), new GGFriendCamp(null, null));
        Harness.RunUntil(() => Game.GameState == GameStateID.InFriendCamp);
        // Only the log written after this point is checked. In a friend camp, pausing saves the
        // essentials but not the player's own camp.
        int before = Harness.Log.ToString().Length;
        Harness.Run("pause");
        string saved = Harness.Log.ToString().Substring(before);
        Assert.Contains("[Save] Essentials saved", saved);
        Assert.DoesNotContain("Camp Level_Home saved", saved);
    }

    [Fact]
    public void TheBackButtonWalksBackIntoALevelOutToTheMapAndAsksBeforeQuittingOnAndroid()
    {
        Harness.Start();
        Enter("Level_Grasslands_3");
        Game.Instance.Request_LoadWorldMap();
        ToMap();
        Enter("Level_Grasslands_3");
        Singleton<InLevel_UIEventHandler>.Instance.Event_WorldMapButtonClicked();
        ToMap();

        // The simulated back press on the map re-enters the most recent level, and Escape in the
        // level goes back out.
        ConsoleCommands.TEST_SimulateAndroidBackButtonPress = true;
        Harness.RunUntil(() => Game.GameState == GameStateID.InLevel);
        Assert.Equal("Level_Grasslands_3", Game.Instance.CurrentLevel.ID);
        Harness.Run("key Escape");
        ToMap();

        // Restored in finally so that a failed assert does not leave the platform at Android.
        Application.platform = RuntimePlatform.Android;
        try
        {
            // On Android, Escape on the map asks before quitting, and a second Escape dismisses
            // the question.
            Harness.Run("key Escape");
            Assert.Equal("Leave Game", GuiManager.CurrentDialog.Title);
            Harness.Run("key Escape");
            Assert.Null(GuiManager.CurrentDialog);
        }
        finally
        {
            Application.platform = RuntimePlatform.LinuxPlayer;
        }
        // Off Android, Escape on the map shuts the game down without asking.
        Harness.Run("key Escape");
        Assert.Contains("[Game] Shutting Down...", Harness.Log.ToString());
    }

    [Theory]
    [InlineData(22, -1, null)]
    [InlineData(23, 0, "love_it")]
    [InlineData(30, 1, "meh")]
    public void TheRatingPromptNeeds24LevelsWonAndItsAnswersAreTracked(int wonBefore, int button, string answer)
    {
        Harness.Start();
        // Cuts the use count down to one, so the number of levels won is what decides the prompt.
        UniRate.Instance.usesUntilPrompt = 1;
        // 22 earlier wins plus this one make 23 and bring no prompt; 24 or more do. Button 0 logs
        // love_it and opens the rate dialog. Button 1 logs meh, marks this version declined and
        // asks for feedback.
        WinAfter(wonBefore);
        Assert.Equal(button >= 0, GuiManager.CurrentDialog?.Title == "Enjoying the game?");
        if (button >= 0)
        {
            GuiManager.PressButton(button);
            Assert.Contains("prerating_popup {\"answer\":\"" + answer + "\"}", Harness.Log.ToString());
            Assert.Equal(button == 1, UniRate.Instance.declinedThisVersion);
            Assert.Equal(button == 0, Harness.Log.ToString().Contains("[Modal] RateApp"));
            Assert.Equal(button == 1, GuiManager.CurrentDialog?.Title == "Send Feedback");
        }
    }

    [Fact]
    public void UniRateErrorsAreTrackedByName()
    {
        Harness.Start();
        foreach (UniRate.Error error in System.Enum.GetValues<UniRate.Error>())
            Game.Instance.Event_UniRateFailDetected(error);
        foreach (string name in new[] { "Network", "BundleIdDoesNotMatchAppStore", "AppStoreIDNotFound", "AppNotFoundOnAppStore", "NotTheLatestVersion" })
        {
            Assert.Contains("unirate_error {\"error\":\"" + name + "\"}", Harness.Log.ToString());
        }
    }

    [Fact]
    public void NotificationPromptsComeAfter25And40LevelsWonEachOnce()
    {
        Harness.Start();
        // 24 levels won brings no dialog; the 25th win brings the first notification prompt.
        // Button 1 on it shows "No Problem", which button 0 dismisses.
        WinAfter(23);
        Assert.Null(GuiManager.CurrentDialog);
        WinAfter(24);
        Assert.Equal("Can we tell you when your dragons wake up?", GuiManager.CurrentDialog.Text);
        GuiManager.PressButton(1);
        Assert.Equal("No Problem", GuiManager.CurrentDialog.Title);
        GuiManager.PressButton(0);
        // 31 wins brings no prompt again.
        WinAfter(30);
        Assert.Null(GuiManager.CurrentDialog);

        // The 40th win brings the second prompt. The first button 0 leaves notifications off, and
        // button 0 on the dialog that follows turns them on.
        WinAfter(39);
        Assert.Equal("Turn on notifications to know when your rewards are ready?", GuiManager.CurrentDialog.Text);
        GuiManager.PressButton(0);
        Assert.False(Game.Instance.Notifications.isLocalNotificationsOn);
        GuiManager.PressButton(0);
        Assert.True(Game.Instance.Notifications.isLocalNotificationsOn);
        // A 45th win brings no further prompt.
        WinAfter(44);
        Assert.Null(GuiManager.CurrentDialog);
        Harness.NoErrors();
    }
}
