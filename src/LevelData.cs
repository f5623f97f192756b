using System.Collections.Generic;

/// <summary>
/// One level of the _Data_Levels table (a map level, the camp, an event level or a challenge)
/// with the player's progress on it. LevelDataManager loads and keeps them; the progress fields
/// are saved through LevelProgressSaveData.
/// </summary>
public class LevelData
{
    public const string k_typeLevel = "Level";
    public const string k_typeHome = "Home";
    public const string k_typeEventResourceCollection = "Event_ResourceCollection";
    public const string k_typeEventScorePuzzle = "Event_ScorePuzzle";
    public const string k_typeChallenge = "Challenge";
    public const string k_typeTest = "Test";

    // ---- from the table
    public string LevelID;
    public string Type;
    public List<LevelData> Children = new List<LevelData>();
    public List<LevelData> Parents = new List<LevelData>();
    public bool IsSecret;
    public int EnergyCost;
    /// <summary>
    /// The type of the zomblin tower that winning this level hits ("camp", "levelrewards",
    /// "star", "kala"); empty when none.
    /// </summary>
    public string ZomblinTowerID;
    public int MapVersion;
    public bool Saves;
    public string LevelBanner;
    /// <summary>
    /// The object to make to win the level, and how many; empty when the level has no win
    /// condition.
    /// </summary>
    public string LevelCompletion_PrefabName;
    public int LevelCompletion_PrefabAmount;
    /// <summary>
    /// The object dropped when a star goal is completed; null when the level gives none.
    /// </summary>
    public string GoalRewardPrefab;
    public bool HasPickAndChooseRewards;
    /// <summary>
    /// The reward the player earns for winning the level (RewardPrefabNameEarned takes it on a
    /// win); empty when none.
    /// </summary>
    public string ProgressRewardPrefabName;
    /// <summary>
    /// For a map level: the ID of its challenge version; empty when it has none.
    /// </summary>
    public string ChallengeLevelID;
    internal ChallengeV2Data m_challengeData;

    // ---- the player's progress
    public bool EverCompleted;
    public int TimesWon;
    public int TimesExitedWithoutEnd;
    public string RewardPrefabNameEarned = string.Empty;
    /// <summary>
    /// Best number of star goals completed at once.
    /// </summary>
    public int StarsEarned;
    /// <summary>
    /// The camp's stats, set the first time the camp is saved; null until then.
    /// </summary>
    public LevelHomeStats HomeStats;
    /// <summary>
    /// The level's star goals in goal-button order, built by GoalManager.LoadGoals.
    /// </summary>
    public List<Goal> ActiveStarGoals = new List<Goal>();
    /// <summary>
    /// Saved goal progress waiting for GoalManager.LoadGoals to build the goals.
    /// </summary>
    public List<int> SavedGoalProgress = new List<int>();

    public bool IsAHomeArea
    {
        get { return Type == k_typeHome; }
    }

    public bool IsEventLevel_Type1_ResourceCollection
    {
        get { return Type == k_typeEventResourceCollection; }
    }

    public bool IsEventLevel_Type2_ScorePuzzle
    {
        get { return Type == k_typeEventScorePuzzle; }
    }

    public bool IsEventLevel
    {
        get { return IsEventLevel_Type1_ResourceCollection || IsEventLevel_Type2_ScorePuzzle; }
    }

    public bool IsChallenge
    {
        get { return Type == k_typeChallenge; }
    }

    public bool IsTest
    {
        get { return Type == k_typeTest; }
    }

    /// <summary>
    /// An away level: anything played away from the camp except event levels.
    /// </summary>
    public bool IsALevel
    {
        get { return !IsAHomeArea && !IsEventLevel; }
    }

    /// <summary>
    /// Levels with a location on the world map: map levels, the camp and test levels. Event and
    /// challenge levels are entered from their buttons and locations instead.
    /// </summary>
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

    /// <summary>
    /// A level with no parent is open from the start; any other opens once one of its parents has
    /// been completed (or with the debug unlock-all switch).
    /// </summary>
    public bool IsUnlocked
    {
        get
        {
            if (DEBUG.UnlockAllLevels || Parents.Count == 0)
            {
                return true;
            }
            return Parents.Exists(parent => parent.EverCompleted);
        }
    }

    /// <summary>
    /// Star goals complete right now (for the camp, its star tally).
    /// </summary>
    public int GoalsCompleteInAllChains
    {
        get { return ActiveStarGoals.FindAll(goal => goal.Complete).Count; }
    }

    public ChallengeV2Data GetChallengeV2Data()
    {
        return m_challengeData;
    }

    /// <summary>
    /// Back to a player who never played the level.
    /// </summary>
    public void ResetProgress()
    {
        EverCompleted = false;
        TimesWon = 0;
        TimesExitedWithoutEnd = 0;
        RewardPrefabNameEarned = string.Empty;
        StarsEarned = 0;
        HomeStats = null;
        SavedGoalProgress = new List<int>();
        foreach (Goal goal in ActiveStarGoals)
        {
            goal.ResetProgress();
        }
    }
}

/// <summary>
/// A challenge level's rules: its time limit in seconds and its victory reward (an object ID).
/// </summary>
public class ChallengeV2Data
{
    public int TimeLimit;
    public string Reward;
}

/// <summary>
/// The camp's stats from its last save: its score and its star goals complete.
/// </summary>
public class LevelHomeStats
{
    public int Points;
    public int GoalsComplete;
}
