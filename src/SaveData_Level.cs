using System;
using System.Collections.Generic;

/// <summary>The saved board (healed cells, cleared fog, objects) and points of a level or the camp.</summary>
[Serializable]
public class SaveData_Level
{
    public string m_levelID = string.Empty;
    public int m_mapVersion;
    public int m_points;
    /// <summary>Cells healed since the map's start, as "x,y".</summary>
    public List<string> m_healedCells = new List<string>();
    public List<string> m_clearedFogAreas = new List<string>();
    public List<SaveData_LevelObject> m_objects = new List<SaveData_LevelObject>();
}

[Serializable]
public class SaveData_LevelObject
{
    public string m_prefabName = string.Empty;
    public int m_x;
    public int m_y;
    public string m_firstName = string.Empty;
    public bool m_summoned;
    /// <summary>The prefab names of the loot packed inside (a loot orb's).</summary>
    public List<string> m_loot = new List<string>();
    public bool m_seenInDragonBook;
}
