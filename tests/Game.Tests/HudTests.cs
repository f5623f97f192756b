/*
 * Exercises the in-level HUD and the world-map offer and gem buttons on a freshly started game for
 * each test. A test can write a level save or set backend data before the game boots, then load a
 * level and drive it. It drives buttons by calling their handlers directly, or through Harness.Run
 * lines such as "drag", "click", "seconds", "key" and "frames". Results are read from widget
 * visibility, label text, currency amounts and the captured log. Tests that restart on the same
 * save folder check what persists across a boot. Most tests finish with Harness.NoErrors, so an
 * exception logged anywhere along the way fails them.
 */
using System.Collections.Generic;
using System.Linq;
using BrataRen.MergeDragons;
using BrataRen.MergeDragons.BrataRen.Game.EventsKind2;
using Stubs.Servers;
using UnityEngine;
using Xunit;

public class HudTests
{
    /// <summary>
    /// An expression-bodied getter, read again on every access, so after a second Harness.Start it
    /// yields the current instance rather than one held from before the restart.
    /// </summary>
    static InLevel_UIEventHandler Hud => Singleton<InLevel_UIEventHandler>.Instance;
    /// <summary>
    /// The whole log so far as one string, so Contains checks see everything written since the last
    /// Harness.Start, not just the latest step.
    /// </summary>
    static string Log => Harness.Log.ToString();

    /// <summary>
    /// Requests the level, then waits until both the game state is InLevel and that level's own
    /// state is Playing. A level that never gets there fails through RunUntil, and the message
    /// includes the log.
    /// </summary>
    static void Load(string levelID)
    {
        Game.Instance.LoadLevel(levelID);
        Harness.RunUntil(() => Game.GameState == GameStateID.InLevel && Game.Instance.CurrentLevel.State == LevelStateID.Playing);
    }

    /// <summary>
    /// Places one object of the prefab in a free board cell. The shop test fills the board by
    /// calling this until it returns null.
    /// </summary>
    static DrawnObject Make(string prefabName) => DrawnObject.CreateInFreeCell(PrefabDB.GetPrefab(prefabName));

    // A save of the level's own, written before it loads: "prefab,x,y;...".
    internal static void Save(string levelID, string objects) => GGSaveLoad.localManager.Write("Levels/" + levelID + ".json", "{\"m_mapVersion\":" + LevelDataManager.LevelData[levelID].MapVersion
        + ",\"m_objects\":[" + string.Join(",", objects.Split(';').Select(o => o.Split(',')).Select(o => "{\"m_prefabName\":\"" + o[0] + "\",\"m_x\":" + o[1] + ",\"m_y\":" + o[2] + "}")) + "]}");

    /// <summary>
    /// Puts three copies in row y at x 2, 3 and 5, leaving x 4 empty. For example,
    /// Three("Fruit_Banana", 3) gives "Fruit_Banana,2,3;Fruit_Banana,3,3;Fruit_Banana,5,3", and the
    /// tests' "drag 5,y 4,y" closes the gap to bring the three together.
    /// </summary>
    static string Three(string prefab, int y) => prefab + ",2," + y + ";" + prefab + ",3," + y + ";" + prefab + ",5," + y;

    /// <summary>
    /// Registers an A/B variant whose data turns challenge levels on. Tests pass this as prepare,
    /// so it is in GameBackendServer before Program.Boot runs.
    /// </summary>
    static void ChallengeOn() => GameBackendServer.SetRegisteredABTest("{\"TestName\":\"Hud\",\"VariantName\":\"A\",\"VariantData\":{\"challenge_levels_enabled\":\"true\"}}");

    // Goal buttons: F full, E empty, - hidden.
    [Theory]
    [InlineData("Level_Grasslands_1", "Grasslands 1", false, "FEE", "1 x Big Life Orb")]
    [InlineData("Level_Start_1", "Heal the land!", true, "---", "1 x Life Orb Cluster")]
    public void LevelReadyBeforeTheFirstWin(string levelID, string banner, bool startTip, string goalButtons, string toWin)
    {
        // A fresh save folder per start, so no earlier test's saves or wins carry in.
        Harness.Start();
        Load(levelID);
        // Builds one character per goal slot: 'F' when the full button shows, otherwise 'E' when
        // the empty one shows, otherwise '-'. Grasslands_1 expects "FEE", while Level_Start_1
        // shows no goal buttons at all.
        Assert.Equal(goalButtons, string.Concat(Enumerable.Range(0, 3).Select(i => Hud.GoalButtons_Full[i].activeSelf ? 'F' : Hud.GoalButtons_Empty[i].activeSelf ? 'E' : '-')));
        Assert.True(Hud.Obj_NormalLevel_ExitButton.activeSelf && Hud.ToWinGoalStar.activeSelf);
        Assert.False(Hud.Obj_HomeArea_ExitToWorldButton.activeSelf || Hud.UberShopButton.gameObject.activeSelf || Hud.FriendHubButton.activeSelf);
        Assert.False(Hud.Obj_DragonBookButton.activeSelf || Hud.StarTally_Obj.activeSelf || Hud.ObjectInfoBar_ShowHideButton.activeSelf);
        Assert.Equal(banner, Hud.HeadlineGeneric_Label.text);
        // A level either logs its start tip or the Ezra goal line, never both, which is why the
        // two checks use opposite expectations.
        Assert.Equal(startTip, Log.Contains("[TomeTip] " + levelID));
        Assert.Equal(!startTip, Log.Contains("[Ezra] Goal:"));

        // Tapping Ezra is what fills the to-win panel label that the next line reads.
        Hud.OnEzraButtonTapped();
        Assert.Equal(toWin, Hud.ToWinPanel.m_goalLabel.text);
        Hud.DevConsoleButtonClicked();
        Assert.True(DeveloperConsole.ShowConsoleButtonPressed);
        // Leaving through the world-map button must bring the game back to WorldMap within
        // RunUntil's frame limit.
        Hud.Event_WorldMapButtonClicked();
        Harness.RunUntil(() => Game.GameState == GameStateID.WorldMap);
        Harness.NoErrors();
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void CampReadyOpensTheProfileEditorOrShowsTheFriendHubButton(bool profileSet)
    {
        Harness.Start();
        // Adds the camp welcome tip to the shown-tips set before the camp loads.
        TomeTip.TipsShownBefore.Add("SD_CampWelcome");
        if (profileSet)
        {
            // With a name and picture set, the camp shows the friend hub button; without them it
            // shows the profile editor instead, as the two asserts below check.
            GGServices.GetFriendService().SetProfileInfo("Emberhold", "Profile_picture_1", () => { }, () => { });
        }
        // Completing the camp's first star goal before loading is what makes the star tally read
        // "1".
        LevelDataManager.LevelData["Level_Home"].ActiveStarGoals[0].Complete = true;
        Load("Level_Home");
        Assert.True(Hud.Obj_HomeArea_ExitToWorldButton.activeSelf && Hud.UberShopButton.gameObject.activeSelf && !Hud.ToWinGoalStar.activeSelf);
        Assert.Equal(profileSet, Hud.FriendHubButton.activeSelf);
        Assert.Equal(!profileSet, Hud.EditCampProfile.gameObject.activeSelf);
        Assert.Equal("1", Hud.StarTally_Label.text);
        Harness.NoErrors();
    }

    [Fact]
    public void GoalPanelsAndProgressFeedbackAfterTheirWaits()
    {
        Harness.Start();
        // Bananas in row 3 and tribal dragons in row 1, each with the x 4 gap, so each drag below
        // completes one group.
        Save("Level_Home", Three("Fruit_Banana", 3) + ";" + Three("Dragon_Tribal_0", 1));
        Load("Level_Home");
        // After goal 1 and then goal 2 are toggled, the shared goals panel shows "Fruit Grower".
        Hud.Goal1_InfoPanelToggle();
        Hud.Goal2_InfoPanelToggle();
        Assert.Equal("Fruit Grower", Hud.Universal_Goals_GoalTitle.text);
        // Progress feedback is delayed: nothing is logged one second after the merge, but "1/2"
        // has appeared by the second second.
        Harness.Run("drag 5,3 4,3\nseconds 1");
        Assert.DoesNotContain("[HUD] GoalProgress", Log);
        Harness.Run("seconds 1");
        Assert.Contains("[HUD] GoalProgress: 1/2", Log);
        Assert.Equal("1/2", Hud.Universal_Goals_ObjectiveCount.text);
        // Toggling goal 2 a second time closes the panel it opened.
        Hud.Goal2_InfoPanelToggle();
        Assert.False(Hud.Universal_Goals_InfoPanel.activeSelf);

        // The goal button turns full right away, but the reward drops only after the extra four
        // seconds.
        Harness.Run("drag 5,1 4,1\nseconds 1");
        Assert.True(Hud.GoalButtons_Full[0].activeSelf);
        Assert.False(Hud.GoalButtons_Empty[0].activeSelf || Log.Contains("Reward dropped"));
        Harness.Run("seconds 4");
        Assert.Contains("[Goal] Reward dropped: Magic_Coin_1_Root", Log);
        Assert.Equal("1", Hud.StarTally_Label.text);
        // Opening the to-win panel after a goal panel leaves the goals panel closed, so the two do
        // not show together.
        Hud.ShowGoalInfoPanel(1);
        Hud.ShowToWinInfoPanel();
        Assert.False(Hud.Universal_Goals_InfoPanel.activeSelf);
        Harness.NoErrors();
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(40, false)]
    public void SkipQuestChargesGemsOrShowsTheDialog(int spentBefore, bool canPay)
    {
        // A fresh start holds 50 gems: spending 40 leaves the 10 checked below.
        Harness.Start();
        Load("Level_Home");
        Currencies.Charge(CurrencyID.Premium, spentBefore);
        Hud.ShowGoalInfoPanel(1);
        // Paying with nothing spent leaves 35 gems, so the skip costs 15. With 40 spent, the 10
        // left cannot cover it, so the goal stays open, no gems are taken and a dialog is left
        // showing.
        Hud.SkipQuest();
        Assert.Equal(canPay, Game.Instance.CurrentLevel.Data.ActiveStarGoals[1].Complete);
        Assert.Equal(canPay ? 35 : 10, Currencies.Amounts[CurrencyID.Premium]);
        Assert.Equal(canPay, GuiManager.CurrentDialog == null);
    }

    [Fact]
    public void FogTapsOpenTheGoalPanelAndItsGoalClearsIt()
    {
        Harness.Start();
        // Three life orbs in row 1 with the x 4 gap, whose merge later lifts fog area "1".
        Save("Level_Home", Three("Life_Orb_1_Root", 1));
        Load("Level_Home");
        FogMap fog = Singleton<Board>.Instance.m_fogMap;
        // Clicking fogged cell 7,1 opens that area's goal panel.
        Harness.Run("click 7,1");
        Assert.Equal("Have 2 bananas.", Hud.FogGoals_GoalText.text);
        Make("Fruit_Banana");
        // Clicking the same cell after a banana is made reopens the panel, and the count still
        // reads 0/2.
        Harness.Run("click 7,1");
        Assert.Equal("0/2", Hud.FogGoals_ObjectiveCount.text);
        // Cell 0,1 belongs to a different fog area, whose goal needs one item.
        Harness.Run("click 0,1");
        Assert.Equal("0/1", Hud.FogGoals_ObjectiveCount.text);
        // Merging the row-1 orbs meets that goal, and the area loses its fog without a further
        // click.
        Harness.Run("drag 5,1 4,1");
        Assert.False(fog.GetArea("1").IsFogged);
        Harness.NoErrors();
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void PremiumLandTapAndBuyOpensItOnlyWhenPaid(bool paid)
    {
        Harness.Start();
        Load("Level_Home");
        if (paid)
        {
            // The purchase is set in AppStore before the tap, so BuyPressed finds it paid.
            AppStore.SetPurchase("premium_land_2");
        }
        // Cell 6,5 lies in premium land, so the tap opens the premium land panel rather than a
        // goal panel.
        Harness.Run("click 6,5");
        Component_NGUI_PremiumLand panel = Hud.FogGoals_PremiumLand_InfoPanel.GetComponent<Component_NGUI_PremiumLand>();
        Assert.True(panel.gameObject.activeSelf);
        panel.BuyPressed();
        // Only area B depends on payment: it opens when paid, while A and C stay fogged either
        // way. The panel stays open when the buy fails.
        Assert.Equal(new[] { true, !paid, true }, new[] { "A", "B", "C" }.Select(id => Singleton<Board>.Instance.m_fogMap.GetArea(id).IsFogged));
        Assert.Equal(!paid, panel.gameObject.activeSelf);
        Harness.NoErrors();
    }

    [Fact]
    public void ChallengeExitChoicesShopTutorialAndVictory()
    {
        Harness.Start(null, ChallengeOn);
        Load("Level_Challenge_1");
        // After 1.5 seconds of play the level timer already reads 9:59.
        Harness.Run("seconds 1.5");
        Assert.Equal("9:59", Hud.LevelTimer.m_timeLeftLabel.text);
        Assert.True(Hud.Component_NGUI_ModalChallengeIntro.gameObject.activeSelf && Hud.UberShopButton.gameObject.activeSelf);
        // Forces the shop tutorial into its ShowShopButton step so that the next call shows its
        // background. Choosing the shop below must then close it.
        Singleton<GGChallengeLevelController>.Instance.ShopTutorialState = GGChallengeLevelController.TutorialState.ShowShopButton;
        Hud.ShowChallengeLevelsShopTutorialBackground();

        Hud.LevelOptionsButtonClicked();
        Hud.ModalChallengeExit.OnShopClicked();
        Assert.True(Hud.UberShop.gameObject.activeSelf);
        Assert.False(Hud.ModalChallengeExit.gameObject.activeSelf || Hud.ModalChallengeLevelsShopTutorial.gameObject.activeSelf);
        (Component_NGUI_TimedShopMenu.TimedShopCount, Component_NGUI_BuildMenu.BuildShopCount, Component_NGUI_ShopMenu.ShopCount, Component_NGUI_ShopMenu.EggShopCount) = (1, 2, 3, 4);
        Hud.RefreshUberShop();
        Assert.Equal("10", Hud.UberShopButton.m_pipLabel.text);

        Hud.LevelOptionsButtonClicked();
        // Buying time takes 50 gems down to 40, so it costs 10, and it adds exactly 60 seconds to
        // the timer.
        Hud.ModalChallengeExit.OnBuyTimeClicked();
        Assert.True(Hud.ModalBuyTime.gameObject.activeSelf);
        float timeLeft = Singleton<GGChallengeLevelController>.Instance.TimeLeftInSeconds;
        Hud.ModalBuyTime.OnBuyPressed();
        Assert.Equal(40, Currencies.Amounts[CurrencyID.Premium]);
        Assert.Equal(timeLeft + 60f, Singleton<GGChallengeLevelController>.Instance.TimeLeftInSeconds);
        Hud.LevelOptionsButtonClicked();
        Assert.True(Hud.ModalChallengeExit.gameObject.activeSelf);
        // Cancel only closes the exit modal; Exit Anyway closes it and opens the level options.
        Hud.ModalChallengeExit.OnCancelClicked();
        Assert.False(Hud.ModalChallengeExit.gameObject.activeSelf || Log.Contains("[Modal] LevelOptions"));
        Hud.LevelOptionsButtonClicked();
        Hud.ModalChallengeExit.OnExitAnywayClicked();
        Assert.False(Hud.ModalChallengeExit.gameObject.activeSelf);
        Assert.Contains("[Modal] LevelOptions", Log);

        Hud.Modal_LevelOptions.ClosePressed();
        // Merging in row 2 wins the challenge. A challenge victory shows no bring-home menu.
        Harness.Run("drag 2,2 3,2");
        Harness.RunUntil(() => Hud.ChallengeVictory.gameObject.activeSelf);
        Assert.False(Hud.BringHomeMenu_Container.gameObject.activeSelf);
        Harness.NoErrors();
    }

    [Theory]
    [InlineData(45, LevelStateID.Defeat)]
    [InlineData(0, LevelStateID.Playing)]
    public void ChallengeTimeUpWithTooFewGemsLosesTheLevelAndBoughtTimeTakesTheBannerDown(int spentBefore, LevelStateID state)
    {
        Harness.Start(null, ChallengeOn);
        Load("Level_Challenge_1");
        Currencies.Charge(CurrencyID.Premium, spentBefore);
        // Restarts the challenge timer with one second, so it runs out within a few frames and
        // brings up the buy-time modal with the time-up banner.
        Singleton<GGChallengeLevelController>.Instance.Init(1f);
        Harness.RunUntil(() => Hud.ModalBuyTime.gameObject.activeSelf);
        Assert.True(Hud.TimeUpBanner.activeSelf);
        // With 45 spent, 5 gems remain, below the 10 a time purchase costs, so the level ends in
        // Defeat and the banner stays. With none spent the purchase goes through, play continues
        // and the banner comes down.
        Hud.ModalBuyTime.OnBuyPressed();
        Assert.Equal(state, Game.Instance.CurrentLevel.State);
        Assert.Equal(state == LevelStateID.Defeat, Hud.TimeUpBanner.activeSelf);
        Harness.NoErrors();
    }

    [Fact]
    public void ScorePuzzleThresholdAndBoostersDoNotCarryOver()
    {
        Harness.Start();
        Load("Level_Event_ScorePuzzle_1");
        // A score puzzle shows its threshold and booster controls instead of goal buttons and the
        // to-win star.
        Assert.True(Hud.ScoreThreshold.activeSelf && Hud.HUD_BoosterBombButton.activeSelf && Singleton<GGBoostersController>.Instance.gameObject.activeSelf);
        Assert.False(Hud.GoalButtons_Empty.Any(b => b.activeSelf) || Hud.ToWinGoalStar.activeSelf);
        Hud.ShowBoosterShop(GGBoosterType.Bomb);
        Assert.True(Hud.Modal_BoosterShop.gameObject.activeSelf);

        // Loading a normal level next must turn off the score puzzle and booster controllers and
        // their HUD parts.
        Load("Level_Grasslands_1");
        Assert.False(Hud.ScoreThreshold.activeSelf || Hud.HUD_BoosterBombButton.activeSelf);
        Assert.False(Singleton<GGScorePuzzleLevelController>.Instance.gameObject.activeSelf || Singleton<GGBoostersController>.Instance.gameObject.activeSelf);
        Harness.NoErrors();
    }

    [Theory]
    [InlineData("Level_Grasslands_1", true)]
    [InlineData("Level_Grasslands_2", false)]
    public void LevelEndBringHomeMenu(string levelID, bool hasMenu)
    {
        Harness.Start();
        // Row 2 holds three level-2 orbs already side by side, and row 0 holds three with the x 4
        // gap. The drag on row 0 makes one Life_Orb_3_Root and wins, leaving four objects for the
        // menu.
        Save(levelID, "Life_Orb_2_Root,2,2;Life_Orb_2_Root,3,2;Life_Orb_2_Root,4,2;" + Three("Life_Orb_2_Root", 0));
        Load(levelID);
        Harness.Run("drag 5,0 4,0\nseconds 1");
        Assert.True(Hud.Headline_LevelCompleteBanner.activeSelf);
        // Once the level-complete banner is up, the shop, exit and empty goal buttons are all
        // hidden.
        Assert.False(Hud.UberShopButton.gameObject.activeSelf || Hud.Obj_NormalLevel_ExitButton.activeSelf || Hud.GoalButtons_Empty.Any(b => b.activeSelf));
        // Waits for whichever comes first: the bring-home menu, or the game leaving the level.
        // Grasslands_2 has no menu and goes straight back to the map.
        Harness.RunUntil(() => Game.GameState != GameStateID.InLevel || Hud.BringHomeMenu_Container.gameObject.activeSelf);
        Assert.Equal(hasMenu, Game.GameState == GameStateID.InLevel);
        if (hasMenu)
        {
            Component_NGUI_BringHomeMenu[] items = Hud.BringHomeMenu_Grid.GetComponentsInChildren<Component_NGUI_BringHomeMenu>();
            Assert.Equal(new[] { "Life_Orb_2_Root", "Life_Orb_2_Root", "Life_Orb_2_Root", "Life_Orb_3_Root" }, items.Select(i => i.m_drawnObject.m_prefabName).OrderBy(n => n));
            // Each click toggles the orb's selection, so the count reads 1, 0, 1 over the three
            // presses and the orb ends up selected.
            for (int press = 0; press < 3; press++)
            {
                items.First(i => i.m_drawnObject.m_prefabName == "Life_Orb_3_Root").SendMessage("OnClick");
                Assert.Equal(press == 1 ? "0" : "1", Hud.BringHomeMenu_SelectedObjectCount.text);
            }
            // Done saves the single selected reward before the map loads, and the bring-home data
            // then holds only that orb.
            Hud.DoneWithBringHomeMenuClicked();
            Assert.Equal(1, Component_NGUI_LevelLootWorldButton.CurrentLevelRewardCount);
            Assert.True(Game.Instance.CurrentLevel.RewardsSavedToFile);
            Harness.RunUntil(() => Game.GameState == GameStateID.WorldMap);
            Assert.Single(GGSaveLoad.LoadBringHomeData().m_drawnObjectsData, "Life_Orb_3_Root");
        }
        Harness.NoErrors();
    }

    [Fact]
    public void DragonBookFromPower5SortedReopensNearTheLastViewed()
    {
        Harness.Start();
        // Four tribal dragons, three of them in the gapped row 1. Merging row 1 makes a
        // Dragon_Tribal_1 and keeps one Dragon_Tribal_0.
        Save("Level_Home", "Dragon_Tribal_0,3,3;" + Three("Dragon_Tribal_0", 1));
        Load("Level_Home");
        Harness.Run("drag 5,1 4,1");
        Assert.False(Hud.Obj_DragonBookButton.activeSelf);
        // The book button stays hidden after the merge and appears once the friend dragon is
        // added, with a pip count of 3.
        Make("Dragon_Friend_0");
        Assert.True(Hud.Obj_DragonBookButton.activeSelf);
        Assert.Equal("3", Hud.Label_DragonBook_PipCount.text);

        Menu_DragonBook book = Hud.Modal_DragonBook;
        Menu_DragonBook.DragonBookButtonPressed();
        Harness.Run("frames 2");
        // The book lists the dragons in this fixed order and starts centred on the first.
        Assert.Equal(new[] { "Dragon_Tribal_0", "Dragon_Tribal_1", "Dragon_Friend_0" }, book.m_grid.GetComponentsInChildren<ScrollItem_DragonBookDragon>().Select(i => i.m_drawnIcon_dragon.DrawnObj.m_prefabName));
        Assert.Equal("Dragon_Tribal_0", book.m_centerOnChild.centeredObject.GetComponent<ScrollItem_DragonBookDragon>().m_drawnIcon_dragon.DrawnObj.m_prefabName);
        // Moving the grid one cell width left stands for scrolling to the second dragon. After the
        // book is closed and reopened it centres there, on Dragon_Tribal_1.
        book.m_grid.transform.localPosition = new Vector3(-book.m_grid.cellWidth, 0f, 0f);
        Harness.Run("key Escape\nframes 2");
        Assert.False(book.gameObject.activeSelf);
        Assert.Equal(GameStateID.InLevel, Game.GameState);
        Menu_DragonBook.DragonBookButtonPressed();
        Harness.Run("frames 2");
        Assert.Equal("Dragon_Tribal_1", book.m_centerOnChild.centeredObject.GetComponent<ScrollItem_DragonBookDragon>().m_drawnIcon_dragon.DrawnObj.m_prefabName);
        book.CloseAndClear();

        // A null entry in the list makes no scroll item, so only one is shown.
        book.Show(new List<GGDragonInfo> { new GGDragonInfo { prefabName = "Dragon_Tribal_1" }, null }, 3, 1);
        Assert.Single(book.m_grid.GetComponentsInChildren<ScrollItem_DragonBookDragon>());
        Harness.NoErrors();
    }

    [Fact]
    public void DragonBookBadgeClearsOnceShownAndStaysClearedAfterARestart()
    {
        // Both starts share this folder, so the second boot reads what the first one saved.
        string folder = Harness.NewSaveFolder();
        Harness.Start(folder);
        Load("Level_Home");
        Make("Dragon_Tribal_1");
        Make("Dragon_Friend_0");
        // Opening the book clears the badge. A dragon added afterwards counts 1, and that count
        // survives the quit and restart.
        Menu_DragonBook.DragonBookButtonPressed();
        Assert.False(Hud.DragonBook_Pip.activeSelf);
        Make("Dragon_Tribal_0");
        Assert.Equal("1", Hud.Label_DragonBook_PipCount.text);
        EngineHost.Quit();

        Harness.Start(folder);
        Load("Level_Home");
        Assert.Equal("1", Hud.Label_DragonBook_PipCount.text);
        Harness.NoErrors();
    }

    [Fact]
    public void DiscoveriesButtonOpensEachNewChainThenHides()
    {
        Harness.Start();
        // Raspberries in row 0 and coins in row 3, so the two drags produce results from two
        // different chains.
        Save("Level_Grasslands_1", Three("Fruit_Raspberry", 0) + ";" + Three("Magic_Coin_1_Root", 3));
        Load("Level_Grasslands_1");
        Harness.Run("drag 5,0 4,0\ndrag 5,3 4,3");
        // Each click opens the next new chain: Fruit first, then Magic Coins. After the last one
        // the button hides and the new-discovery list is empty.
        Hud.DiscoveryHudButton.SendMessage("OnClick");
        Assert.True(Hud.DiscoveryMenu.gameObject.activeSelf && Hud.DiscoveryHudButtonObj.activeSelf);
        Assert.Equal("Fruit", Hud.DiscoveryMenu.m_labelChain.text);
        Harness.Run("key Escape\nframes 2");
        Hud.DiscoveryHudButton.SendMessage("OnClick");
        Assert.Equal("Magic Coins", Hud.DiscoveryMenu.m_labelChain.text);
        Assert.False(Hud.DiscoveryHudButtonObj.activeSelf);
        Assert.Empty(Menu_ItemsDiscovered.NewDiscoveryList);
        Harness.NoErrors();
    }

    [Fact]
    public void FirstDiscoveryOnceAndItsChainMenuCentred()
    {
        Harness.Start();
        // Both rows are raspberries, so both merges give the same result. It is listed once and
        // announced once, and the chest made afterwards adds nothing new.
        Save("Level_Grasslands_1", Three("Fruit_Raspberry", 0) + ";" + Three("Fruit_Raspberry", 3));
        Load("Level_Grasslands_1");
        Harness.Run("drag 5,0 4,0\ndrag 5,3 4,3");
        Make("Treasure_Chest");
        Assert.Equal(new[] { "Fruit_Banana" }, Menu_ItemsDiscovered.NewDiscoveryList.Select(d => d.ID));
        Assert.Equal(1, Harness.Count("[FloatingText] Discovered"));
        Assert.True(Hud.DiscoveryHudButtonObj.activeSelf);

        // Opening Fruit_Banana's info and pressing its action opens the chain menu. After three
        // frames the menu holds 7 items and is centred on the third.
        Hud.ForceObjectInfoOpenAndShowInfo(MatchObjectDefinition.Definitions["Fruit_Banana"]);
        Hud.ObjectInfoActionButtonClicked();
        Harness.Run("frames 3");
        Menu_ItemsDiscovered menu = Hud.DiscoveryMenu;
        ScrollItem_ItemDiscovered[] items = menu.m_grid.GetComponentsInChildren<ScrollItem_ItemDiscovered>();
        Assert.Equal(7, items.Length);
        Assert.Equal(items[2].gameObject, menu.m_centerOnChild.centeredObject);
        // Closing the menu also removes its scroll items from the grid.
        Harness.Run("key Escape\nframes 2");
        Assert.False(menu.gameObject.activeSelf);
        Assert.Empty(menu.m_grid.GetComponentsInChildren<ScrollItem_ItemDiscovered>());
        Harness.NoErrors();
    }

    [Fact]
    public void OtherHudDialogs()
    {
        Harness.Start();
        Load("Level_Home");
        Hud.ShowMasteryInfoPanel();
        Hud.PlayFirstDragonAnimation();
        Hud.PlayEzraFireworks();
        // Over three seconds the fireworks sound plays six times.
        Harness.Run("seconds 3");
        Assert.Equal(6, Harness.Count("[Audio] SFX_Bundle_EzraAppear_Fireworks"));
        Hud.ShowDailyPassConfirmation(PremiumCurrencyPackDefinition.Definitions[0]);
        Hud.ShowTimedBundle(new BundleData { id = "bundle_1", secondsRemaining = 60 });
        Hud.ShowProgressionDupeOffer(Make("Treasure_Chest"), PrefabDB.GetPrefab("Dragon_Tribal_1"));
        // Each of the five calls above must log its own "[Modal]" line with the expected detail.
        foreach (string modal in new[] { "Mastery", "SetFirstDragonName", "DailyPassConfirm", "TimedBundle: bundle_1", "ProgressionDupeOffer: Treasure Chest holding Dragon_Tribal_1" })
        {
            Assert.Contains("[Modal] " + modal, Log);
        }
        Harness.NoErrors();
    }

    /// <summary>
    /// Item names in the grid's child order, which is the order the shop tabs are asserted in.
    /// </summary>
    static string[] Names(UIGrid grid) => grid.GetComponentsInChildren<Component_NGUI_ShopMenu>().Select(i => i.name).ToArray();

    /// <summary>
    /// Searches the shop, build and timed grids, but not the egg grid, and takes the first item
    /// with the name.
    /// </summary>
    static Component_NGUI_ShopMenu Item(string name) => new[] { Hud.ShopMenu_Grid, Hud.BuildMenu_Grid, Hud.TimedShopMenu_Grid }
        .SelectMany(g => g.GetComponentsInChildren<Component_NGUI_ShopMenu>()).First(i => i.name == name);

    /// <summary>
    /// How many objects of the prefab are on the board.
    /// </summary>
    internal static int OnBoard(string prefabName) => Singleton<Board>.Instance.GetAllObjects().Count(o => o.m_prefabName == prefabName);

    [Fact]
    public void ShopTabsListTheirTablesWithPipsThatDropOnceSeen()
    {
        string save = Harness.NewSaveFolder();
        Harness.Start(save);
        Load("Level_Home");
        // The button pip of 9 matches the item counts listed below: 3 shop, 1 egg, 3 build and 2
        // timed.
        Assert.Equal("9", Hud.UberShopButton.m_pipLabel.text);
        Hud.ShowUberShop();
        Assert.Equal(new[] { "Magic_Coin_1_Root", "Life_Orb_2_Root", "Treasure_Chest" }, Names(Hud.ShopMenu_Grid));
        Assert.Equal(new[] { "Egg_Tribal_0" }, Names(Hud.EggMenu_Grid));
        Assert.Equal(new[] { "Life_Orb_1_Root", "Dreamflower_1", "Fruit_Grapes" }, Names(Hud.BuildMenu_Grid));
        Assert.Equal(new[] { "Dragon_Friend_0", "Magic_Coin_3_Root" }, Names(Hud.TimedShopMenu_Grid));
        // Seeing the shop tab clears its pip and takes its 3 off the total, leaving 6.
        Hud.UberShop.TabPressed(Hud.ShopMenu_Grid);
        Assert.False(Hud.UberShop.m_shopPip.gameObject.activeSelf);
        Assert.Equal("6", Hud.UberShopButton.m_pipLabel.text);

        // After a restart on the same folder the shop tab stays at 0, while the other tabs keep 1,
        // 3 and 2.
        Harness.Start(save);
        Load("Level_Home");
        Hud.ShowUberShop();
        Assert.Equal("0 1 3 2", string.Join(" ", Hud.UberShop.m_shopPip.text, Hud.UberShop.m_eggShopPip.text, Hud.UberShop.m_buildShopPip.text, Hud.UberShop.m_timedShopPip.text));
        Harness.NoErrors();
    }

    [Theory]
    [InlineData("Magic_Coin_1_Root", 0, 45, null, false)]
    [InlineData("Treasure_Chest", 25, 25, "Not Enough Gems", false)]
    [InlineData("Life_Orb_1_Root", 0, 50, "Not Enough Stone", false)]
    [InlineData("Magic_Coin_1_Root", 0, 50, null, true)]
    public void ShopItemIsChargedAndPlacedOrTheNotEnoughDialogShowsAndAFullCampIsNotCharged(string item, int spentBefore, int gemsLeft, string dialog, bool full)
    {
        Harness.Start();
        Load("Level_Home");
        Currencies.Charge(CurrencyID.Premium, spentBefore);
        // Fills every free cell with stone bricks until Make returns null.
        while (full && Make("Stone_Brick_1_Root") != null) { }
        Hud.ShowUberShop();
        int before = OnBoard(item);
        Item(item).OnClick();
        Assert.Equal(gemsLeft, Currencies.Amounts[CurrencyID.Premium]);
        Assert.Equal(0, Currencies.Amounts[CurrencyID.Stone]);
        Assert.Equal(before + (dialog == null && !full ? 1 : 0), OnBoard(item));
        // The per-item bought counter in the DB rises only when the item was charged and placed.
        Assert.Equal(dialog == null && !full ? 1 : 0, GGServices.GetDB().GetInt("ShopItemBought_" + item));
        Assert.Equal(dialog, GuiManager.CurrentDialog?.Title);
        Harness.NoErrors();
    }

    [Theory]
    [InlineData(2, 0, false)]
    [InlineData(1, 11, true)]
    [InlineData(0, 13, false)]
    public void TimedItemLeavesWhenSoldOutOrItsHoursAreOver(int bought, double hoursLater, bool offered)
    {
        string save = Harness.NewSaveFolder();
        Harness.Start(save);
        Load("Level_Home");
        Hud.ShowUberShop();
        for (int i = 0; i < bought; i++)
        {
            // Buying twice sells the coin out, while buying once leaves it on offer.
            Item("Magic_Coin_3_Root").OnClick();
        }

        // The prepare step moves GameBackendServer's clock forward before the second boot. The
        // coin is still offered 11 hours later but gone after 13, even when none were bought.
        Harness.Start(save, () => GameBackendServer.AddHours(hoursLater));
        Load("Level_Home");
        Hud.ShowUberShop();
        Assert.Equal(offered ? new[] { "Dragon_Friend_0", "Magic_Coin_3_Root" } : new[] { "Dragon_Friend_0" }, Names(Hud.TimedShopMenu_Grid));
        Harness.NoErrors();
    }

    [Theory]
    [InlineData(false, 50)]
    [InlineData(true, 100)]
    public void GemShopFromTheGemBarBuysThroughTheStoreAndOpensTheDailyPass(bool paid, int gems)
    {
        // The purchase is registered only in the paid case and before boot, so the small pack
        // either succeeds or fails when tapped.
        Harness.Start(null, () => { if (paid) AppStore.SetPurchase("gems_small"); });
        Object.FindObjectOfType<Component_CurrencyBar>().OnClick();
        Component_NGUI_PremiumPurchaseButton[] packs = Component_NGUI_PremiumCurrencyMenu.s_menu.GetComponentsInChildren<Component_NGUI_PremiumPurchaseButton>();
        Assert.Equal(new[] { "gems_small", "gems_medium", "gems_large", "daily_pass" }, packs.Select(p => p.name));
        // A paid small pack takes the gems from 50 to 100; an unpaid one leaves 50.
        packs[0].OnClick();
        Assert.Equal(gems, Currencies.Amounts[CurrencyID.Premium]);
        // The daily pass has no purchase set, so buying it fails as not_paid and its end time
        // stays at DateTime.MinValue.
        packs[3].OnClick();
        Singleton<WorldMap_UIEventHandler>.Instance.Modal_DailyPassConfirm.BuyPressed();
        Assert.Contains("[Billing] Purchase daily_pass: failed not_paid", Log);
        Assert.Equal(System.DateTime.MinValue, DailyPass.GemPackEndTime);

        Load("Level_Home");
        // The in-level gem bar opens the same menu, so the daily-pass confirm is logged a second
        // time.
        Hud.Bar_Premium.OnClick();
        Component_NGUI_PremiumCurrencyMenu.s_menu.GetComponentsInChildren<Component_NGUI_PremiumPurchaseButton>()[3].OnClick();
        Assert.Equal(2, Harness.Count("[Modal] DailyPassConfirm: $4.99"));
        Harness.NoErrors();
    }

    /// <summary>
    /// Sets a one-item bundle offer whose productId matches its id, lasting the given number of
    /// seconds.
    /// </summary>
    static void Offer(int seconds) => GameBackendServer.SetCurrentBundleOffer("{\"id\":\"b1\",\"productId\":\"b1\",\"itemIds\":[\"Dragon_Friend_0\"],\"secondsRemaining\":" + seconds + "}");

    [Fact]
    public void TimedBundleButtonShowsWhileTheBackendsClockLeavesTheOfferTimeAndOpensIt()
    {
        // A 5400-second offer seen with the clock half an hour ahead leaves about 3600 seconds.
        // The range allows for seconds passing during the test.
        Harness.Start(null, () => { Offer(5400); GameBackendServer.AddHours(0.5); });
        WorldMap_UIEventHandler map = Singleton<WorldMap_UIEventHandler>.Instance;
        Assert.True(map.Component_NGUI_ManualTimedOffer.m_button.activeSelf);
        map.Component_NGUI_ManualTimedOffer.OnPressed();
        Assert.InRange(Component_NGUI_ManualTimedOffer.CurrentOffer.secondsRemaining, 3590, 3600);
        Assert.Equal(GGEventDefinition.FormatTimeSpan(System.TimeSpan.FromSeconds(Component_NGUI_ManualTimedOffer.CurrentOffer.secondsRemaining)), map.ModalTimedBundle.m_timeRemainingLabel.text);
        Assert.Contains("[Modal] TimedBundle: b1 (Dragon_Friend_0)", Log);
        // The first buy fails as not_paid. Once the store holds "b1", buying puts the bundle's
        // dragon into the bring-home data.
        map.ModalTimedBundle.BuyPressed();
        Assert.Contains("[Billing] Purchase b1: failed not_paid", Log);
        AppStore.SetPurchase("b1");
        map.ModalTimedBundle.BuyPressed();
        Assert.Equal(new[] { "Dragon_Friend_0" }, GGSaveLoad.LoadBringHomeData().m_drawnObjectsData);

        // A short offer: opened later, it counts its time left from then; over, the next scene shows no button.
        Harness.Start(null, () => Offer(4));
        // The sleeps pass wall-clock time with no frames run, and the offer's time left still
        // drops. From the 4 seconds, 0 to 2 remain after the first sleep, and none after the
        // second.
        System.Threading.Thread.Sleep(2000);
        Singleton<WorldMap_UIEventHandler>.Instance.Component_NGUI_ManualTimedOffer.OnPressed();
        Assert.InRange(Component_NGUI_ManualTimedOffer.CurrentOffer.secondsRemaining, 0, 2);
        System.Threading.Thread.Sleep(2100);
        Load("Level_Home");
        Assert.False(Hud.Component_NGUI_ManualTimedOffer.m_button.activeSelf);
        Harness.NoErrors();
    }
}
