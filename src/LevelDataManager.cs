/*
 * Reads the _Data_Levels table into one object per row, indexed by ID and also kept in table
 * order. A second pass links children and parents, and then the saved progress is laid over them.
 * GetSaveDataObject writes that progress back. ReloadFromSave resets every level and applies the
 * save again. Star totals are summed on each read. s_talliedStars keeps the total from the last
 * tally, so ReTallyNumStarsEarned can tell whether a new mastery level was reached. The global::
 * prefix is needed because the public field LevelData hides the type of the same name.
 */
using System.Collections.Generic;
using System.Linq;
using BrataRen.MergeDragons;
using UnityEngine;

/// <summary>Every level of _Data_Levels by ID with the saved progress, star totals and mastery level-ups.</summary>
public static class LevelDataManager
{
    /// <summary>
    /// Filled with Dictionary.Add, so a duplicate LevelID in the table throws during loading.
    /// </summary>
    public static Dictionary<string, global::LevelData> LevelData = new Dictionary<string, global::LevelData>();

    /// <summary>A new mastery level was reached away from the camp; the world map shows it.</summary>
    public static bool AwaitingMasteryUpgradePopup;

    /// <summary>
    /// Row order; index i is row i of the table, which the linking pass relies on.
    /// </summary>
    private static List<global::LevelData> s_levels = new List<global::LevelData>();
    /// <summary>
    /// The baseline for spotting a mastery level-up, set without a popup when a save is applied.
    /// </summary>
    private static int s_talliedStars;

    public static int TotalStarsEarned
    {
        get { return s_levels.Sum(level => level.StarsEarned); }
    }

    public static int TotalStarsPossible
    {
        get { return s_levels.Sum(level => level.ActiveStarGoals.Count); }
    }

    public static void LoadLevelData()
    {
        // Fresh collections, so loading a second time does not add duplicates.
        LevelData = new Dictionary<string, global::LevelData>();
        s_levels = new List<global::LevelData>();
        ExcelTextDatabase table = new ExcelTextDatabase("_Data_Levels");
        for (int i = 0; i < table.NumRows; i++)
        {
            global::LevelData level = new global::LevelData();
            level.LevelID = table.GetString(i, "LevelID");
            level.Type = table.GetString(i, "Type");
            level.IsSecret = table.GetBool(i, "Secret");
            level.EnergyCost = table.GetInt(i, "EnergyCost");
            level.ZomblinTowerID = table.GetString(i, "ZomblinTower");
            level.MapVersion = table.GetInt(i, "MapVersion", 1);
            level.Saves = !table.GetBool(i, "NoSave");
            level.LevelBanner = table.GetString(i, "Banner");
            level.LevelCompletion_PrefabName = table.GetString(i, "WinObject");
            level.LevelCompletion_PrefabAmount = table.GetInt(i, "WinCount", 1);
            string goalReward = table.GetString(i, "GoalReward");
            level.GoalRewardPrefab = goalReward == string.Empty ? null : goalReward;
            level.HasPickAndChooseRewards = table.GetBool(i, "PickAndChoose");
            level.ProgressRewardPrefabName = table.GetString(i, "ProgressReward");
            level.ChallengeLevelID = table.GetString(i, "ChallengeLevel");
            if (level.IsChallenge)
            {
                level.m_challengeData = new ChallengeV2Data() { TimeLimit = table.GetInt(i, "TimeLimit"), Reward = table.GetString(i, "ChallengeReward") };
            }
            LevelData.Add(level.LevelID, level);
            s_levels.Add(level);
        }
        // A separate pass, because a child's row may come after its parent's row. The child's ID
        // must already be in the dictionary, or the lookup throws.
        for (int i = 0; i < table.NumRows; i++)
        {
            foreach (string childID in table.GetList(i, "Children"))
            {
                s_levels[i].Children.Add(LevelData[childID]);
                LevelData[childID].Parents.Add(s_levels[i]);
            }
        }
        ApplySaveData(GGSaveLoad.LoadLevelProgress());
        Debug.Log("[LevelDataManager] " + LevelData.Count + " levels, " + GetNumLevelsWon() + " won");
    }

    /// <summary>Forgets all progress and reads it again from the save.</summary>
    public static void ReloadFromSave()
    {
        // Reset first so that levels absent from the save do not keep their old progress.
        s_levels.ForEach(level => level.ResetProgress());
        ApplySaveData(GGSaveLoad.LoadLevelProgress());
        Debug.Log("[LevelDataManager] Progress reloaded, " + GetNumLevelsWon() + " levels won");
    }

    private static void ApplySaveData(LevelProgressSaveData data)
    {
        AwaitingMasteryUpgradePopup = false;
        // A missing save counts as no entries, leaving every level at its reset values.
        foreach (LevelProgressEntry entry in data == null ? new List<LevelProgressEntry>() : data.m_levels)
        {
            global::LevelData level;
            // Saved entries whose ID no longer exists in the table are ignored.
            if (LevelData.TryGetValue(entry.m_levelID, out level))
            {
                level.EverCompleted = entry.m_everCompleted;
                level.TimesWon = entry.m_timesWon;
                level.TimesExitedWithoutEnd = entry.m_timesExitedWithoutEnd;
                // Null string and list fields become empty ones, so later code need not check for
                // null.
                level.RewardPrefabNameEarned = entry.m_rewardPrefabNameEarned ?? string.Empty;
                level.StarsEarned = entry.m_starsEarned;
                level.SavedGoalProgress = entry.m_goalProgress ?? new List<int>();
                level.HomeStats = entry.m_homeStats;
            }
        }
        // Re-baselined silently: loading a save never triggers a level-up popup.
        s_talliedStars = TotalStarsEarned;
    }

    public static LevelProgressSaveData GetSaveDataObject()
    {
        LevelProgressSaveData data = new LevelProgressSaveData();
        foreach (global::LevelData level in s_levels)
        {
            // Goal progress is taken from the live goals when they are loaded, otherwise from the
            // previously saved list, so levels not opened this session keep their progress.
            data.m_levels.Add(new LevelProgressEntry()
            {
                m_levelID = level.LevelID,
                m_everCompleted = level.EverCompleted,
                m_timesWon = level.TimesWon,
                m_timesExitedWithoutEnd = level.TimesExitedWithoutEnd,
                m_rewardPrefabNameEarned = level.RewardPrefabNameEarned,
                m_starsEarned = level.StarsEarned,
                m_goalProgress = level.ActiveStarGoals.Count > 0 ? level.ActiveStarGoals.ConvertAll(goal => goal.Progress) : level.SavedGoalProgress,
                m_homeStats = level.HomeStats,
            });
        }
        return data;
    }

    /// <summary>Away levels won at least once.</summary>
    public static int GetNumLevelsWon()
    {
        // IsALevel excludes only camps and events, so challenge and test levels are counted too.
        return s_levels.FindAll(level => level.IsALevel && level.TimesWon > 0).Count;
    }

    /// <summary>On a new mastery level: the level-up popup now in the camp (showLevelUpNow), else on the world map.</summary>
    public static void ReTallyNumStarsEarned(bool showLevelUpNow)
    {
        // Mastery is compared between the old and new totals, so only an increase in mastery level
        // raises the popup, not every new star.
        int masteryBefore = SleepingTimeData.GetMasteryLevelFromStarCount(s_talliedStars);
        s_talliedStars = TotalStarsEarned;
        int masteryNow = SleepingTimeData.GetMasteryLevelFromStarCount(s_talliedStars);
        Debug.Log("[LevelDataManager] Stars: " + s_talliedStars + "/" + TotalStarsPossible + ", mastery level " + masteryNow);
        if (masteryNow > masteryBefore)
        {
            // Shown at once only in a camp, with the new sleeping feature on and when asked;
            // otherwise the flag defers it to the world map.
            if (showLevelUpNow && Game.InAHomeArea && MergeDragonsAppConfig.IS_NEW_DRAGON_SLEEPING_ACTIVE)
            {
                Singleton<InLevel_UIEventHandler>.Instance.ShowMasteryLevelUp();
            }
            else
            {
                AwaitingMasteryUpgradePopup = true;
            }
        }
    }

    /// <summary>After the camp was saved: the first time, it is marked saved and the progress is saved again with the mark.</summary>
    public static void SaveFileJustUpdated()
    {
        Level level = Game.Instance.CurrentLevel;
        // A null HomeStats means this is the camp's first save. Setting it stops progress from
        // being re-saved on every later camp save.
        if (level != null && level.Data.IsAHomeArea && level.Data.HomeStats == null)
        {
            level.Data.HomeStats = new LevelHomeStats();
            GGSaveLoad.SaveLevelProgress(GetSaveDataObject());
        }
    }

    /// <summary>Level rewards open once every level hitting a "levelrewards" tower is completed.</summary>
    public static bool UnlockedRewardsYet()
    {
        List<global::LevelData> rewardLevels = s_levels.FindAll(level => level.ZomblinTowerID == "levelrewards");
        // Count > 0 is required because TrueForAll is true on an empty list; without it, a table
        // with no such levels would count as unlocked.
        return rewardLevels.Count > 0 && rewardLevels.TrueForAll(level => level.EverCompleted);
    }

    /// <summary>The index-th level (table order) whose win hits a tower of this type.</summary>
    public static global::LevelData GetLevelThatDestroysZomblinTowerOfTypeAtIndex(string towerType, int index)
    {
        // An index beyond the matching levels throws ArgumentOutOfRangeException. Index 0 is the
        // first matching row.
        return s_levels.FindAll(level => level.ZomblinTowerID == towerType)[index];
    }
}
