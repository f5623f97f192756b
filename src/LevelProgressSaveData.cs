using System;
using System.Collections.Generic;

/// <summary>The player's progress on every level (LevelDataManager.GetSaveDataObject).</summary>
[Serializable]
public class LevelProgressSaveData
{
    public List<LevelProgressEntry> m_levels = new List<LevelProgressEntry>();
}

[Serializable]
public class LevelProgressEntry
{
    public string m_levelID;
    public bool m_everCompleted;
    public int m_timesWon;
    public int m_timesExitedWithoutEnd;
    public string m_rewardPrefabNameEarned = string.Empty;
    public int m_starsEarned;
    public List<int> m_goalProgress = new List<int>();
    /// <summary>The camp's stats; null when never saved.</summary>
    public LevelHomeStats m_homeStats;
}
