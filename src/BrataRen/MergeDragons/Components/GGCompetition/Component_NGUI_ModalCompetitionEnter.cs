using UnityEngine;

namespace BrataRen.MergeDragons.Components.GGCompetition
{
	/// <summary>
	/// Dialog of a competition the player has entered, shown beside its leaderboard; Enter starts
	/// its level again.
	/// </summary>
	public class Component_NGUI_ModalCompetitionEnter : MonoBehaviour
	{
		public void Show()
		{
			gameObject.SetActive(true);
			Debug.Log("[Modal] CompetitionEnter");
		}

		public void EnterPressed()
		{
			gameObject.SetActive(false);
			Singleton<GGEventManager>.Instance.EnterCompetition();
		}
	}
}
