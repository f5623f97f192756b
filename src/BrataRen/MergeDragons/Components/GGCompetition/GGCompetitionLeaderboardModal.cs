using System.Linq;
using BrataRen.Framework.Services.GameBackend;
using BrataRen.Framework.Services.GameBackend.LiveEvent;
using UnityEngine;

namespace BrataRen.MergeDragons.Components.GGCompetition
{
	/// <summary>
	/// Leaderboard dialog of a competition: the backend's entries, best first, with the player's own rank.
	/// </summary>
	public class GGCompetitionLeaderboardModal : MonoBehaviour
	{
		public UILabel m_entriesLabel;

		public void Show(string leaderboardId)
		{
			gameObject.SetActive(true);
			Debug.Log("[Modal] CompetitionLeaderboard: " + leaderboardId);
			GGServices.GetGameBackendService().GetModule<LiveEventGBSModule>().GetLeaderboard(leaderboardId, entries =>
			{
				LeaderboardEntryRO mine = entries.FirstOrDefault(e => e.PlayerId == GameBackend.PlayerId);
				m_entriesLabel.text = string.Join(", ", entries.Select(e => e.Rank + ". " + (e == mine ? "You" : e.PlayerName) + " " + e.Score))
					+ (mine != null ? "; your rank " + mine.Rank : "");
				Debug.Log("[Modal] CompetitionLeaderboard: " + m_entriesLabel.text);
			}, null);
		}
	}
}
