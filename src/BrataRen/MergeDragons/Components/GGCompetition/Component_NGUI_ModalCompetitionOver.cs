using System;
using UnityEngine;

namespace BrataRen.MergeDragons.Components.GGCompetition
{
	/// <summary>
	/// Dialog of a finished competition.
	/// </summary>
	public class Component_NGUI_ModalCompetitionOver : MonoBehaviour
	{
		public void Init(string leaderboardId, string eventData, Action onSuccess)
		{
			gameObject.SetActive(true);
			Debug.Log("[Modal] CompetitionOver: " + leaderboardId + " " + eventData);
		}
	}
}
