using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace BrataRen.MergeDragons
{
	/// <summary>
	/// Keeps the save directory in the account's cloud save as one JSON document. A cloud save this
	/// device did not last sync is a mismatch: nothing goes up over it until the player chooses.
	/// </summary>
	public class GGCloudSaveManager
	{
		private const string k_prefsKey_LastSync = "GGCloudSave_LastSyncTicks";

		private class CloudSave
		{
			public long m_savedAt;
			public Dictionary<string, string> m_files;
		}

		private string m_accountId;
		private bool m_localChanged;

		public bool isReady { get; private set; }
		public bool isSyncing { get; private set; }
		public GGCloudSaveMismatch mismatch { get; private set; }

		private static long LastSyncTicks
		{
			get { return long.Parse(PlayerPrefs.GetString(k_prefsKey_LastSync, "0")); }
			set
			{
				PlayerPrefs.SetString(k_prefsKey_LastSync, value.ToString());
				PlayerPrefs.Save();
			}
		}

		/// <summary>
		/// Signs in to the cloud save service and fetches the account's save; calls i_onDone either
		/// way (isReady tells whether the service can be used).
		/// </summary>
		public void Initialize(Action i_onDone)
		{
			m_accountId = CloudSaveServer.AccountId;
			string json = null;
			isReady = !string.IsNullOrEmpty(m_accountId) && CloudSaveServer.TryDownload(m_accountId, out json);

			if (!isReady)
			{
				Debug.Log("[CloudSave] Cloud save unavailable");
			}
			else if (json != null)
			{
				CloudSave cloud = JsonConvert.DeserializeObject<CloudSave>(json);
				if (cloud.m_savedAt != LastSyncTicks)
				{
					mismatch = new GGCloudSaveMismatch(new DateTime(cloud.m_savedAt, DateTimeKind.Utc), cloud.m_files);
					Debug.Log("[CloudSave] Cloud save found from " + mismatch.cloudSaveTime.ToString("u") + " (" + cloud.m_files.Count + " files) that differs from this device's");
				}
				else
				{
					Debug.Log("[CloudSave] Ready, cloud save in sync");
				}
			}
			else
			{
				Debug.Log("[CloudSave] Ready, no cloud save yet");
			}

			if (i_onDone != null)
			{
				i_onDone();
			}
		}

		public void MarkLocalChanged()
		{
			m_localChanged = true;
		}

		/// <summary>
		/// Uploads the given save files as the account's save. Not done (false) while not ready,
		/// while syncing or while a mismatch waits for the player's choice.
		/// </summary>
		public void Upload(Dictionary<string, string> i_files, Action<bool> i_onComplete)
		{
			bool ok = false;
			if (isReady && !isSyncing && mismatch == null)
			{
				isSyncing = true;
				CloudSave save = new CloudSave { m_savedAt = DateTime.UtcNow.Ticks, m_files = i_files };
				ok = CloudSaveServer.TryUpload(m_accountId, JsonConvert.SerializeObject(save));
				if (ok)
				{
					LastSyncTicks = save.m_savedAt;
					m_localChanged = false;
				}
				isSyncing = false;
				Debug.Log("[CloudSave] Upload of " + i_files.Count + " files " + (ok ? "done" : "failed"));
			}
			if (i_onComplete != null)
			{
				i_onComplete(ok);
			}
		}

		/// <summary>
		/// The player takes the cloud save: it replaces the local files and the game reloads from it.
		/// </summary>
		public void UseCloudSave(GGCloudSaveMismatch i_mismatch)
		{
			Debug.Log("[CloudSave] Using the cloud save from " + i_mismatch.cloudSaveTime.ToString("u"));
			GGSaveLoad.localManager.ReplaceAll(i_mismatch.cloudFiles);
			LastSyncTicks = i_mismatch.cloudSaveTime.Ticks;
			mismatch = null;
			m_localChanged = false;
			Game.Instance.ReloadFromSave();
		}

		/// <summary>
		/// The player keeps this device's save: it goes up over the cloud save.
		/// </summary>
		public void KeepLocalSave(GGCloudSaveMismatch i_mismatch)
		{
			Debug.Log("[CloudSave] Keeping the local save over the cloud save from " + i_mismatch.cloudSaveTime.ToString("u"));
			mismatch = null;
			GGSaveLoad.CloudSavePending(null);
		}

		/// <summary>
		/// The app goes to the background (or quits): local changes not yet in the cloud go up.
		/// </summary>
		public void OnApplicationPause()
		{
			if (m_localChanged)
			{
				GGSaveLoad.CloudSavePending(null);
			}
		}
	}
}
