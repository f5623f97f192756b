using UnityEngine;
using BrataRen.MergeDragons;

/// <summary>
/// Clock in an event level showing the time until the event ends.
/// </summary>
public class HUD_EventCountdown : MonoBehaviour
{
	public UILabel m_label;

	private GGEventDefinition m_event;

	public void Init(GGEventDefinition eventDefinition)
	{
		m_event = eventDefinition;
		m_label.text = GGEventDefinition.FormatTimeSpan(m_event.GetTimeUntilEventEnds());
		Debug.Log("[HUD] EventCountdown: " + m_label.text);
	}

	private void Update()
	{
		if (m_event != null)
		{
			m_label.text = GGEventDefinition.FormatTimeSpan(m_event.GetTimeUntilEventEnds());
		}
	}
}
