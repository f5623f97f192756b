using UnityEngine;

/// <summary>
/// Popup shown once a live event the player took part in has ended.
/// </summary>
[RequireComponent(typeof(Component_NGUI_UITransition))]
public class Component_NGUI_ModalLiveEvent_EventOver : MonoBehaviour
{
	public UILabel m_scoreLabel;

	private SaveData_Event m_eventSaveData;

	/// <summary>
	/// The transition on this dialog's own object.
	/// </summary>
	public Component_NGUI_UITransition transitioner
	{
		get { return GetComponent<Component_NGUI_UITransition>(); }
	}

	public void InitEventEnd(SaveData_Event eventSaveData)
	{
		m_eventSaveData = eventSaveData;
		m_scoreLabel.text = eventSaveData.m_eventCurrency.ToString();
		Debug.Log("[Modal] LiveEvent_EventOver: " + eventSaveData.m_eventId + " ended with " + eventSaveData.m_eventCurrency
			+ " points, rewards " + string.Join(", ", eventSaveData.m_rewardIds));
	}

	public void OnOkayPressed()
	{
		transitioner.Hide();
	}
}
