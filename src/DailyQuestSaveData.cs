using System;
using System.Collections.Generic;

/// <summary>The day's quests as saved: the day (yyyy-MM-dd), their IDs and progress.</summary>
[Serializable]
public class DailyQuestSaveData
{
    public string m_day = string.Empty;
    public List<string> m_questIDs = new List<string>();
    public List<int> m_progress = new List<int>();
}
