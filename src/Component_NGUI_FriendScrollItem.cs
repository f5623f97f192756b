using UnityEngine;

/// <summary>
/// One player row in the friend lists: camp name, tag, dragon power and portrait, with an add
/// button when an add action is given and no invite has been sent yet.
/// </summary>
public class Component_NGUI_FriendScrollItem : MonoBehaviour
{
	public UILabel CampNameLabel;
	public UILabel PlayerTagLabel;
	public UILabel DragonPowerLabel;
	public Component_NGUI_CampProfilePic ProfilePic;
	public GameObject AddButton;
	public GameObject InviteSentLabel;

	private GGUserModel _user;
	// The row's buttons: add (or accept), gift, visit, block (or decline); a missing action leaves its button dead.
	private System.Action<GGUserModel>[] _actions;

	public void Init(GGUserModel user, bool hasInviteBeenSent = false, params System.Action<GGUserModel>[] actions)
	{
		_user = user;
		_actions = actions;
		name = user.PlayerTag;

		CampNameLabel.text = user.CampName;
		PlayerTagLabel.text = user.PlayerTag;
		DragonPowerLabel.text = user.DragonPower.ToString();
		ProfilePic.Init(user.ProfilePicUrl);

		AddButton.SetActive(actions.Length > 0 && actions[0] != null && !hasInviteBeenSent);
		InviteSentLabel.SetActive(hasInviteBeenSent);

		Debug.Log(string.Format("[FriendScrollItem] {0} ({1}), dragon power {2}{3}", user.CampName, user.PlayerTag, user.DragonPower, hasInviteBeenSent ? ", invite sent" : string.Empty));
	}

	public void OnAddClicked()
	{
		// An added player (or an answered request) leaves the list; the find-friends tab shows its
		// come-back-soon message once every row is gone.
		if (Act(0))
		{
			gameObject.SetActive(false);
		}
	}

	public void OnGiftClicked()
	{
		Act(1);
	}

	public void OnVisitClicked()
	{
		Act(2);
	}

	public void OnBlockClicked()
	{
		if (Act(3))
		{
			gameObject.SetActive(false);
		}
	}

	private bool Act(int i_index)
	{
		if (_actions.Length <= i_index || _actions[i_index] == null)
		{
			return false;
		}
		_actions[i_index](_user);
		return true;
	}
}
