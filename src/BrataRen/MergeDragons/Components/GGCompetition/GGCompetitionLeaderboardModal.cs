using UnityEngine;

namespace BrataRen.MergeDragons.Components.GGCompetition
{
	/// <summary>
	/// Leaderboard dialog of a competition.
	/// </summary>
	public class GGCompetitionLeaderboardModal : MonoBehaviour
	{
		private string m_leaderboardId;

		public void Show(string leaderboardId)
		{
			m_leaderboardId = leaderboardId;
			gameObject.SetActive(true);
			Debug.Log("[Modal] CompetitionLeaderboard: " + leaderboardId);
		}

		public void ClosePressed()
		{
			gameObject.SetActive(false);
		}
	}
}
