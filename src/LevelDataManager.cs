using System.Collections.Generic;
using UnityEngine;
using BrataRen.MergeDragons;

/// <summary>
/// Every level of the _Data_Levels table by ID, with the player's progress on each (read back
/// through GGSaveLoad.LoadLevelProgress), the star totals and mastery level-up tracking.
/// </summary>
public static class LevelDataManager
{
    public const string k_table = "_Data_Levels";

    public static Dictionary<string, global::LevelData> LevelData = new Dictionary<string, global::LevelData>();

    /// <summary>
    /// Set when the stars earned reach a new mastery level away from the camp; the world map
    /// shows the level-up popup and clears it.
    /// </summary>
    public static bool AwaitingMasteryUpgradePopup = false;

    private static List<global::LevelData> s_levelsInTableOrder = new List<global::LevelData>();
    private static int s_talliedStars;

    public static int TotalStarsEarned
    {
        get
        {
            int stars = 0;
            foreach (global::LevelData level in s_levelsInTableOrder)
            {
                stars += level.StarsEarned;
            }
            return stars;
        }
    }

    public static int TotalStarsPossible
    {
        get
        {
            int stars = 0;
            foreach (global::LevelData level in s_levelsInTableOrder)
            {
                stars += level.ActiveStarGoals.Count;
            }
            return stars;
        }
    }

    public static void LoadLevelData()
    {
        LevelData = new Dictionary<string, global::LevelData>();
        s_levelsInTableOrder = new List<global::LevelData>();
        AwaitingMasteryUpgradePopup = false;

        ExcelTextDatabase table = new ExcelTextDatabase(k_table);
        for (int i = 0; i < table.NumRows; i++)
        {
            global::LevelData level = new global::LevelData();
            level.LevelID = table.GetString(i, "LevelID");
            level.Type = table.GetString(i, "Type");
            level.IsSecret = table.GetBool(i, "Secret");
            level.EnergyCost = table.GetInt(i, "EnergyCost");
            level.ZomblinTowerID = table.GetString(i, "ZomblinTower");
            level.MapVersion = table.GetInt(i, "MapVersion", 1);
            level.Saves = table.GetBool(i, "Saves");
            level.LevelBanner = table.GetString(i, "Banner");
            level.LevelCompletion_PrefabName = table.GetString(i, "WinObject");
            level.LevelCompletion_PrefabAmount = table.GetInt(i, "WinCount");
            string goalReward = table.GetString(i, "GoalReward");
            level.GoalRewardPrefab = goalReward == string.Empty ? null : goalReward;
            level.HasPickAndChooseRewards = table.GetBool(i, "PickAndChooseRewards");
            level.ProgressRewardPrefabName = table.GetString(i, "ProgressReward");
            level.ChallengeLevelID = table.GetString(i, "ChallengeLevel");
            if (level.IsChallenge)
            {
                level.m_challengeData = new ChallengeV2Data()
                {
                    TimeLimit = table.GetInt(i, "TimeLimit"),
                    Reward = table.GetString(i, "ChallengeReward"),
                };
            }
            LevelData.Add(level.LevelID, level);
            s_levelsInTableOrder.Add(level);
        }

        // Children are linked once every level exists, so a child may come later in the table.
        for (int i = 0; i < table.NumRows; i++)
        {
            global::LevelData level = s_levelsInTableOrder[i];
            foreach (string childID in table.GetList(i, "Children"))
            {
                global::LevelData child = LevelData[childID];
                level.Children.Add(child);
                child.Parents.Add(level);
            }
        }

        ApplySaveData(GGSaveLoad.LoadLevelProgress());
        s_talliedStars = TotalStarsEarned;
        Debug.Log("[LevelDataManager] " + LevelData.Count + " levels loaded, " + GetNumLevelsWon() + " won");
    }

    /// <summary>
    /// Forgets all progress and reads it again from the save (after a cloud save was taken over).
    /// </summary>
    public static void ReloadFromSave()
    {
        foreach (global::LevelData level in s_levelsInTableOrder)
        {
            level.ResetProgress();
        }
        ApplySaveData(GGSaveLoad.LoadLevelProgress());
        AwaitingMasteryUpgradePopup = false;
        s_talliedStars = TotalStarsEarned;
        Debug.Log("[LevelDataManager] Progress reloaded from save, " + GetNumLevelsWon() + " levels won");
    }

    private static void ApplySaveData(LevelProgressSaveData data)
    {
        if (data == null)
        {
            return;
        }
        foreach (LevelProgressEntry entry in data.m_levels)
        {
            global::LevelData level;
            if (!LevelData.TryGetValue(entry.m_levelID, out level))
            {
                continue;
            }
            level.EverCompleted = entry.m_everCompleted;
            level.TimesWon = entry.m_timesWon;
            level.TimesExitedWithoutEnd = entry.m_timesExitedWithoutEnd;
            level.RewardPrefabNameEarned = entry.m_rewardPrefabNameEarned ?? string.Empty;
            level.StarsEarned = entry.m_starsEarned;
            level.SavedGoalProgress = new List<int>(entry.m_goalProgress);
            level.HomeStats = entry.m_hasHomeStats ? new LevelHomeStats() { Points = entry.m_homePoints, GoalsComplete = entry.m_homeGoalsComplete } : null;
        }
    }

    public static LevelProgressSaveData GetSaveDataObject()
    {
        LevelProgressSaveData data = new LevelProgressSaveData();
        foreach (global::LevelData level in s_levelsInTableOrder)
        {
            LevelProgressEntry entry = new LevelProgressEntry();
            entry.m_levelID = level.LevelID;
            entry.m_everCompleted = level.EverCompleted;
            entry.m_timesWon = level.TimesWon;
            entry.m_timesExitedWithoutEnd = level.TimesExitedWithoutEnd;
            entry.m_rewardPrefabNameEarned = level.RewardPrefabNameEarned;
            entry.m_starsEarned = level.StarsEarned;
            entry.m_goalProgress = level.ActiveStarGoals.Count > 0 ? level.ActiveStarGoals.ConvertAll(goal => goal.Progress) : new List<int>(level.SavedGoalProgress);
            entry.m_hasHomeStats = level.HomeStats != null;
            if (level.HomeStats != null)
            {
                entry.m_homePoints = level.HomeStats.Points;
                entry.m_homeGoalsComplete = level.HomeStats.GoalsComplete;
            }
            data.m_levels.Add(entry);
        }
        return data;
    }

    /// <summary>
    /// Away levels won at least once.
    /// </summary>
    public static int GetNumLevelsWon()
    {
        return s_levelsInTableOrder.FindAll(level => level.IsALevel && level.TimesWon > 0).Count;
    }

    /// <summary>
    /// Counts the stars again. When they reach a new mastery level, the level-up popup shows at
    /// once in the camp if showLevelUpNow (with the new dragon sleeping feature on), or else
    /// waits for the world map.
    /// </summary>
    public static void ReTallyNumStarsEarned(bool showLevelUpNow)
    {
        int masteryBefore = SleepingTimeData.GetMasteryLevelFromStarCount(s_talliedStars);
        s_talliedStars = TotalStarsEarned;
        int masteryNow = SleepingTimeData.GetMasteryLevelFromStarCount(s_talliedStars);
        Debug.Log("[LevelDataManager] Stars earned: " + s_talliedStars + " of " + TotalStarsPossible + ", mastery level " + masteryNow);

        if (masteryNow > masteryBefore)
        {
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

    /// <summary>
    /// Called after the camp was saved: the camp's stats take its current score and goals, and
    /// the level progress is saved with them.
    /// </summary>
    public static void SaveFileJustUpdated()
    {
        Level level = Game.Instance.CurrentLevel;
        if (level != null && level.Data.IsAHomeArea)
        {
            if (level.Data.HomeStats == null)
            {
                level.Data.HomeStats = new LevelHomeStats();
            }
            level.Data.HomeStats.Points = level.Points;
            level.Data.HomeStats.GoalsComplete = level.Data.GoalsCompleteInAllChains;
        }
        GGSaveLoad.SaveLevelProgress(GetSaveDataObject());
    }

    /// <summary>
    /// Level rewards open once every level that hits a "levelrewards" tower has been completed.
    /// </summary>
    public static bool UnlockedRewardsYet()
    {
        List<global::LevelData> rewardLevels = s_levelsInTableOrder.FindAll(level => level.ZomblinTowerID == "levelrewards");
        return rewardLevels.Count > 0 && rewardLevels.TrueForAll(level => level.EverCompleted);
    }

    /// <summary>
    /// The index-th level (in table order) whose win hits a tower of the given type.
    /// </summary>
    public static global::LevelData GetLevelThatDestroysZomblinTowerOfTypeAtIndex(string towerType, int index)
    {
        return s_levelsInTableOrder.FindAll(level => level.ZomblinTowerID == towerType)[index];
    }
}
