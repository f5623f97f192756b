using UnityEngine;

namespace BrataRen.MergeDragons.Components.GGCompetition
{
	/// <summary>
	/// Dialog of a competition the player has entered, shown beside its leaderboard.
	/// </summary>
	public class Component_NGUI_ModalCompetitionEnter : MonoBehaviour
	{
		public void Show()
		{
			gameObject.SetActive(true);
			Debug.Log("[Modal] CompetitionEnter");
		}
	}
}
