/*
 * Lists suggested players to befriend and lets the player look one up by tag. Init rebuilds the
 * suggestion rows from a reply and creates one hidden extra row for a search result. A search
 * hides the suggestions, asks the friend service for the tag and fills that row, and clearing
 * brings the suggestions back. While the tab is enabled, a coroutine updates the cooldown text
 * every second and shows the come-back-soon panel when no suggestion row is active. Tapping add on
 * a row or on the search result sends an in-game invite.
 */
using System.Collections;
using System.Collections.Generic;
using BrataRen.MergeDragons;
using UnityEngine;

public class Component_NGUI_FindFriendsTab : MonoBehaviour
{
	public UIInput FriendTagInput;
	public UILabel MyTagLabel;

	public UIScrollView ScrollView;
	public UILabel RefreshLabel;
	public GameObject SuggestedFriendsLabel;
	public GameObject SearchResultsLabel;
	public GameObject FriendNotFoundLabel;
	public GameObject ComebackSoonContainer;
	public GameObject Spinner;
	public GameObject ErrorMessage;
	
	/// <summary>
	/// A single row, reused for every search result.
	/// </summary>
	private Component_NGUI_FriendScrollItem InvitedFriendScrollItem;
	public Component_NGUI_FriendScrollItem FriendScrollItemPrefab;

	private List<Component_NGUI_FriendScrollItem> _friendScrollItems;

	private void Awake()
	{
		ComebackSoonContainer.SetActive(false);
		SearchResultsLabel.SetActive(false);
		// Tags are entered into a field capped at 8 characters.
		FriendTagInput.characterLimit = 8;

		FriendNotFoundLabel.SetActive(false);
	}

	private void OnEnable()
	{
		// Runs while the tab is shown, refreshing the cooldown label and depletion check once a
		// second; hiding the tab stops it, so each showing starts it again.
		StartCoroutine(RefreshDisplayTimeCoroutine());
	}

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

	public void Init(GGUserModel[] potentialFriends)
	{
		Spinner.SetActive(false);
		MyTagLabel.text = BrataRen.MergeDragons.GGServices.GetFriendService().GetMyUserModel().PlayerTag;

		if (_friendScrollItems == null)
		{
			_friendScrollItems = new List<Component_NGUI_FriendScrollItem>();
		}
		else //Destroy old friends
		{
			foreach (var scrollItem in _friendScrollItems)
			{
				Destroy(scrollItem.gameObject);
			}
			_friendScrollItems = new List<Component_NGUI_FriendScrollItem>();
		}
		
		_friendScrollItems = new List<Component_NGUI_FriendScrollItem>();
		for (int i = 0; i < potentialFriends.Length; i++)
		{
			GGUserModel friend = potentialFriends[i];
			Component_NGUI_FriendScrollItem scrollItem = Instantiate(FriendScrollItemPrefab);

			scrollItem.gameObject.transform.parent = ScrollView.transform;
			// Rows start at local y 155 and step down by 114, so row 0 sits at 155 and row 2 at
			// -73.
			scrollItem.transform.localPosition = new Vector3(0, 155 - (i * 114), 0);
			scrollItem.transform.localScale = 0.8f * Vector3.one;
			// Each row is told whether an invite already went to that player, and it calls
			// OnAddClicked when tapped.
			scrollItem.Init(friend, BrataRen.MergeDragons.GGServices.GetFriendService().HasInviteBeenSent(friend), OnAddClicked);
			_friendScrollItems.Add(scrollItem);
		}
		
		// Tuck this under the first item; the last Init's search result row goes with the old rows.
		if (InvitedFriendScrollItem != null)
		{
			Destroy(InvitedFriendScrollItem.gameObject);
		}
		InvitedFriendScrollItem = Instantiate(FriendScrollItemPrefab);
		
		InvitedFriendScrollItem.gameObject.transform.parent = ScrollView.transform;
		InvitedFriendScrollItem.transform.localPosition = new Vector3(0, 155, 0);
		InvitedFriendScrollItem.transform.localScale = 0.8f * Vector3.one;
		InvitedFriendScrollItem.gameObject.SetActive(false);
		// Setting the parent keeps world position, so the row stays where y 155 put it under the
		// scroll view but no longer scrolls with it.
		InvitedFriendScrollItem.gameObject.transform.parent = this.transform;

		// An empty reply shows the come-back-soon panel at once.
		ComebackSoonContainer.SetActive(potentialFriends.Length == 0);
	}

	public void OnSearchFieldChanged()
	{
		Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_Friend_TextEntryCharacter);
	}

	public void OnSearchClicked()
	{
		string searchText = FriendTagInput.value;
		if (string.IsNullOrEmpty(searchText))
		{
			return;
		}
		// Tags are upper-cased before the lookup, so lower-case input still matches; empty input
		// is ignored.
		searchText = searchText.ToUpper();
		
		Spinner.SetActive(true);
		SetNormalScrollItemsActive(false);
		FriendNotFoundLabel.SetActive(false);
		BrataRen.MergeDragons.GGServices.GetFriendService().GetUserByTag(searchText, user =>
		{
			if (user != null)
			{
				Spinner.SetActive(false);
				InvitedFriendScrollItem.gameObject.SetActive(true);
				// For the player's own tag, the row is filled without an add callback.
				if (user.PlayerTag == BrataRen.MergeDragons.GGServices.GetFriendService().GetMyUserModel().PlayerTag)
				{
					InvitedFriendScrollItem.Init(user);
				}
				else
				{
					InvitedFriendScrollItem.Init(user, BrataRen.MergeDragons.GGServices.GetFriendService().HasInviteBeenSent(user), OnFriendAdded);	
				}
				Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_Friend_SearchTriggered);
			}
		}, () =>
		{
			// The failure callback only stops the spinner and shows the not-found label.
			Spinner.SetActive(false);
			FriendNotFoundLabel.SetActive(true);
		});
	}

	public void OnClearClicked()
	{
		FriendNotFoundLabel.SetActive(false);
		InvitedFriendScrollItem.gameObject.SetActive(false);
		SetNormalScrollItemsActive(true);
		FriendTagInput.value = string.Empty;
		// Scrolls back to the top once the suggestion rows are visible again.
		ScrollView.ResetPosition();
		Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_Friend_Search_X);
	}

	void SetNormalScrollItemsActive(bool isActive)
	{
		// Before the first suggestions reply there are no rows to show or hide.
		if (_friendScrollItems != null)
		{
			foreach (Component_NGUI_FriendScrollItem scrollItem in _friendScrollItems)
			{
				scrollItem.gameObject.SetActive(isActive);
			}
		}

		SuggestedFriendsLabel.SetActive(isActive);
		RefreshLabel.gameObject.SetActive(isActive);
		// The search-results label always shows the opposite state to the suggestions, and the
		// depletion check reads it to detect search mode.
		SearchResultsLabel.SetActive(!isActive);
	}

	void OnFriendAdded(GGUserModel i_friend)
	{
		// Sends an in-game invite for the searched player; only success has a response, a sound.
		GGServices.GetFriendService().InviteFriend(i_friend, "INGAME", model =>
		{
			Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_Friend_AddFriend);
		}, () =>
		{
		   
		});
	}
	
	void OnAddClicked(GGUserModel i_user)
	{
		// Same invite flow as OnFriendAdded, used by the suggestion rows.
		GGServices.GetFriendService().InviteFriend(i_user, "INGAME", model =>
		{
			Singleton<AudioManager>.Instance.Play(Singleton<AudioManager>.Instance.SFX_Friend_AddFriend);
		}, () =>
		{
			
		});
	}

	void CheckForFindFriendListDepleted()
	{
		// A search hides the rows without using them up.
		if (_friendScrollItems == null || SearchResultsLabel.activeSelf)
		{
			return;
		}
		
		int numActiveScrollItems = 0;
		foreach (Component_NGUI_FriendScrollItem scrollItem in _friendScrollItems)
		{
			if (scrollItem.gameObject.activeSelf)
			{
				numActiveScrollItems++;
			}
		}

		if (numActiveScrollItems == 0)
		{
			ComebackSoonContainer.SetActive(true);
		}
	}

	IEnumerator RefreshDisplayTimeCoroutine()
	{
		while(true)
		{
			SetRefreshTime();
			CheckForFindFriendListDepleted();
			yield return new WaitForSeconds(1f);
		}
	}
	
	void SetRefreshTime()
	{
		// The friend service formats the remaining cooldown, which is inserted into the localized
		// template.
		RefreshLabel.text = string.Format(I2.Loc.ScriptLocalization.Script.Friend_List_Refresh, GGServices.GetFriendService().GetFormattedFindFriendsCooldown());
	}
}
