using System;
using System.Collections.Generic;

/// <summary>
/// The dragons the player owns, with the level each one is in.
/// </summary>
[Serializable]
public class SaveData_OwnedMonsters
{
	[Serializable]
	public class OwnedMonster
	{
		public string m_prefabName;
		public string m_firstName;
		public bool m_summoned;
		public string m_levelID;
	}

	public List<OwnedMonster> m_monsters = new List<OwnedMonster>();
}
