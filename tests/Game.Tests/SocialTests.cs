using System.Linq;
using BrataRen.Framework.Services.GameBackend;
using BrataRen.MergeDragons;
using Stubs.Servers;
using UnityEngine;
using Xunit;

public class SocialTests
{
    static GGSocialFriendsService Service
    {
        get { return (GGSocialFriendsService)GGServices.GetFriendService(); }
    }

    static string Me
    {
        get { return GameBackend.PlayerId; }
    }

    static string AddPlayer(string id, string level = "Level_Start_1")
    {
        return GameBackendServer.AddPlayer("{\"PlayerId\":\"" + id + "\",\"PlayerTag\":\"" + id + "0000\",\"CampName\":\"" + id + " camp\",\"MetaProfile\":{\"BestLevelId\":\"" + level + "\"}}");
    }

    // Boots with friends of the given ids, lets the backend act first, enters the camp and opens the friend hub.
    static void StartInHub(string[] friends, System.Action afterBoot = null)
    {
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
        Harness.Run("call Game LoadLevel Level_Home\nseconds 5\ncall InLevel_UIEventHandler ShowFriendHubPanel");
    }

    static void Click(string row, string button)
    {
        Harness.Run("call Component_NGUI_FriendScrollItem:" + row.ToUpper() + "0000 " + button);
    }

    static T Live<T>(string name = null) where T : Component
    {
        return Object.FindObjectsOfType<T>().First(o => name == null || o.name == name);
    }

    [Fact]
    public void SignInEnablesTheModuleAndTheMapShowsOneNodePerFriendLevel()
    {
        Harness.Start(null, () =>
        {
            foreach (string friend in new[] { "amy", "bob", "cat", "dan" })
            {
                AddPlayer(friend, friend == "dan" ? "Level_Start_2" : "Level_Start_1");
                GameBackendServer.MakeFriends("player-1", friend);
            }
            AddPlayer("eve");
        });

        Assert.True(Service.IsSocialModuleEnabled());
        Assert.False(Service.HasCampProfileBeenSet());
        Component_NGUI_FriendNode node = Live<WorldMapLocation>("Level_Start_1").GetComponentInChildren<Component_NGUI_FriendNode>();
        Assert.Equal(3, node.profilePics.Length);
        Vector3 third = node.profilePics[2].transform.localPosition;
        Harness.Run("call Component_NGUI_FriendNode OnNodeTapped\nseconds 1");
        Assert.Equal(third.x + 2 * node.expandedDistance, node.profilePics[2].transform.localPosition.x, 2);
        Assert.Single(Object.FindObjectsOfType<Component_NGUI_FriendNode>(), n => n.transform.parent.name == "Level_Start_1");
        Harness.NoErrors();
    }

    [Fact]
    public void WithTheBackendDownTheModuleStaysOffAndTheFriendFeaturesHide()
    {
        Harness.Start(null, () => GameBackendServer.Available = false);

        Assert.False(Service.IsSocialModuleEnabled());
        Assert.Null(Service.GetMyUserModel());
        Harness.Run("call WorldMap_UIEventHandler ShowEditCampPopup\ncall Game LoadLevel Level_Home\nseconds 5");
        Assert.False(Live<InLevel_UIEventHandler>().FriendHubButton.activeSelf);
        Assert.Empty(Object.FindObjectsOfType<Component_NGUI_EditCampProfile>());
        Harness.NoErrors();
    }

    [Theory]
    [InlineData("  Dragon\nKeep ", "DragonKeep", true)]
    [InlineData("Ass Camp", null, false)]
    [InlineData("CLASSIC camp of a very long name indeed", "CLASSIC camp of a very long na", true)]
    public void TheCampProfileSavesATrimmedCleanNameAndPortrait(string typed, string saved, bool accepted)
    {
        Harness.Start();
        Harness.Run("call WorldMap_UIEventHandler ShowEditCampPopup");
        Live<UIInput>().value = typed;
        Harness.Run("call Component_NGUI_EditCampProfile OnProfilePicChanged Profile_picture_3\ncall Component_NGUI_EditCampProfile OnCampProfileSaveClicked");

        Assert.Equal(accepted, Service.HasCampProfileBeenSet());
        Assert.Contains(accepted ? "Your camp is now called " + saved : "That name is not allowed", GuiManager.CurrentDialog.Text);
        if (accepted)
        {
            Assert.Equal("Profile_picture_3", Service.GetMyUserModel().ProfilePicUrl);
            Assert.Contains("\"CampName\":\"" + saved + "\"", GameBackendServer.Send("GetPlayerProfileByIDList", Me, "{\"PlayerIDs\":[\"" + Me + "\"]}"));
        }
        Harness.NoErrors();
    }

    [Fact]
    public void ThePortraitByUrlIsDownloadedAndTheStatsCarryTheBestLevel()
    {
        Harness.Start();
        string picture = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", "Profile_picture_5.png");
        bool done = false;
        Service.SetProfileInfo("Keep", "file://" + picture, () => done = true, null);
        Assert.True(done);
        Component_NGUI_CampProfilePic pic = Live<WorldMapManager>().friendNodePrefab.GetComponent<Component_NGUI_FriendNode>().framePrefab.GetComponent<Component_NGUI_CampProfilePic>();
        pic = Object.Instantiate(pic.gameObject).GetComponent<Component_NGUI_CampProfilePic>();
        pic.Init(Service.GetMyUserModel().ProfilePicUrl);
        Harness.Run("frames 2");
        Assert.NotNull(pic.ProfilePicture.mainTexture);
        Assert.True(pic.FbFrame.activeSelf);

        Harness.Run("call Game LoadLevel Level_Home\nseconds 5\ncall Game Request_LoadWorldMap\nseconds 5");
        string best = Service.GetMyUserModel().BestLevelId;
        Assert.StartsWith("Level_", best);
        Assert.Contains("\"BestLevelId\":\"" + best + "\"", GameBackendServer.Send("GetPlayerProfileByIDList", Me, "{\"PlayerIDs\":[\"" + Me + "\"]}"));
        Harness.NoErrors();
    }

    [Fact]
    public void TheHubShowsFriendsInboxAndFiveSuggestionsKeptForADay()
    {
        StartInHub(new[] { "amy", "bob" }, () =>
        {
            foreach (string other in new[] { "p1", "p2", "p3", "p4", "p5", "p6", "dan" })
            {
                AddPlayer(other);
            }
            GameBackendServer.Send("SendFriendRequest", "dan", "{\"TargetPlayerID\":\"" + Me + "\"}");
            GameBackendServer.Send("SendGift", "amy", "{\"RecipientPlayerID\":\"" + Me + "\",\"GiftID\":\"Magic_Coin_1_Root\"}");
        });
        string log = Harness.Log.ToString();
        Assert.Contains("[FriendsTab] Showing 2 friends", log);
        Assert.Contains("[InboxTab] Friend request from dan camp", log);
        Assert.Contains("[InboxTab] Gift Magic_Coin_1_Root from amy camp", log);
        Assert.Equal(5, Game.Instance.player.cachedFindFriendsIds.Count);

        Harness.Run("call Component_NGUI_FriendHub OnInboxTabClicked");
        Component_NGUI_FriendHub hub = Live<Component_NGUI_FriendHub>();
        Assert.True(hub.InboxTab.gameObject.activeSelf && !hub.FriendsTab.gameObject.activeSelf && !hub.LowerPanelContainer.activeSelf);
        Harness.Run("call Component_NGUI_FriendHub OnFindFriendsTabClicked\nseconds 1");
        Assert.StartsWith("New suggestions in 23 hours", hub.FindFriendsTab.RefreshLabel.text);
        string added = Game.Instance.player.cachedFindFriendsIds[0];
        Click(added, "OnAddClicked");
        Assert.Contains("\"GGClientID\":\"" + Me + "\"", GameBackendServer.Send("GetFriendRequests", added, null));
        Assert.DoesNotContain(added, Game.Instance.player.cachedFindFriendsIds);

        // Within the day the same players come back by id, without the invited one.
        Harness.Run("call Component_NGUI_FriendHub OnCloseClicked\ncall InLevel_UIEventHandler ShowFriendHubPanel\ncall Component_NGUI_FriendHub OnFindFriendsTabClicked\nframes 1");
        Assert.Contains("GetPlayerProfileByIDList ok", Harness.Log.ToString());
        Assert.Single(Regex(Harness.Log.ToString(), "GetRandomFriendSuggestions ok"));
        Assert.Equal(4, Object.FindObjectsOfType<Component_NGUI_FriendScrollItem>().Count(r => r.AddButton.activeSelf));
        Harness.NoErrors();
    }

    [Theory]
    [InlineData("nobody00", false, false)]
    [InlineData("bob0000", true, true)]
    [InlineData(null, true, false)]
    public void SearchByTagFindsAnotherPlayerOrYourselfOrNobody(string tag, bool found, bool canAdd)
    {
        StartInHub(new string[0], () => AddPlayer("bob"));
        Harness.Run("call Component_NGUI_FriendHub OnFindFriendsTabClicked");
        Component_NGUI_FindFriendsTab tab = Live<Component_NGUI_FindFriendsTab>();
        tab.FriendTagInput.value = tag ?? Service.GetMyUserModel().PlayerTag.ToLower();
        Harness.Run("call Component_NGUI_FindFriendsTab OnSearchClicked");

        Assert.Equal(!found, tab.FriendNotFoundLabel.activeSelf);
        Component_NGUI_FriendScrollItem result = Object.FindObjectsOfType<Component_NGUI_FriendScrollItem>().FirstOrDefault(r => r.transform.parent == tab.transform);
        Assert.Equal(canAdd, result != null && result.AddButton.activeSelf);
        Harness.NoErrors();
    }

    [Fact]
    public void GiftsAreFiveADayAndOnePerFriendThenRequestsGiftsAndBlocksAreAnswered()
    {
        string[] friends = { "f1", "f2", "f3", "f4", "f5", "f6" };
        StartInHub(friends, () =>
        {
            AddPlayer("dan");
            AddPlayer("eve");
            GameBackendServer.Send("SendFriendRequest", "dan", "{\"TargetPlayerID\":\"" + Me + "\"}");
            GameBackendServer.Send("SendFriendRequest", "eve", "{\"TargetPlayerID\":\"" + Me + "\"}");
            GameBackendServer.Send("SendGift", "f1", "{\"RecipientPlayerID\":\"" + Me + "\",\"GiftID\":\"Magic_Coin_1_Root\"}");
            GameBackendServer.Send("SendGift", "f2", "{\"RecipientPlayerID\":\"" + Me + "\",\"GiftID\":\"Magic_Coin_2_Root\"}");
        });
        Click("f1", "OnGiftClicked");
        Click("f1", "OnGiftClicked");
        Assert.Equal(4, Service.GetNumberOfGiftsLeftToSend());
        foreach (string friend in friends.Skip(1))
        {
            Click(friend, "OnGiftClicked");
        }
        Assert.Equal(5, Regex(Harness.Log.ToString(), "SendGift ok").Length);
        Assert.Matches("^Starts in \n(23h 59m|1d 0h)$", Live<Component_NGUI_FriendsTab>().GiftsLeftLabel.text);
        Assert.Contains("\"f1\"", PlayerPrefs.GetString(string.Empty));

        // The inbox: Dan is accepted, Eve declined, both gifts collected into the camp.
        Harness.Run("call Component_NGUI_FriendHub OnInboxTabClicked\ncall Component_NGUI_FriendScrollItem:DAN0000 OnAddClicked\ncall Component_NGUI_InboxTab OnCollectAllClicked");
        GGFriendRequestModel eve = null;
        Service.GetFriendsRequestsList(list => eve = list.Single(), null);
        Service.RespondFriendRequest(eve, 2, key => { }, null);
        string lists = GameBackendServer.Send("GetFriendLists", Me, "{\"FetchActiveFriends\":true}");
        Assert.Contains("dan camp", lists);
        Assert.DoesNotContain("eve camp", lists);
        Assert.Equal(new[] { "Magic_Coin_1_Root", "Magic_Coin_2_Root" }, Singleton<Board>.Instance.GetAllObjects().Select(o => o.m_prefabName).Where(n => n.StartsWith("Magic_Coin")).OrderBy(n => n));

        // Block from the friends tab, then unblock.
        Harness.Run("call Component_NGUI_FriendHub OnFriendsTabClicked");
        Click("f3", "OnBlockClicked");
        Assert.DoesNotContain("f3 camp", GameBackendServer.Send("GetFriendLists", Me, "{\"FetchActiveFriends\":true}"));
        bool unblocked = false;
        Service.UnblockPlayer(new GGUserModel("f3", null, null, null, null, 0, 0, 0, 0, null, null), () => unblocked = true, null);
        Assert.True(unblocked);
        Assert.Contains("\"BlockedPlayersList\":[]", GameBackendServer.Send("GetFriendLists", Me, "{\"FetchBlockedPlayers\":true}"));

        // With the backend down each tab shows its error message.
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
        Harness.Run("call Component_NGUI_FriendHub OnSendInviteClicked\nseconds 6\ncall Component_NGUI_FriendHub OnSendInviteClicked\nseconds 6");
        Assert.Contains("[Share] Play with me! My friend tag is " + Service.GetMyUserModel().PlayerTag, Harness.Log.ToString());
        Assert.Equal(1, Game.Instance.player.invitesSent);
        Component_NGUI_SocialDragonProgress progress = Live<Component_NGUI_SocialDragonProgress>();
        Assert.Equal(0.25f, progress.ProgressFill.fillAmount);
        Assert.StartsWith("Come back in 22 hours", progress.ProgressLabel.text);

        // The fourth counted invite (a day later) claims the dragon into a free camp cell.
        Game.Instance.player.invitesSent = 3;
        Game.Instance.player.inviteResetTime = 0;
        Harness.Run("call Component_NGUI_FriendHub OnSendInviteClicked\nseconds 6");
        Assert.Equal(1, Game.Instance.player.socialDragonClaimed);
        Assert.Equal(0, Game.Instance.player.invitesSent);
        Assert.Contains("Dragon_Friend_0", Singleton<Board>.Instance.GetAllObjects().Select(o => o.m_prefabName));
        Assert.Equal("8 left", progress.DragonsLeft.text);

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
            GameBackendServer.AddPlayer("{\"PlayerId\":\"amy\",\"PlayerTag\":\"amy0000\",\"CampName\":\"Amy\",\"HomeSaveData\":\"{\\\"m_objects\\\":[{\\\"m_prefabName\\\":\\\"Dragon_Tribal_0\\\",\\\"m_x\\\":3,\\\"m_y\\\":3}]}\"}");
            GameBackendServer.MakeFriends(Me, "amy");
        });
        GameBackendServer.Available = false;
        Click("bob", "OnVisitClicked");
        Assert.Equal("Something went wrong. Please try again later.", GuiManager.CurrentDialog.Text);
        Harness.Run("call GuiManager PressButton 0");

        GameBackendServer.Available = true;
        Click("amy", "OnVisitClicked");
        Harness.RunUntil(() => Object.FindObjectsOfType<GGCamp>().Any(c => c.Owner != null));
        Assert.Equal("Amy", Live<GGCamp>().Owner.CampName);
        Assert.Equal(new[] { "Dragon_Tribal_0" }, Singleton<Board>.Instance.GetAllObjects().Select(o => o.m_prefabName));
        Harness.NoErrors();
    }

    static string[] Regex(string text, string pattern)
    {
        return System.Text.RegularExpressions.Regex.Matches(text, pattern).Select(m => m.Value).ToArray();
    }
}
