using System;
using System.Collections.Generic;

/// <summary>
/// The player's progress on every level, as saved (LevelDataManager.GetSaveDataObject) and read
/// back (LevelDataManager.LoadLevelData and ReloadFromSave).
/// </summary>
[Serializable]
public class LevelProgressSaveData
{
    public List<LevelProgressEntry> m_levels = new List<LevelProgressEntry>();
}

/// <summary>
/// One level's progress.
/// </summary>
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
    public bool m_hasHomeStats;
    public int m_homePoints;
    public int m_homeGoalsComplete;
}
