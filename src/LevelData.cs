using System.Collections.Generic;

/// <summary>One level of _Data_Levels (map level, camp, event or challenge) with the player's progress on it.</summary>
public class LevelData
{
    public string LevelID;
    /// <summary>Level, Home, Event_ResourceCollection, Event_ScorePuzzle, Challenge or Test.</summary>
    public string Type;
    public List<LevelData> Children = new List<LevelData>();
    public List<LevelData> Parents = new List<LevelData>();
    public bool IsSecret;
    public int EnergyCost;
    /// <summary>Type of the zomblin tower a win hits ("camp", "levelrewards", "star", "kala"), or empty.</summary>
    public string ZomblinTowerID;
    public int MapVersion;
    public bool Saves;
    public string LevelBanner;
    /// <summary>Object and count to make to win; empty name when none.</summary>
    public string LevelCompletion_PrefabName;
    public int LevelCompletion_PrefabAmount;
    /// <summary>Dropped when a star goal completes; null when none.</summary>
    public string GoalRewardPrefab;
    public bool HasPickAndChooseRewards;
    /// <summary>Reward for a win (RewardPrefabNameEarned takes it), or empty.</summary>
    public string ProgressRewardPrefabName;
    /// <summary>The ID of this map level's challenge version, or empty.</summary>
    public string ChallengeLevelID;
    internal ChallengeV2Data m_challengeData;

    public bool EverCompleted;
    public int TimesWon;
    public int TimesExitedWithoutEnd;
    public string RewardPrefabNameEarned = string.Empty;
    /// <summary>Best number of star goals complete.</summary>
    public int StarsEarned;
    /// <summary>Null until the camp is first saved.</summary>
    public LevelHomeStats HomeStats;
    /// <summary>Star goals in goal-button order (GoalManager.LoadGoals).</summary>
    public List<Goal> ActiveStarGoals = new List<Goal>();
    /// <summary>The goals that clear the fog areas (Goal.FogAreaID).</summary>
    public List<Goal> FogGoals = new List<Goal>();
    /// <summary>Saved goal progress, read by GoalManager.LoadGoals.</summary>
    public List<int> SavedGoalProgress = new List<int>();

    public bool IsAHomeArea
    {
        get { return Type == "Home"; }
    }

    public bool IsEventLevel_Type1_ResourceCollection
    {
        get { return Type == "Event_ResourceCollection"; }
    }

    public bool IsEventLevel_Type2_ScorePuzzle
    {
        get { return Type == "Event_ScorePuzzle"; }
    }

    public bool IsEventLevel
    {
        get { return IsEventLevel_Type1_ResourceCollection || IsEventLevel_Type2_ScorePuzzle; }
    }

    public bool IsChallenge
    {
        get { return Type == "Challenge"; }
    }

    public bool IsTest
    {
        get { return Type == "Test"; }
    }

    /// <summary>Played away from the camp, not an event.</summary>
    public bool IsALevel
    {
        get { return !IsAHomeArea && !IsEventLevel; }
    }

    /// <summary>Has a world map location (not an event or challenge level).</summary>
    public bool IsOnWorldMap
    {
        get { return !IsEventLevel && !IsChallenge; }
    }

    public bool HasZomblinTower
    {
        get { return ZomblinTowerID != string.Empty; }
    }

    public bool HasWinCondition
    {
        get { return LevelCompletion_PrefabName != string.Empty; }
    }

    /// <summary>Open with no parent, once a parent is completed, or with DEBUG.UnlockAllLevels.</summary>
    public bool IsUnlocked
    {
        get { return DEBUG.UnlockAllLevels || Parents.Count == 0 || Parents.Exists(parent => parent.EverCompleted); }
    }

    public int GoalsCompleteInAllChains
    {
        get { return ActiveStarGoals.FindAll(goal => goal.Complete).Count; }
    }

    public ChallengeV2Data GetChallengeV2Data()
    {
        return m_challengeData;
    }

    public void ResetProgress()
    {
        EverCompleted = false;
        TimesWon = 0;
        TimesExitedWithoutEnd = 0;
        RewardPrefabNameEarned = string.Empty;
        StarsEarned = 0;
        HomeStats = null;
        SavedGoalProgress = new List<int>();
    }
}

/// <summary>A challenge level's time limit (seconds) and victory reward (object ID).</summary>
public class ChallengeV2Data
{
    public int TimeLimit;
    public string Reward;
}

/// <summary>Marks a camp that has been saved at least once.</summary>
[System.Serializable]
public class LevelHomeStats
{
}
