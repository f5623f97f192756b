using System;
using UnityEngine;

namespace BrataRen.MergeDragons.Components.GGCompetition
{
	/// <summary>
	/// Dialog of a finished competition; collecting calls the caller's handler.
	/// </summary>
	public class Component_NGUI_ModalCompetitionOver : MonoBehaviour
	{
		private string m_leaderboardId;
		private string m_eventData;
		private Action m_onSuccess;

		public void Init(string leaderboardId, string eventData, Action onSuccess)
		{
			m_leaderboardId = leaderboardId;
			m_eventData = eventData;
			m_onSuccess = onSuccess;
			gameObject.SetActive(true);
			Debug.Log("[Modal] CompetitionOver: " + leaderboardId + " " + eventData);
		}

		public void OnCollectPressed()
		{
			gameObject.SetActive(false);
			if (m_onSuccess != null)
			{
				m_onSuccess();
			}
		}
	}
}
