using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Camp mastery: the total stars each mastery level needs and the dragons' base work capacity at
/// each level, one column per work-capacity variant (the A/B tested dragon sleeping version),
/// read from the _Data_SleepingTime table.
/// </summary>
public static class SleepingTimeData
{
    public const string k_table = "_Data_SleepingTime";
    public const int k_numVariants = 4;

    /// <summary>
    /// Per mastery level (index 0 is level 0): total stars needed to reach it.
    /// </summary>
    public static List<int> StarsToReachLevel = new List<int>();

    /// <summary>
    /// Per mastery level: base work capacity for each variant.
    /// </summary>
    public static List<int[]> BaseWorkCapacity = new List<int[]>();

    public static int MaxMasteryLevel
    {
        get { return StarsToReachLevel.Count - 1; }
    }

    public static void LoadData()
    {
        StarsToReachLevel = new List<int>();
        BaseWorkCapacity = new List<int[]>();
        ExcelTextDatabase table = new ExcelTextDatabase(k_table);
        for (int i = 0; i < table.NumRows; i++)
        {
            StarsToReachLevel.Add(table.GetInt(i, "StarsToReach"));
            int[] capacities = new int[k_numVariants];
            for (int v = 0; v < k_numVariants; v++)
            {
                capacities[v] = table.GetInt(i, "WorkCapacity_" + v);
            }
            BaseWorkCapacity.Add(capacities);
        }
        Debug.Log("[SleepingTimeData] " + StarsToReachLevel.Count + " mastery levels");
    }

    public static int GetMasteryLevelFromStarCount(int starCount)
    {
        int level = 0;
        while (level < MaxMasteryLevel && starCount >= StarsToReachLevel[level + 1])
        {
            level++;
        }
        return level;
    }

    /// <summary>
    /// The mastery level reached with starCount stars, the stars between that level and the next
    /// (starsNeeded), and how many of those are already earned (starsThisLevel). At the top level
    /// the bar is full: starsNeeded equals starsThisLevel.
    /// </summary>
    public static void GetMasteryLevelDataFromStarCount(int starCount, out int level, out int starsNeeded, out int starsThisLevel)
    {
        level = GetMasteryLevelFromStarCount(starCount);
        starsThisLevel = starCount - StarsToReachLevel[level];
        starsNeeded = level < MaxMasteryLevel ? StarsToReachLevel[level + 1] - StarsToReachLevel[level] : starsThisLevel;
    }

    /// <summary>
    /// A level below 0 reads as level 0, a level past the top as the top level.
    /// </summary>
    public static int GetBaseWorkCapacityAtMasteryLevel(int masteryLevel, int variant)
    {
        int level = Mathf.Clamp(masteryLevel, 0, MaxMasteryLevel);
        return BaseWorkCapacity[level][variant];
    }

    public static int GetBaseWorkCapacityAtStarCount(int starCount, int variant)
    {
        return GetBaseWorkCapacityAtMasteryLevel(GetMasteryLevelFromStarCount(starCount), variant);
    }
}
