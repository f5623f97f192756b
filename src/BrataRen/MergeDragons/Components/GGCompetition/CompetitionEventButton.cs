using UnityEngine;

namespace BrataRen.MergeDragons.Components.GGCompetition
{
	/// <summary>
	/// HUD button of the current competition: its name, the time until it starts, or an offline
	/// look.
	/// </summary>
	public class CompetitionEventButton : MonoBehaviour
	{
		public UILabel m_label;
		public GameObject m_offlineIcon;

		private GGCompetitionDefinition m_competition;
		private bool m_isOffline = false;

		public void Init(GGCompetitionDefinition competition)
		{
			m_competition = competition;
			m_isOffline = false;
			gameObject.SetActive(true);
			m_offlineIcon.SetActive(false);
			UpdateLabel();
			Debug.Log("[HUD] CompetitionEventButton: " + competition.GetEventName() + " " + m_label.text);
		}

		public void SetOffline(bool offline)
		{
			m_isOffline = offline;
			gameObject.SetActive(true);
			m_offlineIcon.SetActive(offline);
			Debug.Log("[HUD] CompetitionEventButton: offline " + offline);
		}

		public bool GetIsOffline()
		{
			return m_isOffline;
		}

		private void Update()
		{
			if (m_competition != null && !m_isOffline)
			{
				UpdateLabel();
			}
		}

		private void UpdateLabel()
		{
			if (m_competition.GetCompetitionState() == GGCompetitionDefinition.CompetitionState.Countdown)
			{
				m_label.text = GGEventDefinition.FormatTimeSpanWithUnits(m_competition.GetTimeUntilEventStarts());
			}
			else
			{
				m_label.text = m_competition.GetEventName();
			}
		}
	}
}
