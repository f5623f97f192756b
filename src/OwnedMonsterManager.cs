using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the record of the dragons the player owns across levels and the camp.
/// </summary>
public static class OwnedMonsterManager
{
	private static SaveData_OwnedMonsters s_data = new SaveData_OwnedMonsters();

	public static void Init(SaveData_OwnedMonsters i_data)
	{
		s_data = i_data;
		Debug.Log("[OwnedMonsters] " + s_data.m_monsters.Count + " owned dragons loaded");
	}

	/// <summary>
	/// The records of the current level are replaced with the dragons now in it; those of other
	/// levels stay as they were.
	/// </summary>
	public static void UpdateAllOwnedMonsterDataFromCurrentLevel()
	{
		string levelID = Game.Instance.CurrentLevel.ID;
		List<SaveData_OwnedMonsters.OwnedMonster> monsters = s_data.m_monsters.FindAll(m => m.m_levelID != levelID);
		foreach (Monster monster in Monster.Monsters)
		{
			if (monster.m_currentLevelID == levelID)
			{
				monsters.Add(new SaveData_OwnedMonsters.OwnedMonster
				{
					m_prefabName = monster.MonsterDef.PrefabName,
					m_firstName = monster.FirstName,
					m_summoned = monster.Summoned,
					m_levelID = levelID,
				});
			}
		}
		s_data.m_monsters = monsters;
	}

	public static SaveData_OwnedMonsters GetSaveDataObject()
	{
		return s_data;
	}
}
