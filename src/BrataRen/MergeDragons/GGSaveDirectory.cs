using System;
using System.IO;
using UnityEngine;

namespace BrataRen.MergeDragons
{
	/// <summary>
	/// The folder under Application.persistentDataPath that holds the save files. Its name is made
	/// once and kept in PlayerPrefs with its full path, so every start uses the same folder.
	/// </summary>
	public class GGSaveDirectory
	{
		private const string k_prefsKey_Name = "GGSaveDirectory_Name";
		private const string k_prefsKey_FullPath = "GGSaveDirectory_FullPath";

		private static GGSaveDirectory s_current;

		public readonly string FullPath;

		private GGSaveDirectory(string i_fullPath)
		{
			FullPath = i_fullPath;
			Directory.CreateDirectory(FullPath);
		}

		public static GGSaveDirectory current
		{
			get
			{
				if (s_current == null)
				{
					string name = PlayerPrefs.GetString(k_prefsKey_Name, string.Empty);
					if (name == string.Empty)
					{
						name = "Save_" + Guid.NewGuid().ToString("N");
						PlayerPrefs.SetString(k_prefsKey_Name, name);
						PlayerPrefs.SetString(k_prefsKey_FullPath, Path.Combine(Application.persistentDataPath, name));
						PlayerPrefs.Save();
						Debug.Log("[Save] New save directory " + name);
					}
					s_current = new GGSaveDirectory(PlayerPrefs.GetString(k_prefsKey_FullPath, Path.Combine(Application.persistentDataPath, name)));
				}
				return s_current;
			}
		}

		/// <summary>
		/// Points the persisted full path (which may name an older app data folder) back under the
		/// current persistentDataPath, keeping the folder name.
		/// </summary>
		public static void FixPersistedSaveDirectoryFullPaths()
		{
			s_current = null;
			string name = PlayerPrefs.GetString(k_prefsKey_Name, string.Empty);
			if (name == string.Empty)
			{
				return;
			}
			string fullPath = Path.Combine(Application.persistentDataPath, name);
			if (PlayerPrefs.GetString(k_prefsKey_FullPath, string.Empty) != fullPath)
			{
				Debug.Log("[Save] Save directory path fixed to " + fullPath);
				PlayerPrefs.SetString(k_prefsKey_FullPath, fullPath);
				PlayerPrefs.Save();
			}
		}
	}
}
