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
	private System.Action<GGUserModel> _onAddClicked;

	public void Init(GGUserModel user, bool hasInviteBeenSent = false, System.Action<GGUserModel> onAddClicked = null)
	{
		_user = user;
		_onAddClicked = onAddClicked;

		CampNameLabel.text = user.CampName;
		PlayerTagLabel.text = user.PlayerTag;
		DragonPowerLabel.text = user.DragonPower.ToString();
		ProfilePic.Init(user.ProfilePicUrl);

		AddButton.SetActive(onAddClicked != null && !hasInviteBeenSent);
		InviteSentLabel.SetActive(hasInviteBeenSent);

		Debug.Log(string.Format("[FriendScrollItem] {0} ({1}), dragon power {2}{3}", user.CampName, user.PlayerTag, user.DragonPower, hasInviteBeenSent ? ", invite sent" : string.Empty));
	}

	public void OnAddClicked()
	{
		if (_onAddClicked == null)
		{
			return;
		}
		// An added player leaves the list; the find-friends tab shows its come-back-soon message
		// once every row is gone.
		_onAddClicked(_user);
		gameObject.SetActive(false);
	}
}
