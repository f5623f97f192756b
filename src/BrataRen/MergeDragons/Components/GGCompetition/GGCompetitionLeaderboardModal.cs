using UnityEngine;

namespace BrataRen.MergeDragons.Components.GGCompetition
{
	/// <summary>
	/// Leaderboard dialog of a competition.
	/// </summary>
	public class GGCompetitionLeaderboardModal : MonoBehaviour
	{
		public void Show(string leaderboardId)
		{
			gameObject.SetActive(true);
			Debug.Log("[Modal] CompetitionLeaderboard: " + leaderboardId);
		}
	}
}
