using System;
using System.Collections.Generic;
using BrataRen.MergeDragons;

/// <summary>
/// The player's own data: wallet, social counters, most recent camp, alarm clock sets, daily
/// quests and live event data.
/// </summary>
[Serializable]
public class SaveData_PlayerData
{
	public Dictionary<CurrencyID, int> m_currencies = new Dictionary<CurrencyID, int>();
	public GGPlayer m_player;
	public string m_mostRecentHomeID = string.Empty;

	public List<int> spawnedStarGoals = new List<int>();
	public List<string> purchasedAlarmIds = new List<string>();
	public int totalSleepReduction;

	public DailyQuestSaveData m_dailyQuestData;
	public List<SaveData_Event> m_eventSaveData = new List<SaveData_Event>();

	/// <summary>
	/// A snapshot of the game's current player data.
	/// </summary>
	public static SaveData_PlayerData GetSaveDataObject()
	{
		SaveData_PlayerData data = new SaveData_PlayerData();
		data.m_currencies = new Dictionary<CurrencyID, int>(Currencies.Amounts);
		data.m_player = Game.Instance.player;
		data.m_mostRecentHomeID = Game.Instance.m_mostRecentHomeID;
		GGAlarmClockManager.OnSave(data);
		if (Game.Instance.DailyQuestManager != null)
		{
			data.m_dailyQuestData = Game.Instance.DailyQuestManager.GetSaveDataObject();
		}
		data.m_eventSaveData = GGEventManager.Instance.GetAllEventSaveData();
		return data;
	}

	/// <summary>
	/// Puts the loaded data back into the game. The daily quest data is read by Game itself.
	/// </summary>
	public void InitGameWithLoadedPlayerData()
	{
		foreach (KeyValuePair<CurrencyID, int> currency in m_currencies)
		{
			Currencies.Amounts[currency.Key] = currency.Value;
		}
		Game.Instance.player = m_player ?? new GGPlayer();
		Game.Instance.m_mostRecentHomeID = m_mostRecentHomeID ?? string.Empty;
		GGAlarmClockManager.OnLoad(this);
		GGEventManager.Instance.SetAllEventSaveData(m_eventSaveData);
	}
}
