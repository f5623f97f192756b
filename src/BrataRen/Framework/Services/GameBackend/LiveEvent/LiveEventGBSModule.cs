using System;
using Newtonsoft.Json.Linq;

namespace BrataRen.Framework.Services.GameBackend.LiveEvent
{
	/// <summary>Backend calls of live events.</summary>
	public class LiveEventGBSModule
	{
		/// <summary>Hands the live event running now to i_onSuccess, null when there is none.</summary>
		public void GetCurrentLiveEvent(Action<LiveEventRO> i_onSuccess, Action<GameBackendServiceException> i_onError)
		{
			GameBackend.Call("GetCurrentLiveEvent", null,
				(JObject i_answer) => i_onSuccess(i_answer["LiveEvent"].ToObject<LiveEventRO>()),
				i_onError);
		}

		/// <summary>Hands the leaderboard's entries, best score first, to i_onSuccess.</summary>
		public void GetLeaderboard(string i_leaderboardKey, Action<LeaderboardEntryRO[]> i_onSuccess, Action<GameBackendServiceException> i_onError)
		{
			GameBackend.Call("GetLeaderboard", new { LeaderboardKey = i_leaderboardKey }, (JObject i_answer) => i_onSuccess(i_answer["Entries"].ToObject<LeaderboardEntryRO[]>()), i_onError);
		}

		public void PostLeaderboardScore(string i_leaderboardKey, int i_score)
		{
			GameBackend.Call<JObject>("PostLeaderboardScore", new { LeaderboardKey = i_leaderboardKey, Score = i_score }, null, null);
		}
	}
}
