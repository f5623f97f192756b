using System;
using System.Collections.Generic;

/// <summary>
/// The day's quests as saved in the player data: the day they were picked (yyyy-MM-dd), their IDs
/// and the progress on each.
/// </summary>
[Serializable]
public class DailyQuestSaveData
{
    public string m_day = string.Empty;
    public List<string> m_questIDs = new List<string>();
    public List<int> m_progress = new List<int>();
}
