/*
 * Builds the inbox rows from the service's friend and gift requests and routes each row's buttons
 * back to the friend service. Init destroys the previous rows and rebuilds both lists, so it can
 * run again on each refresh. A friend request row answers only that request. A gift row answers
 * its request and, when the reply reports it accepted, places the gift in the camp. _gifts keeps
 * the gifts shown so a collect-all reply can be matched back to them by request key.
 */
using System.Collections.Generic;
using BrataRen.MergeDragons;
using UnityEngine;

/// <summary>
/// Inbox tab of the friend hub: lists received friend requests first, then received gifts, one
/// row per sender.
/// </summary>
public class Component_NGUI_InboxTab : MonoBehaviour
{
	public UIScrollView ScrollView;
	public GameObject EmptyInboxMessage;
	public GameObject Spinner;
	public GameObject ErrorMessage;

	public Component_NGUI_FriendScrollItem FriendScrollItemPrefab;

	/// <summary>
	/// Response codes sent to the service and compared with the type it reports back.
	/// </summary>
	private const int k_accept = 1;
	private const int k_decline = 2;

	/// <summary>
	/// Holds every row, friend requests and gifts alike, so its count places the next row and
	/// decides whether the empty message shows.
	/// </summary>
	private List<Component_NGUI_FriendScrollItem> _requestScrollItems = new List<Component_NGUI_FriendScrollItem>();
	private List<GGGiftRequestModel> _gifts = new List<GGGiftRequestModel>();

	public void ShowSpinner()
	{
		ErrorMessage.SetActive(false);
		Spinner.SetActive(true);
	}

	public void ShowErrorMessage()
	{
		ErrorMessage.SetActive(true);
		Spinner.SetActive(false);
	}

	public void Init(GGGiftRequestModel[] giftRequests, GGFriendRequestModel[] friendRequests)
	{
		Spinner.SetActive(false);

		foreach (Component_NGUI_FriendScrollItem scrollItem in _requestScrollItems)
		{
			Destroy(scrollItem.gameObject);
		}
		_requestScrollItems = new List<Component_NGUI_FriendScrollItem>();
		_gifts = new List<GGGiftRequestModel>();

		// The service keeps null entries for requests it could not read; they get no row.
		foreach (GGFriendRequestModel friendRequest in friendRequests)
		{
			if (friendRequest != null)
			{
				Debug.Log("[InboxTab] Friend request from " + friendRequest.From.CampName);
				// The lambda captures this copy, so each row answers its own request.
				GGFriendRequestModel request = friendRequest;
				AddRow(friendRequest.From, (user, response) => GGServices.GetFriendService().RespondFriendRequest(request, response, key => Debug.Log("[InboxTab] " + (response == k_accept ? "Now friends with " : "Declined ") + user.CampName), Component_NGUI_FriendsTab.ShowError));
			}
		}
		foreach (GGGiftRequestModel giftRequest in giftRequests)
		{
			if (giftRequest != null)
			{
				Debug.Log("[InboxTab] Gift " + giftRequest.GiftID + " from " + giftRequest.From.CampName);
				GGGiftRequestModel gift = giftRequest;
				AddRow(giftRequest.From, (user, response) => GGServices.GetFriendService().RespondGiftRequest(new GGGiftModel(user.PlayerID, gift.GiftID, gift.RequestKey), response, (key, type) => { if (type == k_accept) Collect(gift); else Debug.Log("[InboxTab] Declined " + gift.GiftID); }, Component_NGUI_FriendsTab.ShowError));
				_gifts.Add(gift);
			}
		}
		ScrollView.ResetPosition();

		EmptyInboxMessage.SetActive(_requestScrollItems.Count == 0);
	}

	// Accepts every waiting gift at once.
	public void OnCollectAllClicked()
	{
		// Only gifts whose request keys come back in the reply and that are in _gifts are
		// collected. A key with no matching entry in _gifts, such as one for a gift that arrived
		// after the last Init, places nothing.
		GGServices.GetFriendService().RespondGiftRequestBulk(k_accept, (keys, type) => _gifts.FindAll(g => keys.Contains(g.RequestKey)).ForEach(Collect), Component_NGUI_FriendsTab.ShowError);
	}

	// A collected gift (an object's prefab name) lands in a free cell of the camp.
	private void Collect(GGGiftRequestModel i_gift)
	{
		Debug.Log("[InboxTab] Collected " + i_gift.GiftID + " from " + i_gift.From.CampName);
		DrawnObject.CreateInFreeCell(PrefabDB.GetPrefab(i_gift.GiftID), null);
	}

	// The row's add button accepts, its block button declines.
	private void AddRow(GGUserModel sender, System.Action<GGUserModel, int> respond)
	{
		Component_NGUI_FriendScrollItem scrollItem = Instantiate(FriendScrollItemPrefab);
		scrollItem.gameObject.transform.parent = ScrollView.transform;
		// Rows stack 114 units apart from y=155: the third row, with two already listed, sits at
		// 155 - 228 = -73.
		scrollItem.transform.localPosition = new Vector3(0, 155 - (_requestScrollItems.Count * 114), 0);
		scrollItem.transform.localScale = 0.8f * Vector3.one;
		// The actions fill the row's add, gift, visit and block slots in that order, so only add
		// and block work here, and either one hides the row once pressed.
		scrollItem.Init(sender, false, user => respond(user, k_accept), null, null, user => respond(user, k_decline));
		_requestScrollItems.Add(scrollItem);
	}
}
