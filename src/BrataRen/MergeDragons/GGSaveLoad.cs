using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace BrataRen.MergeDragons
{
	/// <summary>
	/// The game's saves: a JSON file per part in the save directory, levels under Levels/ (null when
	/// never saved). Every save marks the local files as changed for the cloud save.
	/// </summary>
	public static class GGSaveLoad
	{
		public const string k_file_PlayerData = "PlayerData.json";
		public const string k_file_LevelProgress = "LevelProgress.json";
		public const string k_file_OwnedMonsters = "OwnedMonsters.json";
		public const string k_file_Tutorial = "Tutorial.json";
		public const string k_file_ObjectDefState = "ObjectDefState.json";
		public const string k_file_InnerMetrics = "InnerMetrics.json";
		public const string k_file_Settings = "Settings.json";
		public const string k_file_WorldMap = "Map_World.json";
		public const string k_file_BringHome = "BringHome.json";

		public static GGLocalSaveManager localManager;
		public static GGCloudSaveManager cloudManager;

		private static string LevelFile(string i_levelID)
		{
			return "Levels/" + i_levelID + ".json";
		}

		private static T Load<T>(string i_fileName) where T : class
		{
			string json = localManager.Read(i_fileName);
			return json == null ? null : JsonConvert.DeserializeObject<T>(json);
		}

		private static void Save(string i_fileName, object i_data)
		{
			if (i_data == null)
			{
				return;
			}
			localManager.Write(i_fileName, JsonConvert.SerializeObject(i_data, Formatting.Indented));
			cloudManager?.MarkLocalChanged();
		}

		private static void Delete(string i_fileName)
		{
			localManager.Delete(i_fileName);
			cloudManager?.MarkLocalChanged();
		}

		public static SaveData_PlayerData LoadPlayerData() { return Load<SaveData_PlayerData>(k_file_PlayerData); }
		public static LevelProgressSaveData LoadLevelProgress() { return Load<LevelProgressSaveData>(k_file_LevelProgress); }
		public static SaveData_OwnedMonsters LoadMonsters() { return Load<SaveData_OwnedMonsters>(k_file_OwnedMonsters); }
		public static SaveData_Tutorial LoadTutorial() { return Load<SaveData_Tutorial>(k_file_Tutorial); }
		public static SaveData_ObjectDefState LoadObjectStates() { return Load<SaveData_ObjectDefState>(k_file_ObjectDefState); }
		public static SaveData_InnerMetrics LoadMetrics() { return Load<SaveData_InnerMetrics>(k_file_InnerMetrics); }
		public static SaveData_Settings LoadSettings() { return Load<SaveData_Settings>(k_file_Settings); }
		public static SaveData_Map_World LoadWorldMap() { return Load<SaveData_Map_World>(k_file_WorldMap); }
		public static SaveData_BringHome LoadBringHomeData() { return Load<SaveData_BringHome>(k_file_BringHome); }
		public static SaveData_Level LoadLevel(string i_levelID) { return Load<SaveData_Level>(LevelFile(i_levelID)); }

		/// <summary>
		/// The player data goes with the level progress, which is kept beside it.
		/// </summary>
		public static void SavePlayerData(SaveData_PlayerData i_data)
		{
			Save(k_file_PlayerData, i_data);
			SaveLevelProgress(LevelDataManager.GetSaveDataObject());
		}

		public static void SaveLevelProgress(LevelProgressSaveData i_data)
		{
			Save(k_file_LevelProgress, i_data);
		}

		/// <summary>
		/// Everything that is not a scene: player data and level progress, owned monsters, tutorial,
		/// object discovery states, metrics and settings.
		/// </summary>
		public static void SaveEssentials()
		{
			SavePlayerData(SaveData_PlayerData.GetSaveDataObject());
			Save(k_file_OwnedMonsters, OwnedMonsterManager.GetSaveDataObject());
			Save(k_file_Tutorial, TomeTip.GetSaveDataObject());
			Save(k_file_ObjectDefState, SaveData_ObjectDefState.GetSaveDataObject());
			Save(k_file_InnerMetrics, InnerMetrics.GetSaveDataObject());
			Save(k_file_Settings, SaveData_Settings.GetSaveDataObject());
			Debug.Log("[Save] Essentials saved");
		}

		public static void SaveWorldMap(SaveData_Map_World i_data)
		{
			Save(k_file_WorldMap, i_data);
			SaveEssentials();
			Debug.Log("[Save] World map saved (most recent level " + i_data.m_mostRecentLevelID + ")");
		}

		public static void SaveLevel(Level i_level)
		{
			SaveScene(i_level, "Level");
		}

		public static void SaveCamp(Level i_camp)
		{
			SaveScene(i_camp, "Camp");
		}

		private static void SaveScene(Level i_level, string i_kind)
		{
			Save(LevelFile(i_level.ID), i_level.GetSaveDataObject());
			SaveEssentials();
			Debug.Log("[Save] " + i_kind + " " + i_level.ID + " saved");
		}

		public static void DeleteLevelData(string i_levelID)
		{
			Delete(LevelFile(i_levelID));
			Debug.Log("[Save] Level " + i_levelID + " save deleted");
		}

		/// <summary>
		/// Rewards waiting to be brought home to the camp: the new ones are added to those already
		/// waiting.
		/// </summary>
		public static void SaveBringHomeData(SaveData_BringHome i_data)
		{
			SaveData_BringHome waiting = LoadBringHomeData() ?? new SaveData_BringHome();
			waiting.m_drawnObjectsData.AddRange(i_data.m_drawnObjectsData);
			Save(k_file_BringHome, waiting);
			Debug.Log("[Save] Bring-home rewards saved: " + string.Join(", ", i_data.m_drawnObjectsData) + " (" + waiting.m_drawnObjectsData.Count + " waiting)");
		}

		/// <summary>
		/// The waiting rewards have been brought home (placed in the camp).
		/// </summary>
		public static void ClearBringHomeData()
		{
			Delete(k_file_BringHome);
		}

		/// <summary>
		/// Sends the local save files to the cloud save now (on a waiting mismatch the world map shows
		/// the cloud-save-found dialog instead); i_onComplete gets whether an upload was made.
		/// </summary>
		public static void CloudSavePending(Action<bool> i_onComplete)
		{
			bool upload = cloudManager != null && cloudManager.isReady;
			if (upload && cloudManager.mismatch != null)
			{
				upload = false;
				if (Singleton<WorldMap_UIEventHandler>.Exists)
				{
					Singleton<WorldMap_UIEventHandler>.Instance.ShowCloudSaveFoundDialog(cloudManager.mismatch);
				}
			}
			Dictionary<string, string> files = upload ? localManager.ReadAll() : null;
			if (files != null && files.Count > 0)
			{
				cloudManager.Upload(files, i_onComplete);
			}
			else if (i_onComplete != null)
			{
				i_onComplete(false);
			}
		}
	}
}
