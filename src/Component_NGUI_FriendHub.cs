/*
 * Runs the friends hub window, with friends, inbox and find-friends tabs. Refresh switches to the
 * friends tab, updates the social dragon invite progress and puts each tab into its loading state.
 * It then fires four friend-service requests whose callbacks fill the tabs or show their errors.
 * The inbox needs both gift requests and friend requests, so two local flags captured by the
 * callbacks let whichever reply arrives second build it. _tabIndex makes tab clicks do nothing for
 * the tab already shown, and each switch toggles the tabs, their highlights and the lower panel
 * together.
 */
using System.Collections;
using System.Collections.Generic;
using BrataRen.MergeDragons;
using BrataRen.MergeDragons.Core;
using UnityEngine;

public class Component_NGUI_FriendHub : MonoBehaviour
{
    public Component_NGUI_SocialDragonProgress SocialDragonProgress;

    public GameObject FriendTabSelected;
    public GameObject InboxTabSelected;
    public GameObject FindFriendsSelected;

    public Component_NGUI_FriendsTab FriendsTab;
    public Component_NGUI_InboxTab InboxTab;
    public Component_NGUI_FindFriendsTab FindFriendsTab;

    public GameObject LowerPanelContainer;

    /// <summary>
    /// -1 means no tab is chosen yet, so the first OnFriendsTabClicked is not skipped.
    /// </summary>
    private int _tabIndex = -1;

    public void Refresh()
    {
        // If the friends tab is already shown, this returns early and edit mode is left as it was.
        OnFriendsTabClicked();
        UpdateSocialInvitesUI();
        
        FriendsTab.ShowSpinner();
        FindFriendsTab.ShowSpinner();
        InboxTab.ShowSpinner();
        
        // Only the active friends list is used; the hidden and blocked lists are ignored here.
        BrataRen.MergeDragons.GGServices.GetFriendService().GetFriendLists(
            (i_activeFriendsList, i_hiddenFriendsList, i_blockedPlayer) => {FriendsTab.Init(i_activeFriendsList.ToArray());}, 
            () => {FriendsTab.ShowErrorMessage();});
        
        // These locals start empty and are captured by both callbacks below, so each Refresh call
        // has its own pair of results and flags.
        GGGiftRequestModel[] receivedGiftRequestsArr = new GGGiftRequestModel[0];
        GGFriendRequestModel[] receivedFriendRequestsArr = new GGFriendRequestModel[0];
        bool giftRequestsFetched = false;
        bool friendRequestsFetched = false;
        BrataRen.MergeDragons.GGServices.GetFriendService().GetGiftRequestLists(
            (i_receivedGifts, i_sentGifts) =>
            {
                receivedGiftRequestsArr = i_receivedGifts != null ? i_receivedGifts.ToArray() : new GGGiftRequestModel[0];
                
                giftRequestsFetched = true;
                if (friendRequestsFetched)
                {
                    InboxTab.Init(receivedGiftRequestsArr, receivedFriendRequestsArr);
                    // The gifts-left label is refreshed with the inbox, whichever reply is second.
                    FriendsTab.RefreshGiftsLeftLabel();
                }
            },
            () => {InboxTab.ShowErrorMessage();}, true, true);
        
        BrataRen.MergeDragons.GGServices.GetFriendService().GetFriendsRequestsList(
            (i_activeFriendRequestsList) => 
            {
                receivedFriendRequestsArr = i_activeFriendRequestsList != null ? i_activeFriendRequestsList.ToArray() : new GGFriendRequestModel[0];

                friendRequestsFetched = true;
                if (giftRequestsFetched)
                {
                    InboxTab.Init(receivedGiftRequestsArr, receivedFriendRequestsArr);
                    FriendsTab.RefreshGiftsLeftLabel();
                }
            },
            () => {InboxTab.ShowErrorMessage();});
        
        // Asks for five suggested players; a null list is shown as an empty one.
        BrataRen.MergeDragons.GGServices.GetFriendService().GetFindFriendsList(5,
            (i_findFriendList) => {FindFriendsTab.Init(i_findFriendList != null ? i_findFriendList.ToArray() : (new GGUserModel[0]));},
            () => {FindFriendsTab.ShowErrorMessage();});
    }

    void UpdateSocialInvitesUI()
    {
        // Nine is the claim limit; with 4 claimed, the progress is told 5 remain, and at 9 the
        // progress panel is hidden.
        if (Game.Instance.player.socialDragonClaimed < 9)
        {
            SocialDragonProgress.Init(
                BrataRen.MergeDragons.GGServices.GetFriendService().GetSocialInvitesSent(),
                BrataRen.MergeDragons.GGServices.GetFriendService().IsSocialInviteInCooldown(),
                "Dragon_Friend_0",
                9 - Game.Instance.player.socialDragonClaimed);   
        }
        else
        {
            SocialDragonProgress.gameObject.SetActive(false);
        }
        
    }

    public void OnSendInviteClicked()
    {
        Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_Friend_TapInvite);
        
	    string url = string.Empty;
	    url = "https://play.google.com/store/apps/details?id=com.brataren.mergedragons";
        // The share text is a localized body with the player's tag and the store page string
        // filled in.
        BrataRen.MergeDragons.GGNativeShare.Share(string.Format(I2.Loc.ScriptLocalization.Script.Friend_Email_Body, BrataRen.MergeDragons.GGServices.GetFriendService().GetMyUserModel().PlayerTag, url));
        // The invite is counted and the progress refreshed five seconds after the share sheet
        // opens, not when it reports back.
        StartCoroutine(IncrementSocialInviteSentAfterDelay());
    }

    IEnumerator IncrementSocialInviteSentAfterDelay()
    {
        yield return new WaitForSeconds(5);
        BrataRen.MergeDragons.GGAnalyticsHelper.SendFriendInviteEvent("native_message");
        BrataRen.MergeDragons.GGServices.GetFriendService().SocialInviteSent();
        UpdateSocialInvitesUI();
    }

    public void OnFacebookClicked()
    {
        Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_Friend_TapInvite);
        // Sends an app request with the localized subject; the analytics event gets the ids
        // returned by the completion callback.
        BrataRen.MergeDragons.GGServices.GetFacebookAdapter().SendAppRequest(I2.Loc.ScriptLocalization.Script.Friend_Email_Subject, null, null, null, null, (ids) => {BrataRen.MergeDragons.GGAnalyticsHelper.SendFriendInviteEvent("facebook",ids);}, null);
    }

    public void OnCloseClicked()
    {
        gameObject.SetActive(false);
        AudioManager.PlayDialogClosedSound();
    }

    public void OnFriendsTabClicked()
    {
        if (_tabIndex == 0)
        {
            return;
        }
        FriendsTab.TurnEditModeOff();
        FriendsTab.gameObject.SetActive(true);
        InboxTab.gameObject.SetActive(false);
        FindFriendsTab.gameObject.SetActive(false);

        LowerPanelContainer.SetActive(true);
        
        FriendTabSelected.SetActive(true);
        InboxTabSelected.SetActive(false);
        FindFriendsSelected.SetActive(false);
        Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_Bundle_PageFlipSound, BundlePlayTypeID.Random);
        _tabIndex = 0;
    }

    public void OnInboxTabClicked()
    {
        if (_tabIndex == 1)
        {
            return;
        }
        FriendsTab.gameObject.SetActive(false);
        InboxTab.gameObject.SetActive(true);
        FindFriendsTab.gameObject.SetActive(false);

        // The lower panel is shown only with the friends tab.
        LowerPanelContainer.SetActive(false);
        
        FriendTabSelected.SetActive(false);
        InboxTabSelected.SetActive(true);
        FindFriendsSelected.SetActive(false);
        Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_Bundle_PageFlipSound, BundlePlayTypeID.Random);
        _tabIndex = 1;
    }

    public void OnFindFriendsTabClicked()
    {
        if (_tabIndex == 2)
        {
            return;
        }
        FriendsTab.gameObject.SetActive(false);
        InboxTab.gameObject.SetActive(false);
        FindFriendsTab.gameObject.SetActive(true);

        LowerPanelContainer.SetActive(false);
        
        FriendTabSelected.SetActive(false);
        InboxTabSelected.SetActive(false);
        FindFriendsSelected.SetActive(true);
        Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_Bundle_PageFlipSound, BundlePlayTypeID.Random);
        _tabIndex = 2;
    }
}
