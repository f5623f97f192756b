/*
 * Exercises the friend features end to end against the stubbed game backend. Each test boots the
 * game through Harness and seeds the backend with players, friendships, requests and gifts. It
 * then drives the UI with scripted commands and row clicks, and checks both what is on screen and
 * what the backend now holds. The helpers build request and player JSON by string concatenation
 * and send every backend call through GameBackendServer.Send as a given player, the signed-in one
 * by default. StartInHub adds friends inside the Harness.Start callback and runs afterBoot once
 * Start returns, before the camp loads and the hub opens.
 */
using System.Linq;
using BrataRen.Framework.Services.GameBackend;
using BrataRen.MergeDragons;
using Stubs.Servers;
using UnityEngine;
using Xunit;

public class SocialTests
{
    /// <summary>
    /// Cast to the concrete service so tests can reach members such as SetProfileInfo and
    /// GetMyUserModel; if another friend service is registered, the cast throws
    /// InvalidCastException.
    /// </summary>
    static GGSocialFriendsService Service
    {
        get { return (GGSocialFriendsService)GGServices.GetFriendService(); }
    }

    static string Me
    {
        get { return GameBackend.PlayerId; }
    }

    // A player tagged ID0000, camp "id camp", best level Level_Start_1 unless the extra JSON says otherwise.
    static void AddPlayer(string id, string extra = "")
    {
        // For id "bob" the tag is "bob0000", which Click upper-cases to BOB0000 to address the
        // row. The extra text is spliced in just before the closing brace, so it must begin with a
        // comma.
        GameBackendServer.AddPlayer("{\"PlayerId\":\"" + id + "\",\"PlayerTag\":\"" + id + "0000\",\"CampName\":\"" + id + " camp\",\"MetaProfile\":{\"BestLevelId\":\"Level_Start_1\"}" + extra + "}");
    }

    static string Ask(string operation, string json = null, string player = null)
    {
        // Runs the operation as the given player, or as the signed-in player when none is given,
        // and returns the stub's raw response text so tests can match on substrings.
        return GameBackendServer.Send(operation, player ?? Me, json);
    }

    // A friend request (no gift) or a gift from this player to us.
    static void Send(string from, string gift)
    {
        // A null gift picks SendFriendRequest, and one JSON body serves both operations by naming
        // us as target and recipient. For requests GiftID ends up as an empty string, because
        // concatenating a null string yields nothing.
        Ask(gift == null ? "SendFriendRequest" : "SendGift", "{\"TargetPlayerID\":\"" + Me + "\",\"RecipientPlayerID\":\"" + Me + "\",\"GiftID\":\"" + gift + "\"}", from);
    }

    // Boots with these friends, lets the backend act, opens the friend hub in the camp.
    static void StartInHub(string[] friends, System.Action afterBoot = null)
    {
        // Friends are created and befriended with "player-1" inside the start callback; backend
        // changes that belong after boot go in afterBoot instead.
        Harness.Start(null, () =>
        {
            foreach (string friend in friends)
            {
                AddPlayer(friend);
                GameBackendServer.MakeFriends("player-1", friend);
            }
        });
        if (afterBoot != null)
        {
            afterBoot();
        }
        // Loads the camp and waits five seconds before opening the hub, so the hub's first fetch
        // sees whatever afterBoot left in the backend.
        Harness.Run("call Game LoadLevel Level_Home\nseconds 5\ncall InLevel_UIEventHandler ShowFriendHubPanel");
    }

    static void Click(string row, string button)
    {
        // Rows are named by friend tag, so "f1" addresses the row
        // Component_NGUI_FriendScrollItem:F10000.
        Harness.Run("call Component_NGUI_FriendScrollItem:" + row.ToUpper() + "0000 " + button);
    }

    static T Live<T>(string name = null) where T : Component
    {
        // First throws when nothing matches, so a missing component fails the test at this call
        // rather than later as a null reference.
        return Object.FindObjectsOfType<T>().First(o => name == null || o.name == name);
    }

    [Fact]
    public void SignInEnablesTheModuleTheMapShowsFriendNodesAndTheStatsCarryTheBestLevel()
    {
        // Points at a picture file beside the test binaries, so the node's profile pictures can
        // load a real texture.
        string url = "file://" + System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", "Profile_picture_5.png");
        Harness.Start(null, () =>
        {
            foreach (string friend in new[] { "amy", "bob", "cat", "dan" })
            {
                // dan's best level is Level_Start_2 and he gets no picture URL; the other three
                // stay on Level_Start_1, which is why that location's node is expected to hold
                // three pictures.
                AddPlayer(friend, friend == "dan" ? ",\"MetaProfile\":{\"BestLevelId\":\"Level_Start_2\"}" : ",\"ProfilePictureURL\":\"" + url + "\"");
                GameBackendServer.MakeFriends("player-1", friend);
            }
        });

        Assert.True(Service.IsSocialModuleEnabled());
        Component_NGUI_FriendNode node = Live<WorldMapLocation>("Level_Start_1").GetComponentInChildren<Component_NGUI_FriendNode>();
        // Only one friend node may sit under that location's parent, so friends on the same level
        // share a node rather than getting one each.
        Assert.Single(Object.FindObjectsOfType<Component_NGUI_FriendNode>(), n => n.transform.parent == node.transform.parent);
        Assert.Equal(3, node.profilePics.Length);
        float x = node.profilePics[2].transform.localPosition.x;
        Harness.Run("call Component_NGUI_FriendNode OnNodeTapped\nseconds 1");
        // Tapping spreads the pictures: the third moves out by twice expandedDistance, checked to
        // two decimal places. For example, starting at x 0 with expandedDistance 10, it ends at
        // 20.
        Assert.Equal(x + 2 * node.expandedDistance, node.profilePics[2].transform.localPosition.x, 2);
        Assert.True(node.profilePics[0].FbFrame.activeSelf && node.profilePics[0].ProfilePicture.mainTexture != null);

        // After the profile is set and the map reloads, the backend's copy of our profile must
        // carry the same BestLevelId the client holds.
        Service.SetProfileInfo("Keep", "Profile_picture_1", null, null);
        Harness.Run("call Game LoadLevel Level_Home\nseconds 5\ncall Game Request_LoadWorldMap\nseconds 5");
        string best = Service.GetMyUserModel().BestLevelId;
        Assert.Contains("\"BestLevelId\":\"" + best + "\"", Ask("GetPlayerProfileByIDList", "{\"PlayerIDs\":[\"" + Me + "\"]}"));
        Harness.NoErrors();
    }

    [Fact]
    public void WithTheBackendDownTheModuleStaysOffAndTheFriendFeaturesHide()
    {
        // The backend is unavailable from the start callback onward, so sign-in fails for the
        // whole boot.
        Harness.Start(null, () => GameBackendServer.Available = false);

        Assert.False(Service.IsSocialModuleEnabled());
        // Requests the camp edit popup while offline; the assertions below expect the hub button
        // hidden and no such popup created.
        Harness.Run("call WorldMap_UIEventHandler ShowEditCampPopup\ncall Game LoadLevel Level_Home\nseconds 5");
        Assert.False(Live<InLevel_UIEventHandler>().FriendHubButton.activeSelf);
        Assert.Empty(Object.FindObjectsOfType<Component_NGUI_EditCampProfile>());
        Harness.NoErrors();
    }

    /// <summary>
    /// In the first case the leading spaces and newline are dropped and the name is shortened to
    /// the 26-character expected text. The second name is refused with "That name is not allowed",
    /// so nothing is saved anywhere.
    /// </summary>
    [Theory]
    [InlineData("  CLASSIC camp\nof a very long name", "CLASSIC campof a very long")]
    [InlineData("Ass Camp", null)]
    public void TheCampProfileSavesATrimmedCleanNameAndPortrait(string typed, string saved)
    {
        Harness.Start();
        Harness.Run("call WorldMap_UIEventHandler ShowEditCampPopup");
        Live<UIInput>().value = typed;
        Harness.Run("call Component_NGUI_EditCampProfile OnProfilePicChanged Profile_picture_3\ncall Component_NGUI_EditCampProfile OnCampProfileSaveClicked");

        // A saved name must appear in four places together: the set flag, the dialog, the profile
        // log line and the backend record with portrait Profile_picture_3. A refused name must
        // appear in none of them.
        Assert.Equal(saved != null, Service.HasCampProfileBeenSet());
        Assert.Contains(saved != null ? "Your camp is now called " + saved : "That name is not allowed", GuiManager.CurrentDialog.Text);
        Assert.Equal(saved != null, Harness.Log.ToString().Contains("profile {\"camp_name\":\"" + saved + "\"}"));
        Assert.Equal(saved != null, Ask("GetPlayerProfileByIDList", "{\"PlayerIDs\":[\"" + Me + "\"]}").Contains("\"CampName\":\"" + saved + "\",\"ProfilePictureURL\":\"Profile_picture_3\""));
        Harness.NoErrors();
    }

    [Fact]
    public void TheHubShowsFriendsInboxAndFiveSuggestionsKeptForADay()
    {
        // Seven non-friends exist besides amy and bob. dan sends a request and amy a gift, so the
        // inbox holds one of each.
        StartInHub(new[] { "amy", "bob" }, () =>
        {
            foreach (string other in new[] { "p1", "p2", "p3", "p4", "p5", "p6", "dan" })
            {
                AddPlayer(other);
            }
            Send("dan", null);
            Send("amy", "Magic_Coin_1_Root");
        });
        foreach (string shown in new[] { "[FriendsTab] Showing 2 friends", "[InboxTab] Friend request from dan camp", "[InboxTab] Gift Magic_Coin_1_Root from amy camp" })
        {
            Assert.Contains(shown, Harness.Log.ToString());
        }
        // Only five suggestion ids are cached although seven strangers exist.
        Assert.Equal(5, Game.Instance.player.cachedFindFriendsIds.Count);

        Harness.Run("call Component_NGUI_FriendHub OnInboxTabClicked");
        Component_NGUI_FriendHub hub = Live<Component_NGUI_FriendHub>();
        Assert.True(hub.InboxTab.gameObject.activeSelf && !hub.FriendsTab.gameObject.activeSelf && !hub.LowerPanelContainer.activeSelf);
        Harness.Run("call Component_NGUI_FriendHub OnFindFriendsTabClicked\nseconds 1");
        // Right after the fetch just under a day remains, which the label shows as 23 hours.
        Assert.StartsWith("New suggestions in 23 hours", hub.FindFriendsTab.RefreshLabel.text);
        string added = Game.Instance.player.cachedFindFriendsIds[0];
        // Adding the first suggestion must create a request visible from that player's side and
        // drop the id from the cache.
        Click(added, "OnAddClicked");
        Assert.Contains(Me, Ask("GetFriendRequests", null, added));
        Assert.DoesNotContain(added, Game.Instance.player.cachedFindFriendsIds);

        // Within the day the same players come back by id, without the invited one.
        Harness.Run("call Component_NGUI_FriendHub OnCloseClicked\ncall InLevel_UIEventHandler ShowFriendHubPanel\ncall Component_NGUI_FriendHub OnFindFriendsTabClicked\nframes 1");
        // Exactly one call of each kind across both visits, so reopening within the day does not
        // ask for fresh random suggestions.
        Assert.Equal(new[] { 1, 1 }, new[] { Harness.Count("GetPlayerProfileByIDList ok"), Harness.Count("GetRandomFriendSuggestions ok") });
        // Four rows still offer Add, that is the five suggestions less the invited player.
        Assert.Equal(4, Object.FindObjectsOfType<Component_NGUI_FriendScrollItem>().Count(r => r.AddButton.activeSelf));
        // Moving the reset time back one hour of ticks makes the label read one hour less after
        // its next update, 22 instead of 23.
        Game.Instance.player.findFriendsResetTime -= System.TimeSpan.TicksPerHour;
        Harness.Run("seconds 1");
        Assert.StartsWith("New suggestions in 22 hours", hub.FindFriendsTab.RefreshLabel.text);
        Harness.NoErrors();
    }

    /// <summary>
    /// The three cases are a tag nobody has, another player's tag, and null, which means our own
    /// tag. Our own tag is found but offers no Add button.
    /// </summary>
    [Theory]
    [InlineData("nobody00", false, false)]
    [InlineData("bob0000", true, true)]
    [InlineData(null, true, false)]
    public void SearchByTagFindsAnotherPlayerOrYourselfOrNobody(string tag, bool found, bool canAdd)
    {
        StartInHub(new string[0], () => AddPlayer("bob"));
        Harness.Run("call Component_NGUI_FriendHub OnFindFriendsTabClicked");
        Component_NGUI_FindFriendsTab tab = Live<Component_NGUI_FindFriendsTab>();
        // Our tag is typed in lower case, so a match also shows that the search ignores case.
        tab.FriendTagInput.value = tag ?? Service.GetMyUserModel().PlayerTag.ToLower();
        Harness.Run("call Component_NGUI_FindFriendsTab OnSearchClicked");

        Assert.Equal(!found, tab.FriendNotFoundLabel.activeSelf);
        Assert.Equal(canAdd, Object.FindObjectsOfType<Component_NGUI_FriendScrollItem>().Any(r => r.transform.parent == tab.transform && r.AddButton.activeSelf));
        // A hub refresh must clear the search results from the tab.
        Harness.Run("call Component_NGUI_FriendHub Refresh\nframes 1\ncall Component_NGUI_FriendHub OnFindFriendsTabClicked");
        Assert.DoesNotContain(Object.FindObjectsOfType<Component_NGUI_FriendScrollItem>(), r => r.transform.parent == tab.transform);
        // After clearing, the comeback-soon panel stays hidden.
        Harness.Run("seconds 2\ncall Component_NGUI_FindFriendsTab OnClearClicked\nseconds 1");
        Assert.False(tab.ComebackSoonContainer.activeSelf);
        Harness.NoErrors();
    }

    [Fact]
    public void ASearchBeforeAnySuggestionsCameAnswersNotFound()
    {
        // The backend is down while the hub opens and comes back straight after, so no suggestions
        // were fetched before the search runs.
        StartInHub(new string[0], () => GameBackendServer.Available = false);
        GameBackendServer.Available = true;
        Harness.Run("call Component_NGUI_FriendHub OnFindFriendsTabClicked\nset UIInput value nobody00\ncall Component_NGUI_FindFriendsTab OnSearchClicked");
        Assert.True(Live<Component_NGUI_FindFriendsTab>().FriendNotFoundLabel.activeSelf);
        Harness.NoErrors();
    }

    [Fact]
    public void GiftsAreFiveADayAndOnePerFriendThenRequestsGiftsAndBlocksAreAnswered()
    {
        string[] friends = { "f1", "f2", "f3", "f4", "f5", "f6" };
        // With six friends the sixth gift is over the daily five. dan and eve send requests, and
        // f1 and f2 each send a gift.
        StartInHub(friends, () =>
        {
            AddPlayer("dan");
            AddPlayer("eve");
            Send("dan", null);
            Send("eve", null);
            Send("f1", "Magic_Coin_1_Root");
            Send("f2", "Magic_Coin_2_Root");
        });
        Click("f1", "OnGiftClicked");
        // A second gift to the same friend is not sent, so two clicks on f1 use one gift and leave
        // four.
        Click("f1", "OnGiftClicked");
        Assert.Equal(4, Service.GetNumberOfGiftsLeftToSend());
        foreach (string friend in friends.Skip(1))
        {
            Click(friend, "OnGiftClicked");
        }
        // One gift to f1 plus clicks on f2 through f6 would make six; only five go out.
        Assert.Equal(5, Harness.Count("SendGift ok"));
        // With none left, the label shows the time until the reset, which is just under a day and
        // renders as 23h 59m or 1d 0h.
        Assert.Matches("^Starts in \n(23h 59m|1d 0h)$", Live<Component_NGUI_FriendsTab>().GiftsLeftLabel.text);
        // The record of today's recipients is kept in PlayerPrefs and must name f1.
        Assert.Contains("\"f1\"", PlayerPrefs.GetString(string.Empty));

        // The inbox: Dan is accepted, Eve and f2's gift declined on their rows, the other gift collected into the camp.
        Harness.Run("call Component_NGUI_FriendHub OnInboxTabClicked\ncall Component_NGUI_FriendScrollItem:DAN0000 OnAddClicked\ncall Component_NGUI_FriendScrollItem:EVE0000 OnBlockClicked\n"
            + "call Component_NGUI_FriendScrollItem:F20000 OnBlockClicked\ncall Component_NGUI_InboxTab OnCollectAllClicked");
        string lists = Ask("GetFriendLists", "{\"FetchActiveFriends\":true}");
        // dan is accepted and so listed as a friend; eve's request was declined, so she is not.
        Assert.True(lists.Contains("dan camp") && !lists.Contains("eve camp"));
        // Only f1's coin reaches the board, because f2's gift was declined on its row.
        Assert.Equal(new[] { "Magic_Coin_1_Root" }, Singleton<Board>.Instance.GetAllObjects().Select(o => o.m_prefabName).Where(n => n.StartsWith("Magic_Coin")));

        // Block from the friends tab, then unblock.
        Harness.Run("call Component_NGUI_FriendHub OnFriendsTabClicked");
        Click("f3", "OnBlockClicked");
        Assert.DoesNotContain("f3 camp", Ask("GetFriendLists", "{\"FetchActiveFriends\":true}"));
        // Unblocking is called directly with a user model carrying only the id, and the empty
        // callback ignores the result.
        Service.UnblockPlayer(new GGUserModel("f3", null, null, null, null, 0, 0, 0, 0, null, null), () => { }, null);
        Assert.Contains("\"BlockedPlayersList\":[]", Ask("GetFriendLists", "{\"FetchBlockedPlayers\":true}"));

        // A day later the five gifts are back.
        Game.Instance.player.giftResetTime = 0;
        Harness.Run("call Component_NGUI_FriendHub Refresh");
        Assert.Equal("5 left", Live<Component_NGUI_FriendsTab>().GiftsLeftLabel.text);

        // With the backend down the tabs show their error message.
        GameBackendServer.Available = false;
        Harness.Run("call Component_NGUI_FriendHub Refresh");
        Component_NGUI_FriendHub hub = Live<Component_NGUI_FriendHub>();
        Assert.True(hub.FriendsTab.ErrorMessage.activeSelf && hub.InboxTab.ErrorMessage.activeSelf);
        Harness.NoErrors();
    }

    [Fact]
    public void FourInvitesOnSeparateDaysClaimTheSocialDragonUpToNine()
    {
        StartInHub(new string[0]);
        Component_NGUI_SocialDragonProgress progress = Live<Component_NGUI_SocialDragonProgress>();
        // The cooldown's countdown runs from the invite, an hour later it reads an hour less.
        Harness.Run("call Component_NGUI_FriendHub OnSendInviteClicked\nseconds 6");
        // Six seconds after the invite the cooldown already reads 22 hours.
        Assert.StartsWith("Come back in 22 hours", progress.ProgressLabel.text);
        Game.Instance.player.inviteResetTime -= System.TimeSpan.TicksPerHour;
        Harness.Run("seconds 1");
        Assert.StartsWith("Come back in 21 hours", progress.ProgressLabel.text);
        // A second invite inside the cooldown still shares the tag but is not counted: invitesSent
        // stays at 1 and the bar shows 1 of 4, a fill of 0.25.
        Harness.Run("call Component_NGUI_FriendHub OnSendInviteClicked\nseconds 6");
        Assert.Contains("[Share] Play with me! My friend tag is " + Service.GetMyUserModel().PlayerTag, Harness.Log.ToString());
        Assert.Equal(1, Game.Instance.player.invitesSent);
        Assert.Equal(0.25f, progress.ProgressFill.fillAmount);
        Assert.StartsWith("Come back in 21 hours", progress.ProgressLabel.text);

        // The fourth counted invite (a day later) claims the dragon into a free camp cell.
        Game.Instance.player.invitesSent = 3;
        // Zero clears the cooldown so this invite counts.
        Game.Instance.player.inviteResetTime = 0;
        Harness.Run("call Component_NGUI_FriendHub OnSendInviteClicked\nseconds 6");
        Assert.Equal(1, Game.Instance.player.socialDragonClaimed);
        Assert.Contains("Dragon_Friend_0", Singleton<Board>.Instance.GetAllObjects().Select(o => o.m_prefabName));
        // One of nine dragons claimed leaves eight.
        Assert.Equal("8 left", progress.DragonsLeft.text);

        // With all nine claimed, the progress panel hides after a refresh.
        Game.Instance.player.socialDragonClaimed = 9;
        Harness.Run("call Component_NGUI_FriendHub Refresh");
        Assert.False(progress.gameObject.activeSelf);
        Harness.NoErrors();
    }

    [Fact]
    public void VisitingAFriendLoadsTheirCampAndAFailedVisitShowsTheError()
    {
        StartInHub(new[] { "bob" }, () =>
        {
            // amy's home save holds one dragon at cell 3,3. The save JSON is escaped twice, once
            // for the C# literal and once as a string inside the player JSON.
            AddPlayer("amy", ",\"HomeSaveData\":\"{\\\"m_objects\\\":[{\\\"m_prefabName\\\":\\\"Dragon_Tribal_0\\\",\\\"m_x\\\":3,\\\"m_y\\\":3}]}\"");
            GameBackendServer.MakeFriends(Me, "amy");
        });
        // With the backend down, visiting bob shows the generic error, and pressing the dialog's
        // first button dismisses it.
        GameBackendServer.Available = false;
        Click("bob", "OnVisitClicked");
        Assert.Equal("Something went wrong. Please try again later.", GuiManager.CurrentDialog.Text);
        Harness.Run("call GuiManager PressButton 0");

        GameBackendServer.Available = true;
        Click("amy", "OnVisitClicked");
        // A camp with an owner means a friend's camp has loaded.
        Harness.RunUntil(() => Object.FindObjectsOfType<GGCamp>().Any(c => c.Owner != null));
        Assert.Equal("amy camp", Live<GGCamp>().Owner.CampName);
        Assert.Equal(new[] { "Dragon_Tribal_0" }, Singleton<Board>.Instance.GetAllObjects().Select(o => o.m_prefabName));
        // Escape leaves the visit, and the test waits until the world map is back.
        Harness.Run("key Escape");
        Harness.RunUntil(() => Game.GameState == GameStateID.WorldMap);
        Harness.NoErrors();
    }
}
