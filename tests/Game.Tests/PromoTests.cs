/*
 * Tests promo code redemption, CRM gifts waiting at start-up, the 30 day gem pack and A/B test
 * settings. Each test starts the harness, often with a callback that first seeds the stub CRM or
 * backend server. It then checks the balances in memory, in the saved player data and in the
 * harness log. Tests that call Harness.Start again on the same save folder check what a restart
 * keeps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrataRen.Framework.Context;
using BrataRen.Framework.Services.CRMService;
using BrataRen.MergeDragons;
using BrataRen.MergeDragons.Components;
using I2.Loc;
using Newtonsoft.Json.Linq;
using Stubs.Servers;
using Xunit;

public class PromoTests
{
    /// <summary>
    /// Gift list for the promo code: one product entry worth 30. The first test expects exactly
    /// this 30 as the stone balance.
    /// </summary>
    const string k_stones = "[{\"Product\":\"merge_dragons_stone\",\"Amount\":30}]";

    /// <summary>
    /// Opens the popup from the map UI handler, types the code into its input field and presses OK,
    /// all in one harness script. It then returns the popup found in the scene so the caller can
    /// read its status.
    /// </summary>
    static Modal_CRMCodeRedeemPopup Redeem(string code)
    {
        Harness.Run("call WorldMap_UIEventHandler ShowCRMCodeRedeemPopup\nset UIInput:CodeInputField value " + code + "\ncall Modal_CRMCodeRedeemPopup OnClick_OKButton");
        return UnityEngine.Object.FindObjectOfType<Modal_CRMCodeRedeemPopup>();
    }

    [Fact]
    public void PromoCodeFromTheMapHudGrantsItsGiftsOnce()
    {
        // The callback registers STONE123 with the stub CRM server as a code that grants k_stones.
        Harness.Start(null, () => CRMServer.AddPromoCode("STONE123", k_stones));
        Assert.False(Singleton<WorldMap_UIEventHandler>.Instance.CRMCodeRedeemPopup.gameObject.activeSelf);

        // The code was registered in upper case, so success here shows the test expects the case
        // of the entered code not to matter.
        Modal_CRMCodeRedeemPopup popup = Redeem("stone123");
        Assert.Equal(ScriptLocalization.Script.SuccessExclamation, popup.StatusLabel.text);
        Assert.Equal(30, Currencies.Amounts[CurrencyID.Stone]);
        Assert.Equal(30, GGSaveLoad.LoadPlayerData().m_currencies[CurrencyID.Stone]);
        Assert.Equal(1, Harness.Count("[Dialog] Success!: You received 30 Stones."));
        // One redemption per opening: OK is gone until the popup opens again.
        Assert.False(popup.OKButton.gameObject.activeSelf);
        Assert.True(popup.CloseButton.gameObject.activeSelf);
        popup.OnClick_CloseButton();
        Assert.False(popup.gameObject.activeSelf);

        // Redeem opens the popup again. The same code is now refused as already redeemed, so the
        // balance stays at 30.
        Redeem("STONE123");
        Assert.Equal(ScriptLocalization.Script.Dialog_Purchase_Fail_Title, popup.StatusLabel.text);
        Assert.Equal(30, Currencies.Amounts[CurrencyID.Stone]);
        Assert.Contains("not accepted: already_redeemed", Harness.Log.ToString());
        Harness.NoErrors();
    }

    /// <summary>
    /// STONE12 is one character short and STONE-12 holds a hyphen, so both fail without a request.
    /// NOCODE99 has the right form, so it is sent, but the server does not know it.
    /// </summary>
    [Theory]
    [InlineData("STONE12", false)]
    [InlineData("STONE-12", false)]
    [InlineData("NOCODE99", true)]
    public void PromoCodeOfWrongFormFailsWithoutAskingAndUnknownOneFails(string code, bool asked)
    {
        Harness.Start(null, () => CRMServer.AddPromoCode("STONE123", k_stones));

        Modal_CRMCodeRedeemPopup popup = Redeem(code);
        Assert.Equal(ScriptLocalization.Script.Dialog_Purchase_Fail_Title, popup.StatusLabel.text);
        Assert.True(popup.StatusLabel.gameObject.activeSelf);
        // Whether a request was made is read from the "Redeeming promo code" log line.
        Assert.Equal(asked, Harness.Log.ToString().Contains("Redeeming promo code " + code));
        Assert.Equal(0, Currencies.Amounts[CurrencyID.Stone]);
        Harness.NoErrors();
    }

    [Fact]
    public void GiftsWaitingAtStartUpAreGrantedSavedAndShownInOnePopup()
    {
        // The first start only creates a player in a fresh folder. The second start reloads that
        // player with gifts already waiting on the server.
        string folder = Harness.NewSaveFolder();
        Harness.Start(folder);
        // Id of the first player the stub CRM server knows, used to address the gifts.
        string player = (string)JArray.Parse(CRMServer.GetPlayerIds())[0];
        // Gem balance before the gifts, so the checks below do not depend on the starting amount.
        int gems = Currencies.Amounts[CurrencyID.Premium];

        Harness.Start(folder, () =>
        {
            CRMServer.AddGift(player, "merge_dragons_gem", 50);
            CRMServer.AddGift(player, "merge_dragons_gem", 20);
            CRMServer.AddGift(player, "merge_dragons_coin", 600);
            CRMServer.AddGift(player, "merge_dragons_stone", 7);
            CRMServer.AddGift(player, "merge_dragons_gempack30day", 1);
        });

        // 70 gifted, 30 the gem pack's first day.
        Assert.Equal(gems + 100, Currencies.Amounts[CurrencyID.Premium]);
        Assert.Equal(500, Currencies.Amounts[CurrencyID.Emblems]);
        Assert.Equal(7, Currencies.Amounts[CurrencyID.Stone]);
        SaveData_PlayerData saved = GGSaveLoad.LoadPlayerData();
        Assert.Equal(gems + 100, saved.m_currencies[CurrencyID.Premium]);
        Assert.Equal(500, saved.m_currencies[CurrencyID.Emblems]);
        // The 100 coins over the cap wait in the camp.
        Assert.Equal(Enumerable.Repeat("Magic_Coin_3_Root", 4), GGSaveLoad.LoadBringHomeData().m_drawnObjectsData);
        // The 30 day pack sets an end time more than 29 days ahead.
        Assert.True(DailyPass.GemPackEndTime > DateTime.UtcNow.AddDays(29));
        Assert.Equal(4, AnalyticsServer.Count("econ_earn"));
        Assert.Equal(1, Harness.Count("You received"));
        // Both gem gifts are summed (50 + 20 = 70), and every gift is listed in a single dialog.
        Assert.Equal(1, Harness.Count("[Dialog] Success!: You received 70 Gems, 600 Coins, 7 Stones, the 30 day Gem Pack."));
        // The server no longer lists the gifts as waiting, so a later start will not grant them
        // again.
        Assert.Empty(JObject.Parse(CRMServer.GetWaitingGifts(player))["gifts"]);

        // Entries that are not waiting, or of no known product, grant nothing.
        bool granted = new CRMServiceRedeemGiftImpl().CompleteRedeem(new List<RedeemGiftData>
        {
            new RedeemGiftData { ID = "a", Product = "merge_dragons_gem", Amount = 10, Status = "REDEEMED" },
            new RedeemGiftData { ID = "b", Product = "merge_dragons_gem", Amount = 10, Status = null },
            new RedeemGiftData { ID = "c", Product = "merge_dragons_ruby", Amount = 10, Status = "WAITING" },
        });
        // CompleteRedeem returns false when no entry grants anything. Here one entry is REDEEMED,
        // one has a null status and one is WAITING but names an unknown product.
        Assert.False(granted);
        Assert.Equal(gems + 100, Currencies.Amounts[CurrencyID.Premium]);
        Assert.Equal(1, Harness.Count("You received"));
        Harness.NoErrors();
    }

    [Fact]
    public void GemPackFromACrmGiftCreditsItsDailyGemsOnceADayWhileItRuns()
    {
        string folder = Harness.NewSaveFolder();
        Harness.Start(folder, () =>
        {
            // Sets the stored CRM user id before start-up, so the gift added for player-1 is found
            // for this player.
            UnityEngine.PlayerPrefs.SetString("crm/userid", "player-1");
            CRMServer.AddGift("player-1", "merge_dragons_gempack30day", 1);
        });
        Assert.Equal(80, Currencies.Amounts[CurrencyID.Premium]);
        // Entering the camp does not credit the pack's daily gems again.
        Game.Instance.LoadLevel("Level_Home");
        Harness.RunUntil(() => Game.GameState == GameStateID.InLevel);
        Assert.Equal(80, Currencies.Amounts[CurrencyID.Premium]);

        // A restart on the same day adds nothing.
        Harness.Start(folder);
        Assert.Equal(80, Currencies.Amounts[CurrencyID.Premium]);
        // The stub backend clock moves 24 hours ahead, so one more daily credit arrives (80 to
        // 110).
        Harness.Start(folder, () => GameBackendServer.AddHours(24));
        Assert.Equal(110, Currencies.Amounts[CurrencyID.Premium]);
        // After 31 more days the pack has ended and nothing more is credited.
        Harness.Start(folder, () => GameBackendServer.AddHours(24 * 31));
        Assert.Equal(110, Currencies.Amounts[CurrencyID.Premium]);
        Harness.NoErrors();
    }

    /// <summary>
    /// Checks each setting twice: through the app config properties, and through the raw values
    /// stored under the sttg/ keys in the settings context and DB.
    /// </summary>
    static void AssertSettings(int sleepingVariant)
    {
        Assert.True(MergeDragonsAppConfig.ALARM_BONUSES_ENABLED);
        Assert.True(MergeDragonsAppConfig.CHALLENGE_LEVELS_ENABLED);
        Assert.Equal(sleepingVariant, MergeDragonsAppConfig.GetWorkCapacityVariant());
        Assert.True(MergeDragonsAppConfig.IS_NEW_DRAGON_SLEEPING_ACTIVE);
        Assert.False(MergeDragonsAppConfig.PEPPE_ENABLED);
        Assert.Equal("{\"Cost\":5}", Context.GetInstance().GetData<string>("mdsettingsctx", "sttg/chalicedata", null));
        Assert.Equal(sleepingVariant, GGServices.GetDB().GetInt("sttg/dragonsleepingversion"));
        Assert.True(GGServices.GetDB().GetBool("sttg/alarmbonusenabled"));
    }

    [Fact]
    public void ABTestSettingsAreStoredAndReadBackOnTheNextStarts()
    {
        string folder = Harness.NewSaveFolder();
        // The variant data mixes value types: strings, null, a bool, " True " with spaces, a
        // number and a nested object. The tests expect the flags and the variant to be read from
        // these, and chalice_data to be stored as JSON text.
        Harness.Start(folder, () => GameBackendServer.SetRegisteredABTest("{\"TestName\":\"Sleep\",\"VariantName\":\"B\",\"VariantData\":" +
            "{\"sp_enabled\":\"yes\",\"premium_shop_2_state\":\"two\",\"rv_enabled\":null,\"abonus_enabled\":true,\"challenge_levels_enabled\":\" True \",\"dragon_sleeping_variant\":2,\"chalice_data\":{\"Cost\":5},\"initial_gem_amount\":\"many\"}}"));
        AssertSettings(2);
        // The non-numeric initial_gem_amount "many" is not stored at all.
        Assert.False(GGServices.GetDB().HasKey("sttg/initialgemamount"));

        // A test of other keys leaves the stored ones in force.
        Harness.Start(folder, () => GameBackendServer.SetRegisteredABTest("{\"TestName\":\"Q\",\"VariantName\":\"A\",\"VariantData\":{\"dragon_sleeping_variant\":\"3\"}}"));
        AssertSettings(3);

        // With no answer from the backend the stored settings are read back.
        Harness.Start(folder, () => GameBackendServer.Available = false);
        AssertSettings(3);
        Harness.NoErrors();
    }
}
