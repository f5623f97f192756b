namespace BrataRen.Framework.Utilities
{
	/// <summary>
	/// Time display helpers.
	/// </summary>
	public static class Timer
	{
		/// <summary>
		/// Seconds as the two largest units from the first non-zero one ("1d 1h", "1h 2m", "45s", "0s"
		/// when negative); i_showAllUnits adds every smaller unit ("1d 1h 1m 1s").
		/// </summary>
		public static string GetDisplayString(float i_seconds, bool i_showAllUnits)
		{
			int totalSeconds = (i_seconds > 0f) ? (int)i_seconds : 0;
			int[] values = { totalSeconds / 86400, (totalSeconds / 3600) % 24, (totalSeconds / 60) % 60, totalSeconds % 60 };
			string[] units = { "d", "h", "m", "s" };

			int first = 0;
			while (first < 3 && values[first] == 0)
			{
				first++;
			}
			int last = i_showAllUnits ? 3 : System.Math.Min(first + 1, 3);

			string text = string.Empty;
			for (int i = first; i <= last; i++)
			{
				text += (i > first ? " " : string.Empty) + values[i] + units[i];
			}
			return text;
		}
	}
}
