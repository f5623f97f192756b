/*
 * Tests the battery and child mode dialogs, alarm bonuses spawned by camp star goals, random
 * friend gifts and the scroll lock button. Helpers open dialogs through harness scripts, write a
 * camp save and enter it, and place objects in free cells. Several tests quit the engine and start
 * again on the same save folder to check that a setting was saved.
 */
using System.Linq;
using BrataRen.Framework.Context;
using BrataRen.MergeDragons;
using Stubs.Servers;
using UnityEngine;
using Xunit;

// Issue 10: battery and child mode dialogs, alarm clock bonuses, random gifts (the challenge exit prompt: HudTests).
public class SettingsTests
{
    /// <summary>
    /// Runs the Show transition on the component named after T, waits one frame so it is active,
    /// then returns the instance found in the scene.
    /// </summary>
    static T Show<T>() where T : Component
    {
        Harness.Run("call Component_NGUI_UITransition:" + typeof(T).Name + " Show\nframes 1");
        return Object.FindObjectOfType<T>();
    }

    /// <summary>
    /// Writes the flag to the same context key that PromoTests.AssertSettings reads back. Call it
    /// before the merge that should spawn a bonus.
    /// </summary>
    static void AlarmsOn()
    {
        Context.GetInstance().PutData("mdsettingsctx", "sttg/alarmbonusenabled", true);
    }

    // A camp of the test's own: bricks (one "have N bricks" star goal each) and three dragon whelps, whose merge by
    // drag reaches one more star goal.
    static void EnterCamp(int bricks)
    {
        // Bricks fill rows of eight from row 2. For example, brick 9 goes to 9 % 8 = 1, 2 + 9 / 8
        // = 3, giving "Stone_Brick_1_Root,1,3;". The whelps sit at 2,1, 3,1 and 5,1, so dragging
        // 5,1 to 4,1 lines up three of them.
        HudTests.Save("Level_Home", string.Concat(Enumerable.Range(0, bricks).Select(i => "Stone_Brick_1_Root," + i % 8 + "," + (2 + i / 8) + ";")) + "Dragon_Tribal_0,2,1;Dragon_Tribal_0,3,1;Dragon_Tribal_0,5,1");
        EnterCamp();
    }

    static void EnterCamp()
    {
        Game.Instance.LoadLevel("Level_Home");
        Harness.RunUntil(() => Game.GameState == GameStateID.InLevel);
    }

    // Objects placed as input (bonuses already out).
    static void Create(string prefab, int count = 1)
    {
        for (int i = 0; i < count; i++)
        {
            // The game picks a free cell for each object. One frame is run only after all are
            // placed.
            DrawnObject.CreateInFreeCell(PrefabDB.GetPrefab(prefab));
        }
        Harness.Run("frames 1");
    }

    /// <summary>
    /// All board objects of one prefab, by default the first alarm bonus.
    /// </summary>
    static DrawnObject[] Bonuses(string prefab = "Alarm_Bonus_0")
    {
        return Singleton<Board>.Instance.GetAllObjects().Where(o => o.m_prefabName == prefab).ToArray();
    }

    /// <summary>
    /// A stored 0.5 opens with the toggle on and a stored 0.4 with it off. Each row then turns the
    /// toggle the other way and expects that row's frame rate and sound.
    /// </summary>
    [Theory]
    [InlineData(0.5f, false, 30, "SFX_OptionToggleOff")]
    [InlineData(0.4f, true, 60, "SFX_OptionToggleOn")]
    public void BatteryDialogStartsAtTheStoredSettingAndOnlyOkayKeepsTheToggle(float stored, bool turnTo, int fps, string sound)
    {
        string folder = Harness.NewSaveFolder();
        // The stored value is set in the start callback, so it exists before the game reads it.
        Harness.Start(folder, () => Modal_Battery.InitPerformanceWithFloat(stored));
        Modal_Battery battery = Show<Modal_Battery>();
        Assert.Equal(!turnTo, battery.m_performanceToggle.isOn);

        battery.m_performanceToggle.Turn(turnTo);
        battery.Event_PerformanceToggled();
        Assert.EndsWith("[Audio] " + sound, Harness.Log.ToString().Trim());
        Assert.Equal(turnTo ? Modal_Battery.FillLow : Modal_Battery.FillHigh, battery.Battery_Label.text);
        Assert.Equal(turnTo ? Modal_Battery.FillHigh : Modal_Battery.FillLow, battery.FPS_Label.text);
        // Closing with X discards the change: both the toggle and the labels go back.
        battery.Event_XPressed();
        Assert.Equal(!turnTo, battery.m_performanceToggle.isOn);
        Assert.Equal(turnTo ? Modal_Battery.FillHigh : Modal_Battery.FillLow, battery.Battery_Label.text);

        Show<Modal_Battery>().m_performanceToggle.Turn(turnTo);
        battery.Event_OkayPressed();
        // Okay applies the frame rate at once, and the next frame's delta time is 1 / fps.
        Assert.Equal(fps, Application.targetFrameRate);
        Harness.Run("frames 1");
        Assert.Equal(1f / fps, Time.deltaTime);
        EngineHost.Quit();

        Harness.Start(folder);
        // After the restart the setting reads back as 1 or 0.
        Assert.Equal(turnTo ? 1f : 0f, Modal_Battery.GetPerformanceAsFloat());
        Assert.Equal(fps, Application.targetFrameRate);
        Assert.Equal(turnTo, Show<Modal_Battery>().m_performanceToggle.isOn);
        Harness.NoErrors();
    }

    // The code dialog's words read back as digits.
    static string Code(Modal_ChildModeToggle dialog)
    {
        // The label shows each digit as a localized number word separated by spaces. Each word
        // maps back to the digit d whose "Number_d" text equals it, and First throws if none does.
        return string.Concat(dialog.m_codeLabel.text.Split(' ').Select(word => Enumerable.Range(0, 10).First(d => I2.Loc.ScriptLocalization.Get("Number_" + d) == word)));
    }

    // The gem shop opened from the map's gem bar and closed again: whether each pack shows locked.
    static bool[] GemShopLocks()
    {
        // Opens the shop through the map's currency bar and closes it again, so each call starts
        // from a closed shop.
        Object.FindObjectOfType<Component_CurrencyBar>().OnClick();
        bool[] locks = Component_NGUI_PremiumCurrencyMenu.s_menu.GetComponentsInChildren<Component_NGUI_PremiumPurchaseButton>().Select(b => b.m_lockedIcon.activeSelf).ToArray();
        Component_NGUI_PremiumCurrencyMenu.s_menu.GetComponent<Component_NGUI_PremiumCurrencyMenu>().ClosePressed();
        return locks;
    }

    static Modal_ChildModeToggle OpenCodeDialog(string setting)
    {
        Modal_ChildModeEntry entry = Show<Modal_ChildModeEntry>();
        Assert.Equal("Child Mode is - " + setting + " -", entry.m_currentSettingLabel.text);
        entry.TogglePressed();
        return Object.FindObjectOfType<Modal_ChildModeToggle>();
    }

    [Fact]
    public void ChildModeTurnsOnAndOffOnlyWithTheShownCodeAndIsKeptInTheSettings()
    {
        string folder = Harness.NewSaveFolder();
        Harness.Start(folder);
        Assert.Equal(new[] { false, false, false, false }, GemShopLocks());
        Modal_ChildModeToggle dialog = OpenCodeDialog("Off");
        string code = Code(dialog);
        // Adds one to the shown code, modulo 10000, in four digits, so the value always differs
        // from it. For example, 0412 becomes 0413 and 9999 becomes 0000.
        dialog.m_input.value = ((int.Parse(code) + 1) % 10000).ToString("0000");
        dialog.TryEnterValidCode();
        Assert.False(Game.ChildModeOn);
        Assert.Equal(string.Empty, dialog.m_input.value);
        Assert.Equal("Wrong code. Please try again.", dialog.m_bodyLabel.text);

        // The right code, with a leading space and spaces between its digits, is still accepted.
        dialog.m_input.value = " " + string.Join(" ", Code(dialog).ToCharArray());
        dialog.TryEnterValidCode();
        Assert.True(Game.ChildModeOn);
        Assert.False(dialog.gameObject.activeSelf);
        Assert.True(Object.FindObjectOfType<Component_NGUI_PremiumPurchaseButton>().m_lockedIcon.activeSelf);
        Assert.Equal("Child Mode On", GuiManager.CurrentDialog.Title);
        Assert.Contains("setting_changed {\"setting\":\"Child Mode\",\"on\":true}", Harness.Log.ToString());
        // Closes the confirmation dialog before the shop is checked.
        GuiManager.PressButton(0);
        Assert.Equal(new[] { true, true, true, true }, GemShopLocks());
        EngineHost.Quit();

        Harness.Start(folder);
        Assert.True(Game.ChildModeOn);
        // After the restart child mode still holds, and the purchase button is disabled.
        Assert.False(Object.FindObjectOfType<Component_NGUI_PremiumPurchaseButton>().m_button.enabled);
        dialog = OpenCodeDialog("On");
        // The code is read from this newly opened dialog, not reused from the first start.
        dialog.m_input.value = Code(dialog);
        dialog.TryEnterValidCode();
        Assert.False(Game.ChildModeOn);
        Assert.False(Object.FindObjectOfType<Component_NGUI_PremiumPurchaseButton>().m_lockedIcon.activeSelf);
        Assert.Equal("Child Mode Off", GuiManager.CurrentDialog.Title);
        GuiManager.PressButton(0);
        Assert.Equal(new[] { false, false, false, false }, GemShopLocks());
        Harness.NoErrors();
    }

    [Fact]
    public void AStarGoalReachedInTheCampSpawnsABonusThatOnlyAPaidPurchaseSwapsAndTheSetsAreSaved()
    {
        string folder = Harness.NewSaveFolder();
        Harness.Start(folder);
        AlarmsOn();
        // Nine bricks, with alarms on. The whelp merge reaches one more star goal, which spawns a
        // single bonus.
        EnterCamp(9);
        Assert.Empty(Bonuses());
        Harness.Run("drag 5,1 4,1\nframes 1");
        Assert.Single(Bonuses());

        Harness.Run("click Alarm_Bonus_0");
        Modal_TimedBonus offer = Singleton<InLevel_UIEventHandler>.Instance.TimedBonusModal;
        Assert.Equal("75%", offer.m_discountLabel.text);
        // The stub store has no purchase set, so pressing buy leaves the bonus and the sleep
        // reduction as they were.
        offer.BuyPressed();
        Assert.Single(Bonuses());
        Assert.Equal(0, GGAlarmClockManager.GetSleepReduction());

        // Makes the stub store complete the alarm_bonus_1 purchase.
        AppStore.SetPurchase("alarm_bonus_1");
        offer.BuyPressed();
        Assert.Empty(Bonuses());
        Assert.Single(Bonuses("Alarm_Bonus_1"));
        Assert.False(offer.gameObject.activeSelf);
        Assert.Equal(15, GGAlarmClockManager.GetSleepReduction());
        Assert.Equal(new[] { "alarm_bonus_1" }, GGSaveLoad.LoadPlayerData().purchasedAlarmIds);
        Assert.Equal("alarm_bonus_2", GGAlarmClockManager.GetNextAlarmClock().id);
        // Reports an alarm merge directly. After the restart the sleep reduction reads 50.
        GGAlarmClockManager.OnAlarmsMerge();
        EngineHost.Quit();

        Harness.Start(folder);
        Assert.Equal(50, GGAlarmClockManager.GetSleepReduction());
        // The saved list of spawned star goals keeps the goal that spawned the bonus.
        Assert.Equal(new[] { 10 }, GGSaveLoad.LoadPlayerData().spawnedStarGoals);
        Assert.Equal("alarm_bonus_2", GGAlarmClockManager.GetNextAlarmClock().id);
        Harness.NoErrors();
    }

    [Theory]
    [InlineData(2, 0, 1)]
    [InlineData(2, 1, 0)]
    public void AtMostThreeBonusesAreOutCountingThosePackedInLootOrbs(int onBoard, int inOrbs, int spawned)
    {
        Harness.Start();
        AlarmsOn();
        EnterCamp(9);
        Create("Alarm_Bonus_0", onBoard);
        for (int i = 0; i < inOrbs; i++)
        {
            LootBundle loot = new LootBundle();
            loot.AddLoot(PrefabDB.GetPrefab("Alarm_Bonus_0"));
            // Gives the chest a loot bundle holding one bonus, instead of its own loot.
            DrawnObject.CreateInFreeCell(PrefabDB.GetPrefab("Treasure_Chest")).CustomLootBundle = loot;
        }
        Harness.Run("drag 5,1 4,1\nframes 1");
        Assert.Equal(onBoard + spawned, Bonuses().Length);
        Harness.NoErrors();
    }

    [Fact]
    public void EnteringTheCampMarksReachedGoalsWithoutSpawningAndTheyNeverSpawnLater()
    {
        Harness.Start();
        // The first entry has alarms off, so the goals reached from ten bricks spawn nothing.
        EnterCamp(10);
        Assert.Empty(Bonuses());
        Game.Instance.Request_LoadWorldMap();
        Harness.RunUntil(() => Game.GameState == GameStateID.WorldMap);

        AlarmsOn();
        EnterCamp();
        Assert.Empty(Bonuses());
        Harness.Run("drag 5,1 4,1\nframes 1");
        // The drag reaches 11 goals in all, yet no bonus appears, and goal 10 from the first entry
        // is in the saved spawned list.
        Assert.Equal(11, Game.Instance.CurrentLevel.Data.GoalsCompleteInAllChains);
        Assert.Empty(Bonuses());
        Assert.Contains(10, SaveData_PlayerData.GetSaveDataObject().spawnedStarGoals);
        Harness.NoErrors();
    }

    [Fact]
    public void AGiftForAFriendIsAWeightedRandomPickThatNeverTakesAZeroWeightGift()
    {
        Harness.Start(null, () =>
        {
            // Adds a friend "amy" for player-1 on the stub backend, so the friend hub has a scroll
            // item to gift to.
            GameBackendServer.AddPlayer("{\"PlayerId\":\"amy\",\"PlayerTag\":\"AMY00001\",\"CampName\":\"Amy Camp\"}");
            GameBackendServer.MakeFriends("player-1", "amy");
        });
        EnterCamp();
        // Random is seeded with 6 just before the click, so the gift sent is always the same one.
        Harness.Run("call InLevel_UIEventHandler ShowFriendHubPanel\ncall Random InitState 6\ncall Component_NGUI_FriendScrollItem:AMY00001 OnGiftClicked");
        Assert.Contains("[FriendsTab] Sent Fruit_Raspberry to Amy Camp", Harness.Log.ToString());

        string[] picks = Enumerable.Range(0, 20000).Select(i => GGGiftManager.GetRandomGift().rewardId).ToArray();
        // Over 20000 draws exactly these seven rewards appear, so no other gift in the table is
        // ever picked.
        Assert.Equal(new[] { "Dragon_Friend_0_Fragment", "Fruit_Banana", "Fruit_Grapes", "Fruit_Raspberry", "Magic_Coin_1_Root", "Magic_Coin_2_Root", "Magic_Coin_3_Root" }, picks.Distinct().OrderBy(p => p));
        // About half of all draws, between 48 and 52 percent, are the smallest coin.
        Assert.InRange(picks.Count(p => p == "Magic_Coin_1_Root") / 20000f, 0.48f, 0.52f);
        Harness.NoErrors();
    }

    [Fact]
    public void TheScrollLockButtonLetsADragFromEmptyGroundPanTheCameraAndASecondStartKeepsTheSetting()
    {
        string folder = Harness.NewSaveFolder();
        Harness.Start(folder);
        LevelDataManager.LevelData["Level_Start_1"].TimesWon = 1;
        EnterCamp();
        Vector3 camera = Camera.main.transform.position;
        // A drag from empty ground at -4,-4 leaves the camera still while the lock is on by
        // default. The click below releases it.
        Harness.Run("drag -4,-4 -2,-2");
        Assert.Equal(camera, Camera.main.transform.position);
        Singleton<InLevel_UIEventHandler>.Instance.ScrollLockButton.OnClick();
        Harness.Run("drag -4,-4 -2,-2");
        Assert.NotEqual(camera, Camera.main.transform.position);
        // Locked again, a drag leaves the camera where it is.
        Harness.Run("seconds 1\ncall Component_NGUI_Button_ScrollLock OnClick");
        camera = Camera.main.transform.position;
        Harness.Run("drag -4,-4 -2,-2\nseconds 1");
        Assert.Equal(camera, Camera.main.transform.position);
        // The lock is released again before quitting. After the restart neither the game's flag
        // nor the camera lock is set.
        Singleton<InLevel_UIEventHandler>.Instance.ScrollLockButton.OnClick();
        EngineHost.Quit();

        // The stub backend runs a live competition for 3600 seconds, so the camp offers the score
        // puzzle.
        Harness.Start(folder, () => GameBackendServer.SetCurrentLiveEvent(EventTests.Competition(3600)));
        EnterCamp();
        Assert.False(Game.Instance.ScrollLockActive || CameraManager.Instance.isLocked);
        // In a score puzzle the camera is always locked; the press turns the player's own setting on.
        Harness.Run("call InLevel_UIEventHandler CompetitionEventButtonClicked\ncall Component_NGUI_ModalChallengeWelcome EnterPressed");
        Harness.RunUntil(() => Game.InAnEventArea_Type2_ScorePuzzle);
        Singleton<InLevel_UIEventHandler>.Instance.ScrollLockButton.OnClick();
        // The press changes only the player's saved setting, since the puzzle keeps the camera
        // locked anyway.
        Assert.True(Game.Instance.ScrollLock_SavedState);
        Harness.NoErrors();
    }
}
