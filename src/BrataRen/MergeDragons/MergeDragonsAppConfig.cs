namespace BrataRen.MergeDragons
{
	/// <summary>
	/// Feature switches of the A/B test settings in the "mdsettingsctx" context that GGABTestUtils
	/// fills; a value never put reads as the baseline (false, or variant 0).
	/// </summary>
	public static class MergeDragonsAppConfig
	{
		private const string k_settingsContext = "mdsettingsctx";

		public static bool ALARM_BONUSES_ENABLED
		{
			get { return getBool("sttg/alarmbonusenabled"); }
		}

		public static bool CHALLENGE_LEVELS_ENABLED
		{
			get { return getBool("sttg/challengelevelsenabled"); }
		}

		/// <summary>
		/// Any dragon sleeping variant other than the baseline 0 runs the new dragon sleeping.
		/// </summary>
		public static bool IS_NEW_DRAGON_SLEEPING_ACTIVE
		{
			get { return GetWorkCapacityVariant() != 0; }
		}

		public static bool PEPPE_ENABLED
		{
			get { return getBool("sttg/peppeenabled"); }
		}

		/// <summary>
		/// The dragon sleeping variant, which picks the work capacity column of the sleeping time
		/// data.
		/// </summary>
		public static int GetWorkCapacityVariant()
		{
			return Framework.Context.Context.GetInstance().GetData(k_settingsContext, "sttg/dragonsleepingversion", 0);
		}

		private static bool getBool(string i_key)
		{
			return Framework.Context.Context.GetInstance().GetData(k_settingsContext, i_key, false);
		}
	}
}
