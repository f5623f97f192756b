/*
 * Keeps the app's key/value store in Unity PlayerPrefs. Getters pass their default through to
 * PlayerPrefs, and setters write the value and flush to disk only when i_saveNow is true. Bools
 * are stored as ints: 1 for true, 0 for false.
 */
using UnityEngine;

namespace BrataRen.Framework.Services.Database
{
	/// <summary>
	/// The app's database service (GGServices.GetDB()): keeps its values in PlayerPrefs, bools as
	/// the ints 1 and 0.
	/// </summary>
	public class PlayerPrefsPersistencyService : AbstractService, IPersistencyService
	{
		public PlayerPrefsPersistencyService() : base("DatabaseService")
		{
		}

		public bool HasKey(string i_key)
		{
			return PlayerPrefs.HasKey(i_key);
		}

		public bool GetBool(string i_key, bool i_defaultValue = false)
		{
			// Any nonzero stored int reads as true, so an int key set to 2 through SetInt also
			// reads true. A missing key falls back to the default, encoded the same way.
			return PlayerPrefs.GetInt(i_key, i_defaultValue ? 1 : 0) != 0;
		}

		public void SetBool(string i_key, bool i_value, bool i_saveNow = true)
		{
			PlayerPrefs.SetInt(i_key, i_value ? 1 : 0);
			saveIf(i_saveNow);
		}

		public int GetInt(string i_key, int i_defaultValue = 0)
		{
			return PlayerPrefs.GetInt(i_key, i_defaultValue);
		}

		public void SetInt(string i_key, int i_value, bool i_saveNow = true)
		{
			PlayerPrefs.SetInt(i_key, i_value);
			saveIf(i_saveNow);
		}

		public string GetString(string i_key, string i_defaultValue = "")
		{
			return PlayerPrefs.GetString(i_key, i_defaultValue);
		}

		public void SetString(string i_key, string i_value, bool i_saveNow = true)
		{
			PlayerPrefs.SetString(i_key, i_value);
			saveIf(i_saveNow);
		}

		private static void saveIf(bool i_saveNow)
		{
			if (i_saveNow)
			{
				PlayerPrefs.Save();
			}
		}
	}
}
