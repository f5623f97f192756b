using Newtonsoft.Json;
using UnityEngine;

namespace BrataRen.MergeDragons
{
	/// <summary>
	/// Owns the chalice A/B test data: keeps it as JSON text under "sttg/chalicedata" in the
	/// database, which GGABTestUtils checks before publishing it at launch.
	/// </summary>
	public static class ChaliceTestManager
	{
		private const string k_dbKey = "sttg/chalicedata";

		/// <summary>
		/// Text is kept as given; any other value is stored as its JSON form.
		/// </summary>
		public static void SetChaliceData(object i_chaliceData)
		{
			string text = i_chaliceData as string;
			if (text == null)
			{
				text = JsonConvert.SerializeObject(i_chaliceData);
			}
			GGServices.GetDB().SetString(k_dbKey, text);
			Debug.Log("[ChaliceTestManager] chalice data set: " + text);
		}

		/// <summary>
		/// The stored chalice data text, or null when none was ever set.
		/// </summary>
		public static string GetChaliceData()
		{
			var db = GGServices.GetDB();
			return db.HasKey(k_dbKey) ? db.GetString(k_dbKey) : null;
		}
	}
}
