using UnityEngine;
using BrataRen.MergeDragons;

/// <summary>
/// HUD button of the current live event: shows its icon and time left, or an offline look. The
/// HUD shows or hides the holder it sits in.
/// </summary>
public class EventButton : MonoBehaviour
{
	public UISprite m_icon;
	public UILabel m_timeLabel;
	public GameObject m_offlineIcon;

	private GGEventDefinition m_event;
	private bool m_isOffline = false;

	public void Init(GGEventDefinition eventDefinition)
	{
		m_event = eventDefinition;
		m_isOffline = false;
		gameObject.SetActive(true);
		m_offlineIcon.SetActive(false);
		m_icon.spriteName = eventDefinition.GetEventButtonIconSpriteName();
		UpdateTimeLabel();
		Debug.Log("[HUD] EventButton: " + eventDefinition.GetEventName() + " " + m_timeLabel.text);
	}

	public void SetOffline(bool offline)
	{
		m_isOffline = offline;
		gameObject.SetActive(true);
		m_offlineIcon.SetActive(offline);
		Debug.Log("[HUD] EventButton: offline " + offline);
	}

	public bool GetIsOffline()
	{
		return m_isOffline;
	}

	private void Update()
	{
		if (m_event != null && !m_isOffline)
		{
			UpdateTimeLabel();
		}
	}

	private void UpdateTimeLabel()
	{
		// Before the start the button counts down to it, afterwards to the end.
		if (m_event.GetEventState() == GGEventDefinition.EventState.Countdown)
		{
			m_timeLabel.text = GGEventDefinition.FormatTimeSpanWithUnits(m_event.GetTimeUntilEventStarts());
		}
		else
		{
			m_timeLabel.text = GGEventDefinition.FormatTimeSpanWithUnits(m_event.GetTimeUntilEventEnds());
		}
	}
}
