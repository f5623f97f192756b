using UnityEngine;

namespace BrataRen.MergeDragons.Components.GGCompetition
{
	/// <summary>
	/// Dialog asking for the name shown on the competition leaderboard.
	/// </summary>
	public class Component_NGUI_ModalCompetitionSetName : MonoBehaviour
	{
		public void Show()
		{
			gameObject.SetActive(true);
			Debug.Log("[Modal] CompetitionSetName");
		}
	}
}
