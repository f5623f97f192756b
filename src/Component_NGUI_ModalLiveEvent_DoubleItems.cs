using UnityEngine;

/// <summary>
/// Camp popup telling the player that event rewards are doubled, with the reward tiers.
/// </summary>
[RequireComponent(typeof(Component_NGUI_UITransition))]
public class Component_NGUI_ModalLiveEvent_DoubleItems : MonoBehaviour
{
	public UILabel m_titleLabel;

	/// <summary>
	/// The transition on this dialog's own object.
	/// </summary>
	public Component_NGUI_UITransition transitioner
	{
		get { return GetComponent<Component_NGUI_UITransition>(); }
	}

	public void InitDoubleItems(string eventName, string[] rewardIds, int[] tierSegments, int eventProgress)
	{
		m_titleLabel.text = eventName;
		Debug.Log("[Modal] LiveEvent_DoubleItems: " + eventName + ", progress " + eventProgress + ", rewards " + string.Join(", ", rewardIds));
	}

	public void OnOkayPressed()
	{
		transitioner.Hide();
	}
}
