using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The daily quests: each day the player enters the camp, three quests are picked at random from
/// the _Data_DailyQuests table (text, object, count, gem reward); the day's picks and progress are
/// kept and saved with the player data.
/// </summary>
public class DailyQuestManager
{
    public const int k_questsPerDay = 3;
    private const string k_dayFormat = "yyyy-MM-dd";

    private readonly List<DailyQuest> m_allQuests = new List<DailyQuest>();
    private string m_day = string.Empty;

    public List<DailyQuest> CurrentQuests = new List<DailyQuest>();

    public DailyQuestManager(ExcelTextDatabase table)
    {
        for (int i = 0; i < table.NumRows; i++)
        {
            DailyQuest quest = new DailyQuest();
            quest.ID = table.GetString(i, "ID");
            quest.Text = table.GetString(i, "Text");
            quest.ObjectID = table.GetString(i, "Object");
            quest.TargetCount = table.GetInt(i, "Count", 1);
            quest.RewardGems = table.GetInt(i, "RewardGems");
            m_allQuests.Add(quest);
        }
    }

    public DailyQuestManager(ExcelTextDatabase table, DailyQuestSaveData saveData) : this(table)
    {
        m_day = saveData.m_day;
        for (int i = 0; i < saveData.m_questIDs.Count; i++)
        {
            DailyQuest quest = m_allQuests.Find(q => q.ID == saveData.m_questIDs[i]);
            if (quest != null)
            {
                quest.Progress = i < saveData.m_progress.Count ? saveData.m_progress[i] : 0;
                CurrentQuests.Add(quest);
            }
        }
    }

    /// <summary>
    /// On a new day the previous quests end and three new ones are picked.
    /// </summary>
    public void OnEnterCamp()
    {
        string today = DateTime.Now.ToString(k_dayFormat);
        if (m_day != today)
        {
            m_day = today;
            CurrentQuests = new List<DailyQuest>();
            List<DailyQuest> pool = new List<DailyQuest>(m_allQuests);
            while (CurrentQuests.Count < k_questsPerDay && pool.Count > 0)
            {
                DailyQuest quest = pool[Globals.RandomInt(0, pool.Count - 1)];
                pool.Remove(quest);
                quest.Progress = 0;
                CurrentQuests.Add(quest);
            }
            Debug.Log("[DailyQuests] New quests for " + m_day + ": " + string.Join(", ", CurrentQuests.ConvertAll(q => q.ID)));
        }
        else
        {
            Debug.Log("[DailyQuests] Quests for " + m_day + ": " + string.Join(", ", CurrentQuests.ConvertAll(q => q.ID + " " + q.Progress + "/" + q.TargetCount)));
        }
    }

    public DailyQuestSaveData GetSaveDataObject()
    {
        DailyQuestSaveData data = new DailyQuestSaveData();
        data.m_day = m_day;
        data.m_questIDs = CurrentQuests.ConvertAll(q => q.ID);
        data.m_progress = CurrentQuests.ConvertAll(q => q.Progress);
        return data;
    }
}

/// <summary>
/// One daily quest: make TargetCount of an object for a gem reward.
/// </summary>
public class DailyQuest
{
    public string ID;
    public string Text;
    public string ObjectID;
    public int TargetCount;
    public int RewardGems;
    public int Progress;
}
