/*
 * Tests of live events and competitions. Each test builds an event as JSON with LiveEvent or
 * Competition and places it in the backend stub through StartWith or Switch. It then drives the
 * game with Harness scripts (call, click, drag, seconds, frames) and asserts on logged modal
 * lines, currencies, board contents and HUD state. Times are offsets from Now, so a negative start
 * means the event is already running and a negative end means it is over. Switch replaces the
 * event while the game runs and calls GGEventManager.Init again, so no restart is needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrataRen.MergeDragons;
using Newtonsoft.Json;
using Stubs.Servers;
using UnityEngine;
using Xunit;

public class EventTests
{
    /// <summary>
    /// Static, so it is taken once for the class: every event built from it is anchored to that
    /// instant, not to the moment its own test runs.
    /// </summary>
    static readonly long Now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

    /// <summary>
    /// Builds the backend's live-event JSON, with start and end given in seconds from Now.
    /// CustomData is a JSON string nested inside the outer JSON, which is why it is serialised on
    /// its own. Tiers are paired with reward ids by position, so at most three tiers fit; a fourth
    /// would index past the reward array and throw.
    /// </summary>
    static string LiveEvent(long start, long end, int gachaThreshold = 40, int shopThreshold = 70, string name = "space_dust", object custom = null, int[] tiers = null)
    {
        // Small and medium chests share this tier: it costs 20, holds exactly 7 event resource and
        // draws exactly 1 reward. The gacha test expects that reward to be the 2 Dragon_Tribal_0,
        // whose weight is 1 against 0 for the orb.
        object tier = new { PrefabName = "Event_Space_Chest_1", Cost = 20, MinResource = 7, MaxResource = 7, MinRewards = 1, MaxRewards = 1,
            Items = new[] { new { RewardId = "Life_Orb_3_Root", Quantity = 1, Weight = 0 }, new { RewardId = "Dragon_Tribal_0", Quantity = 2, Weight = 1 } } };
        return JsonConvert.SerializeObject(new
        {
            Name = name, StartDateTimestamp = Now + start, EndDateTimestamp = Now + end,
            CustomData = JsonConvert.SerializeObject(custom ?? new { level_name = "Level_Event_1", event_localized_name_key = "Event_Name_SpaceDust",
                gacha_unlock_threshold = gachaThreshold, shop_unlock_threshold = shopThreshold }),
            RewardData = new { Tiers = (tiers ?? new[] { 10, 25 }).Select((t, i) => new { Tier = t, RewardObjectID = new[] { "Dragon_Tribal_0", "Life_Orb_3_Root", "Fruit_Pear" }[i] }) },
            GachaData = new { GachaTierMap = new { small = tier, medium = tier, large = new { Cost = 500 } } },
            CurrencyToPrefabNameDict = new Dictionary<int, string> { { 1, "Event_SpaceDust_1_Root" }, { 4, "Event_SpaceDust_2_Root" } }
        });
    }

    internal static string Competition(long end)
    {
        // The custom data replaces the standard one as a whole, so a competition carries no gacha
        // or shop thresholds.
        return LiveEvent(-60, end, name: "games", custom: new { event_type = "competition", level_name = "Level_Event_ScorePuzzle_1", leaderboard_key = "games_board", leaderboard_rewards = new[] { "Dragon_Tribal_0" } });
    }

    static void StartWith(string liveEvent, string folder = null)
    {
        // A folder from Harness.NewSaveFolder lets a later StartWith resume the same save.
        Harness.Start(folder, () => GameBackendServer.SetCurrentLiveEvent(liveEvent));
    }

    static void Switch(string liveEvent)
    {
        GameBackendServer.SetCurrentLiveEvent(liveEvent);
        GGEventManager.Instance.Init();
    }

    static void EnterEventLevel()
    {
        // Waits for both the event area and a visible in-level countdown clock, so callers can use
        // the event HUD straight after this returns.
        Harness.Run("call Component_NGUI_ModalLiveEvent OnOkayPressed");
        Harness.RunUntil(() => Game.InAnEventArea && Singleton<InLevel_UIEventHandler>.Instance.CountdownClock.gameObject.activeSelf);
    }

    [Fact]
    public void CountdownShowsTheTeaserOnceOnItsOwnAndOnEachButtonClick()
    {
        // The event starts 50 hours from Now. After a few seconds have passed, that is 2 days, 1
        // hours and some minutes, and only the two largest units are shown.
        StartWith(LiveEvent(3600 * 50, 3600 * 100));
        Harness.Run("seconds 3");
        // Exactly one teaser appears on its own in the first 3 seconds; the button click below
        // adds the second.
        Assert.Equal(1, Harness.Count("[Modal] EventEntry: Space Dust (teaser) starts in 2 days, 1 hours"));

        Singleton<WorldMap_UIEventHandler>.Instance.EventButtonClicked();
        Assert.Equal(2, Harness.Count("(teaser)"));
        Assert.True(GGEventManager.Instance.HasEventBeenTeased("Level_Event_1"));
        Harness.NoErrors();
    }

    [Theory]
    [InlineData(40, 70, true, false)]
    [InlineData(45, 44, false, true)]
    public void LiveEventShowsProgressCappedAtTheLastTierAndEntersTheEventLevel(int gachaThreshold, int shopThreshold, bool gachaOn, bool shopOn)
    {
        StartWith(LiveEvent(-60, 3600 * 5, gachaThreshold, shopThreshold));
        // A fresh event has 0 currency and is at tier 0, 0 of 10 toward its first reward. Its end,
        // 5 hours away, reads 4 hours, 59 minutes once a few seconds have gone.
        Assert.Contains("[Modal] LiveEvent: Space Dust Event, ends in 4 hours, 59 minutes, tier 0 progress 0/10 toward Dragon_Tribal_0 (enter?)", Harness.Log.ToString());
        // 40 is past the last tier of 25, so progress is shown capped at tier 1 as 15/15 (25 - 10)
        // toward the second reward.
        GGEventManager.Instance.GetEventSaveDataForCurrentEvent().m_eventCurrency = 40;
        Singleton<WorldMap_UIEventHandler>.Instance.EventButtonClicked();
        Assert.Contains("tier 1 progress 15/15 toward Life_Orb_3_Root (enter?)", Harness.Log.ToString());

        EnterEventLevel();

        InLevel_UIEventHandler hud = Singleton<InLevel_UIEventHandler>.Instance;
        Assert.True(GGEventManager.Instance.HasEventBeenStarted("Level_Event_1"));
        Assert.Equal(gachaOn, hud.GachaButton.activeSelf);
        Assert.Equal(shopOn, hud.UberShopButton.gameObject.activeSelf);
        Assert.True(hud.EventTimedOfferButton.activeSelf);
        hud.ToggleEventInfoPanel();
        Assert.True(hud.LiveEventModal.gameObject.activeSelf);
        hud.OpenEventTimedOffer();
        Assert.Contains("[Modal] EventTimedOffer: event_timed_offer (150 gems) for $2.99", Harness.Log.ToString());
        Assert.Contains("[HUD] EventCountdown: 4 hours, 59 minutes", Harness.Log.ToString());
        Harness.NoErrors();
    }

    [Theory]
    [InlineData(false, 50)]
    [InlineData(true, 200)]
    public void TheEventTimedOfferBoughtCreditsItsGemsAndItsButtonGoes(bool paid, int gems)
    {
        StartWith(LiveEvent(-60, 3600 * 5));
        Singleton<WorldMap_UIEventHandler>.Instance.EventButtonClicked();
        EnterEventLevel();
        if (paid) AppStore.SetPurchase("event_timed_offer");
        // Scripts hold one command per line, run in order.
        Harness.Run("call InLevel_UIEventHandler OpenEventTimedOffer\ncall Component_NGUI_ModalEventTimedOffer BuyPressed");
        Assert.Equal(gems, Currencies.Amounts[CurrencyID.Premium]);
        Assert.Equal(!paid, Singleton<InLevel_UIEventHandler>.Instance.EventTimedOfferButton.activeSelf);
        Harness.NoErrors();
    }

    [Theory]
    [InlineData(true, "This event is over. Thanks for playing!")]
    [InlineData(false, "The event needs a connection. Please try again later.")]
    public void EventLevelEndsOnAFinishedEventOrALostBackendAndGoesBackToTheMap(bool finished, string text)
    {
        StartWith(LiveEvent(-60, 3600));
        EnterEventLevel();
        // The event ends an hour from Now. It is then either replaced by one that ended a second
        // ago, or the backend is taken away.
        if (finished)
        {
            Switch(LiveEvent(-60, -1));
        }
        else
        {
            GameBackendServer.Available = false;
        }
        Harness.Run("seconds 2");
        Assert.Equal(text, GuiManager.CurrentDialog.Text);
        GuiManager.PressButton(0);
        Harness.RunUntil(() => Game.GameState == GameStateID.WorldMap);
        // Three more seconds on the map give the over modal time to show. It must appear once when
        // the event finished and never when only the backend was lost.
        Harness.Run("seconds 3");

        WorldMap_UIEventHandler map = Singleton<WorldMap_UIEventHandler>.Instance;
        Assert.Equal(finished ? 1 : 0, Harness.Count("[Modal] LiveEvent_EventOver: space_dust ended with 0 points"));
        // The event button is offline exactly when the backend was lost, and must come back online
        // within two seconds of its return.
        Assert.Equal(!finished, map.EventButton.GetIsOffline());
        GameBackendServer.Available = true;
        Harness.Run("seconds 2");
        Assert.False(map.EventButton.GetIsOffline());
        Harness.NoErrors();
    }

    [Fact]
    public void GachaGivesTheFreeSmallChestOncePerPeriodThenChargesGemsAfterTheConfirmation()
    {
        StartWith(LiveEvent(-60, 3600 * 24));
        EnterEventLevel();
        Harness.Run("call InLevel_UIEventHandler OpenGacha\ncall Component_NGUI_Gacha OnSmallPressed");

        // Single fails unless exactly one chest was placed.
        DrawnObject chest = UnityEngine.Object.FindObjectsOfType<DrawnObject>().Single(o => o.m_prefabName == "Event_Space_Chest_1");
        LootBundle loot = chest.CustomLootBundle;
        // The chest holds one 4-worth and three 1-worth pickups, then the drawn reward of 2
        // Dragon_Tribal_0, and the expected order is part of the check.
        Assert.Equal(new[] { "Event_SpaceDust_2_Root", "Event_SpaceDust_1_Root", "Event_SpaceDust_1_Root", "Event_SpaceDust_1_Root", "Dragon_Tribal_0", "Dragon_Tribal_0" },
            Enumerable.Range(0, loot.Count).Select(i => loot.GetPrefabAtIndex(i).name));
        // The first small chest is free, so the starting 50 gems are untouched.
        Assert.Equal(50, Currencies.Amounts[CurrencyID.Premium]);
        // The next free chest is 2 hours, 59 minutes away, which is the period less the seconds
        // already elapsed.
        Assert.StartsWith("Free in 2 hours, 59 minutes", GGGachaManager.GetGachaCountdownText());

        // A second small chest in the same period asks for confirmation. Pressing the first button
        // charges its cost of 20: 50 - 20 = 30.
        GGGachaManager.TryPurchaseGacha(GGGachaManager.GachaLevel.Small, ok => { });
        Assert.Equal("Buy Space Chest?", GuiManager.CurrentDialog.Text);
        GuiManager.PressButton(0);
        Assert.Equal(30, Currencies.Amounts[CurrencyID.Premium]);

        // The large chest costs 500, more than the 30 left. The callback therefore gets false, the
        // dialog says Not Enough Gems and nothing is charged.
        GGGachaManager.TryPurchaseGacha(GGGachaManager.GachaLevel.Large, Assert.False);
        Assert.Equal("Not Enough Gems", GuiManager.CurrentDialog.Title);
        Assert.Equal(30, Currencies.Amounts[CurrencyID.Premium]);
    }

    [Fact]
    public void ATappedGachaChestReleasesItsLootAlsoAfterARestart()
    {
        string folder = Harness.NewSaveFolder();
        StartWith(LiveEvent(-60, 3600), folder);
        EnterEventLevel();
        // The chest is taken from the gacha in the first run and only tapped in the second, so its
        // loot has to survive the save.
        Harness.Run("call InLevel_UIEventHandler OpenGacha\ncall Component_NGUI_Gacha OnSmallPressed");
        EngineHost.Quit();

        StartWith(LiveEvent(-60, 3600), folder);
        Singleton<WorldMap_UIEventHandler>.Instance.EventButtonClicked();
        EnterEventLevel();
        // The frame after the tap lets the released objects reach the board before it is read.
        Harness.Run("click Event_Space_Chest_1\nframes 1");
        // Names are sorted so the check does not depend on where each object landed.
        Assert.Equal("Dragon_Tribal_0 Dragon_Tribal_0 Event_SpaceDust_1_Root Event_SpaceDust_1_Root Event_SpaceDust_1_Root Event_SpaceDust_1_Root Event_SpaceDust_2_Root",
            string.Join(" ", Singleton<Board>.Instance.GetAllObjects().Select(o => o.m_prefabName).OrderBy(n => n)));
        Harness.NoErrors();
    }

    [Theory]
    [InlineData(25, "1/21", 0)]
    [InlineData(5, "1/1", 1)]
    public void TappedEventPickupsAddTheirWorthToTheModalProgressAndGiveTheRewardsOfTheTiersTheyReach(int lastTier, string progress, int pears)
    {
        StartWith(LiveEvent(-60, 3600, tiers: new[] { 2, 4, lastTier }));
        EnterEventLevel();
        // Tapping the 1-worth pickup brings currency to 1, short of the first tier of 2. No reward
        // appears yet, so the board still has only the chest's 2 dragons and no orb.
        Harness.Run("call InLevel_UIEventHandler OpenGacha\ncall Component_NGUI_Gacha OnSmallPressed\nclick Event_Space_Chest_1\nframes 1\n" +
            "click Event_SpaceDust_1_Root\nframes 1\nclick Dragon_Tribal_0\nframes 1");
        Assert.Equal(2, HudTests.OnBoard("Dragon_Tribal_0"));
        Assert.Equal(0, HudTests.OnBoard("Life_Orb_3_Root"));

        // The 4-worth pickup brings currency to 1 + 4 = 5, past tiers 2 and 4. Their rewards,
        // Dragon_Tribal_0 and Life_Orb_3_Root, are added, making 3 dragons and 1 orb.
        Harness.Run("click Event_SpaceDust_2_Root\nframes 1");
        Assert.Equal(5, GGEventManager.Instance.GetCurrentEventCurrency());
        Assert.Equal(progress, Singleton<InLevel_UIEventHandler>.Instance.LiveEventModal.m_progressLabel.text);
        Assert.Equal(0, HudTests.OnBoard("Event_SpaceDust_2_Root"));
        Assert.Equal((3, 1, pears), (HudTests.OnBoard("Dragon_Tribal_0"), HudTests.OnBoard("Life_Orb_3_Root"), HudTests.OnBoard("Fruit_Pear")));
        Harness.Run("call InLevel_UIEventHandler Event_WorldMapButtonClicked");
        Harness.RunUntil(() => Game.GameState == GameStateID.WorldMap);
        // The orb given as a reward must be in the event level's save after leaving for the map.
        Assert.Single(GGSaveLoad.LoadLevel("Level_Event_1").m_objects, o => o.m_prefabName == "Life_Orb_3_Root");
        Harness.NoErrors();
    }

    [Fact]
    public void ABackendDownAtStartSignsInWhenBackAndTheEventButtonComesOnline()
    {
        string folder = Harness.NewSaveFolder();
        StartWith(LiveEvent(-60, 3600), folder);
        EngineHost.Quit();
        // The second start reuses the save with the backend down, so the map's event button must
        // come up offline.
        Harness.Start(folder, () => { GameBackendServer.SetCurrentLiveEvent(LiveEvent(-60, 3600)); GameBackendServer.Available = false; });
        EventButton button = Singleton<WorldMap_UIEventHandler>.Instance.EventButton;
        Assert.True(button.GetIsOffline());

        GameBackendServer.Available = true;
        Harness.Run("seconds 2");
        Assert.False(button.GetIsOffline());
        Assert.Equal(1, Harness.Count("[EventDispatcher] ggevent-gbs-auth-success"));
        Harness.NoErrors();
    }

    [Fact]
    public void TheLeaderboardRanksTheBackendsEntriesWithTheScorePuzzlePointsPosted()
    {
        StartWith(Competition(3600));
        // Two backend players are scored at 300 and 0. The expected ranking assumes the player's
        // points from one move fall between them.
        foreach ((string id, int score) in new[] { ("ann", 300), ("bob", 0) })
        {
            GameBackendServer.AddPlayer("{\"PlayerId\":\"" + id + "\",\"PlayerName\":\"" + id + "\"}");
            GameBackendServer.SetLeaderboardScore("games_board", id, score);
        }
        Harness.Run("call WorldMap_UIEventHandler CompetitionEventButtonClicked\ncall Component_NGUI_ModalChallengeWelcome EnterPressed");
        Harness.RunUntil(() => Game.InAnEventArea_Type2_ScorePuzzle);
        // One move in the score puzzle, a drag from 2,3 to 1,2, earns the points that are posted
        // on leaving.
        Harness.Run("drag 2,3 1,2");
        int points = Game.Instance.CurrentLevel.Points;
        Harness.Run("call InLevel_UIEventHandler Event_WorldMapButtonClicked");
        Harness.RunUntil(() => Game.GameState == GameStateID.WorldMap);

        Assert.Equal("1. ann 300, 2. You " + points + ", 3. bob 0; your rank 2", Singleton<WorldMap_UIEventHandler>.Instance.CompetitionLeaderboardModal.m_entriesLabel.text);
        Harness.NoErrors();
    }

    [Fact]
    public void CompetitionWelcomesEntersShowsTheLeaderboardAndEndsWithTheOverModalOnce()
    {
        StartWith(Competition(3600));
        Singleton<WorldMap_UIEventHandler>.Instance.CompetitionEventButtonClicked();
        Assert.Contains("[Modal] ChallengeWelcome: rewards Dragon_Tribal_0", Harness.Log.ToString());

        Harness.Run("call Component_NGUI_ModalChallengeWelcome EnterPressed");
        Harness.RunUntil(() => Game.InAnEventArea_Type2_ScorePuzzle);
        // On the first entry through the welcome modal, neither competition modal may be up in the
        // level.
        Assert.False(Singleton<InLevel_UIEventHandler>.Instance.CompetitionEnterModal.gameObject.activeSelf || Singleton<InLevel_UIEventHandler>.Instance.CompetitionLeaderboardModal.gameObject.activeSelf);
        Game.Instance.Request_LoadWorldMap();
        Harness.RunUntil(() => Game.GameState == GameStateID.WorldMap);
        // Leaving the level must show the enter modal, followed straight after by the leaderboard
        // for games_board.
        Assert.Contains("[Modal] CompetitionEnter\n[Modal] CompetitionLeaderboard: games_board", Harness.Log.ToString());
        Harness.Run("call Component_NGUI_ModalCompetitionEnter EnterPressed");
        Harness.RunUntil(() => Game.InAnEventArea_Type2_ScorePuzzle);
        Game.Instance.Request_LoadWorldMap();
        Harness.RunUntil(() => Game.GameState == GameStateID.WorldMap);
        // Each of the two exits from the score puzzle posts the score once.
        Assert.Equal(2, Harness.Count("PostLeaderboardScore ok"));
        WorldMap_UIEventHandler map = Singleton<WorldMap_UIEventHandler>.Instance;
        Assert.True(map.CompetitionEnterModal.gameObject.activeSelf && map.CompetitionLeaderboardModal.gameObject.activeSelf);
        Harness.Run("call WorldMap_UIEventHandler CloseCompetitionModal");
        Assert.False(map.CompetitionEnterModal.gameObject.activeSelf || map.CompetitionLeaderboardModal.gameObject.activeSelf);

        Switch(Competition(-1));
        Harness.Run("seconds 3");
        // The competition has ended one second ago, and the over modal must show once across three
        // seconds of running.
        Assert.Equal(1, Harness.Count("[Modal] CompetitionOver: games_board"));
        Harness.NoErrors();
    }

    [Fact]
    public void CampShowsTheDoubleItemsPopupOnceForAnEndedEventWithPoints()
    {
        StartWith(LiveEvent(-60, 3600));
        // The event has 12 points and then ends. The camp is loaded twice below, and each of the
        // over and double-items popups must show only once.
        GGEventManager.Instance.GetEventSaveDataForCurrentEvent().m_eventCurrency = 12;
        Switch(LiveEvent(-60, -1));
        Harness.Run("seconds 2\ncall Game LoadLevel Level_Home\nseconds 3\ncall Game LoadLevel Level_Home\nseconds 3");

        Assert.Equal(1, Harness.Count("[Modal] LiveEvent_EventOver: space_dust ended with 12 points"));
        Assert.Equal(1, Harness.Count("[Modal] LiveEvent_DoubleItems: space_dust, progress 12, rewards Dragon_Tribal_0, Life_Orb_3_Root"));
        Harness.NoErrors();
    }

    [Theory]
    [InlineData(-5, "0 seconds", "0s")]
    [InlineData(5 * 60 + 3, "5 minutes, 3 seconds", "5m 3s")]
    [InlineData(24 * 3600 + 600, "1 days, 0 hours", "24h 10m")]
    [InlineData(2 * 3600 + 300, "2 hours, 5 minutes", "2h 5m")]
    public void TimeTextsShowTheTwoLargestUnits(int seconds, string text, string withUnits)
    {
        Assert.Equal(text, GGEventDefinition.FormatTimeSpan(TimeSpan.FromSeconds(seconds)));
        Assert.Equal(withUnits, GGEventDefinition.FormatTimeSpanWithUnits(TimeSpan.FromSeconds(seconds)));
    }
}
