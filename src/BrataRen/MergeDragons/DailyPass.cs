using System;
using UnityEngine;

namespace BrataRen.MergeDragons
{
	/// <summary>
	/// The 30 day daily gem pack. Its end time (server-corrected UTC) is kept in the database.
	/// </summary>
	public static class DailyPass
	{
		private const string k_gemPackEndKey = "dailypass/gempackend";
		private const int k_gemPackDays = 30;

		/// <summary>
		/// When the gem pack runs out; DateTime.MinValue when it was never granted.
		/// </summary>
		public static DateTime GemPackEndTime
		{
			get
			{
				long ticks;
				long.TryParse(GGServices.GetDB().GetString(k_gemPackEndKey, "0"), out ticks);
				return new DateTime(ticks, DateTimeKind.Utc);
			}
		}

		/// <summary>
		/// Grants 30 days of the gem pack from a CRM gift: from now, or on top of the days still
		/// running.
		/// </summary>
		public static void CRM_CreditDailyGemPack()
		{
			DateTime now = DateTime.UtcNow.AddSeconds(GGServices.GetTimerService().RemoteLocalTimeDelta);
			DateTime start = GemPackEndTime > now ? GemPackEndTime : now;
			DateTime end = start.AddDays(k_gemPackDays);
			GGServices.GetDB().SetString(k_gemPackEndKey, end.Ticks.ToString());
			Debug.Log("[DailyPass] Gem pack granted by CRM gift, runs until " + end.ToString("u"));
		}
	}
}
