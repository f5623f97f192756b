using System.Collections.Generic;
using BrataRen.MergeDragons;
using UnityEngine;

/// <summary>
/// Friends tab of the friend hub: lists the player's active friends and how many gifts are left to
/// send today.
/// </summary>
public class Component_NGUI_FriendsTab : MonoBehaviour
{
	public UIScrollView ScrollView;
	public UILabel GiftsLeftLabel;
	public GameObject NoFriendsMessage;
	public GameObject EditModeContainer;
	public GameObject Spinner;
	public GameObject ErrorMessage;

	public Component_NGUI_FriendScrollItem FriendScrollItemPrefab;

	private List<Component_NGUI_FriendScrollItem> _friendScrollItems = new List<Component_NGUI_FriendScrollItem>();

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

	/// <summary>
	/// Hides the edit controls over the friend list.
	/// </summary>
	public void TurnEditModeOff()
	{
		EditModeContainer.SetActive(false);
	}

	public void Init(GGUserModel[] friends)
	{
		Spinner.SetActive(false);

		foreach (Component_NGUI_FriendScrollItem scrollItem in _friendScrollItems)
		{
			Destroy(scrollItem.gameObject);
		}
		_friendScrollItems = new List<Component_NGUI_FriendScrollItem>();

		// Same row layout as the find-friends tab: 114 units apart from y=155 down.
		for (int i = 0; i < friends.Length; i++)
		{
			Component_NGUI_FriendScrollItem scrollItem = Instantiate(FriendScrollItemPrefab);
			scrollItem.gameObject.transform.parent = ScrollView.transform;
			scrollItem.transform.localPosition = new Vector3(0, 155 - (i * 114), 0);
			scrollItem.transform.localScale = 0.8f * Vector3.one;
			scrollItem.Init(friends[i], false, null, SendGift, VisitCamp, BlockPlayer);
			_friendScrollItems.Add(scrollItem);
		}
		ScrollView.ResetPosition();

		NoFriendsMessage.SetActive(friends.Length == 0);
		Debug.Log("[FriendsTab] Showing " + friends.Length + " friends");
		RefreshGiftsLeftLabel();
	}

	public void RefreshGiftsLeftLabel()
	{
		ISocialModuleFriendService friendService = GGServices.GetFriendService();
		int giftsLeft = friendService.GetNumberOfGiftsLeftToSend();
		// With no gifts left the label counts down to the next gifting window instead.
		GiftsLeftLabel.text = (giftsLeft > 0) ? string.Format(I2.Loc.ScriptLocalization.Script.Smart_Timed_Shop_Quantity_Left, giftsLeft) : friendService.GetFormattedGiftCooldown();
		Debug.Log("[FriendsTab] Gifts: " + GiftsLeftLabel.text);
	}

	// A random gift; the service sends nothing while the player is in a cooldown.
	private void SendGift(GGUserModel i_friend)
	{
		string giftId = GGGiftManager.GetRandomGift().rewardId;
		GGServices.GetFriendService().SendGiftToUser(i_friend, new GGGiftModel(i_friend.PlayerID, giftId, string.Empty), () => {
			Debug.Log("[FriendsTab] Sent " + giftId + " to " + i_friend.CampName);
			RefreshGiftsLeftLabel();
		}, ShowError);
	}

	private void VisitCamp(GGUserModel i_friend)
	{
		GGServices.GetFriendService().VisitCamp(i_friend, () => {}, ShowError);
	}

	private void BlockPlayer(GGUserModel i_player)
	{
		GGServices.GetFriendService().BlockPlayer(i_player, () => Debug.Log("[FriendsTab] Blocked " + i_player.CampName), ShowError);
	}

	public static void ShowError()
	{
		GuiManager.ShowModal_1Button(string.Empty, I2.Loc.ScriptLocalization.Script.Friend_Generic_Error, I2.Loc.ScriptLocalization.Script.Button_Okay, true, null);
	}
}
