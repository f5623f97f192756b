using System;
using UnityEngine;

namespace BrataRen.MergeDragons
{
	/// <summary>
	/// The 30 day daily gem pack. Its end time (server-corrected UTC) and the day its gems were last
	/// credited are kept in the database.
	/// </summary>
	public static class DailyPass
	{
		private const string k_gemPackEndKey = "dailypass/gempackend";
		private const string k_gemPackDayKey = "dailypass/gempackday";
		private const int k_gemPackDays = 30;

		private static DateTime Now
		{
			get { return DateTime.UtcNow.AddSeconds(GGServices.GetTimerService().RemoteLocalTimeDelta); }
		}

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
		/// Grants 30 days of the gem pack from a CRM gift (or the daily pass bought): from now, or on
		/// top of the days still running.
		/// </summary>
		public static void CRM_CreditDailyGemPack()
		{
			DateTime now = Now;
			DateTime start = GemPackEndTime > now ? GemPackEndTime : now;
			DateTime end = start.AddDays(k_gemPackDays);
			GGServices.GetDB().SetString(k_gemPackEndKey, end.Ticks.ToString());
			Debug.Log("[DailyPass] Gem pack granted, runs until " + end.ToString("u"));
		}

		/// <summary>
		/// While the gem pack runs, credits the daily pass pack's gems once a day (saved); called when
		/// the game comes to the map or camp.
		/// </summary>
		public static void CreditDailyGems()
		{
			string today = Now.ToString("yyyy-MM-dd");
			if (Now >= GemPackEndTime || GGServices.GetDB().GetString(k_gemPackDayKey) == today)
			{
				return;
			}
			GGServices.GetDB().SetString(k_gemPackDayKey, today);
			Currencies.Credit(CurrencyID.Premium, PremiumCurrencyPackDefinition.Definitions.Find(p => p.Kind == "DailyPass").Gems, EnumEconEarnType.DAILY_PASS, null, null, null);
			GGSaveLoad.SavePlayerData(SaveData_PlayerData.GetSaveDataObject());
		}
	}
}
