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

	private List<Component_NGUI_FriendScrollItem> _requestScrollItems = new List<Component_NGUI_FriendScrollItem>();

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

		// The service keeps null entries for requests it could not read; they get no row.
		foreach (GGFriendRequestModel friendRequest in friendRequests)
		{
			if (friendRequest != null)
			{
				Debug.Log("[InboxTab] Friend request from " + friendRequest.From.CampName);
				AddRow(friendRequest.From);
			}
		}
		foreach (GGGiftRequestModel giftRequest in giftRequests)
		{
			if (giftRequest != null)
			{
				Debug.Log("[InboxTab] Gift " + giftRequest.GiftID + " from " + giftRequest.From.CampName);
				AddRow(giftRequest.From);
			}
		}
		ScrollView.ResetPosition();

		EmptyInboxMessage.SetActive(_requestScrollItems.Count == 0);
	}

	private void AddRow(GGUserModel sender)
	{
		Component_NGUI_FriendScrollItem scrollItem = Instantiate(FriendScrollItemPrefab);
		scrollItem.gameObject.transform.parent = ScrollView.transform;
		scrollItem.transform.localPosition = new Vector3(0, 155 - (_requestScrollItems.Count * 114), 0);
		scrollItem.transform.localScale = 0.8f * Vector3.one;
		scrollItem.Init(sender);
		_requestScrollItems.Add(scrollItem);
	}
}
