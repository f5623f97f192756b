/*
 * Loads every quest row once and keeps the day's picks in CurrentQuests, which can be restored
 * from save data, refreshed by OnEnterCamp and written back by GetSaveDataObject. The day is kept
 * as a local-date string, so a change of calendar day triggers a fresh pick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Daily quests: on the first camp visit of a day, three are picked from _Data_DailyQuests.</summary>
public class DailyQuestManager
{
    private const int k_questsPerDay = 3;

    private readonly List<DailyQuest> m_allQuests = new List<DailyQuest>();
    private string m_day = string.Empty;

    public List<DailyQuest> CurrentQuests = new List<DailyQuest>();

    public DailyQuestManager(ExcelTextDatabase table)
    {
        for (int i = 0; i < table.NumRows; i++)
        {
            // A missing or non-numeric Count cell gives a target of 1.
            m_allQuests.Add(new DailyQuest() { ID = table.GetString(i, "ID"), TargetCount = table.GetInt(i, "Count", 1) });
        }
    }

    public DailyQuestManager(ExcelTextDatabase table, DailyQuestSaveData saveData) : this(table)
    {
        m_day = saveData.m_day;
        // The saved lists are parallel: entry i of the IDs goes with entry i of the progress
        // values. Each saved ID is matched to the table's quest of that ID.
        for (int i = 0; i < saveData.m_questIDs.Count; i++)
        {
            DailyQuest quest = m_allQuests.Find(q => q.ID == saveData.m_questIDs[i]);
            quest.Progress = saveData.m_progress[i];
            CurrentQuests.Add(quest);
        }
    }

    public void OnEnterCamp()
    {
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        // An empty m_day, as in a new manager, never equals a date, so the first call always
        // picks.
        if (m_day != today)
        {
            m_day = today;
            CurrentQuests = new List<DailyQuest>();
            // Picked quests are removed from a copy of all quests, so no quest is picked twice in
            // a day; with fewer than three rows, fewer are picked.
            List<DailyQuest> pool = new List<DailyQuest>(m_allQuests);
            while (CurrentQuests.Count < k_questsPerDay && pool.Count > 0)
            {
                DailyQuest quest = pool[Globals.RandomInt(0, pool.Count - 1)];
                pool.Remove(quest);
                // The quest objects are the table's own and are reused across days, so yesterday's
                // progress must be cleared.
                quest.Progress = 0;
                CurrentQuests.Add(quest);
            }
        }
        Debug.Log("[DailyQuests] " + m_day + ": " + string.Join(", ", CurrentQuests.ConvertAll(q => q.ID + " " + q.Progress + "/" + q.TargetCount)));
    }

    public DailyQuestSaveData GetSaveDataObject()
    {
        // The two lists share one order, which the saving constructor relies on to pair IDs with
        // progress.
        return new DailyQuestSaveData() { m_day = m_day, m_questIDs = CurrentQuests.ConvertAll(q => q.ID), m_progress = CurrentQuests.ConvertAll(q => q.Progress) };
    }
}

/// <summary>A daily quest: how many to make, and how many are made.</summary>
public class DailyQuest
{
    public string ID;
    public int TargetCount;
    public int Progress;
}
