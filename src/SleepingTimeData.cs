using System.Collections.Generic;
using UnityEngine;

/// <summary>Camp mastery (_Data_SleepingTime): per level (row), total stars to reach it and base work capacity per variant.</summary>
public static class SleepingTimeData
{
    private static List<int> s_starsToReach = new List<int>();
    private static List<int[]> s_workCapacity = new List<int[]>();

    public static void LoadData()
    {
        s_starsToReach = new List<int>();
        s_workCapacity = new List<int[]>();
        ExcelTextDatabase table = new ExcelTextDatabase("_Data_SleepingTime");
        for (int i = 0; i < table.NumRows; i++)
        {
            s_starsToReach.Add(table.GetInt(i, "StarsToReach"));
            int[] capacities = new int[4];
            for (int v = 0; v < capacities.Length; v++)
            {
                capacities[v] = table.GetInt(i, "WorkCapacity_" + v);
            }
            s_workCapacity.Add(capacities);
        }
        Debug.Log("[SleepingTimeData] " + s_starsToReach.Count + " mastery levels");
    }

    public static int GetMasteryLevelFromStarCount(int starCount)
    {
        int level = 0;
        while (level < s_starsToReach.Count - 1 && starCount >= s_starsToReach[level + 1])
        {
            level++;
        }
        return level;
    }

    /// <summary>The level reached, the stars from it to the next (full at the top), and those already earned.</summary>
    public static void GetMasteryLevelDataFromStarCount(int starCount, out int level, out int starsNeeded, out int starsThisLevel)
    {
        level = GetMasteryLevelFromStarCount(starCount);
        starsThisLevel = starCount - s_starsToReach[level];
        starsNeeded = level < s_starsToReach.Count - 1 ? s_starsToReach[level + 1] - s_starsToReach[level] : starsThisLevel;
    }

    /// <summary>Levels outside the table read as its first or last level.</summary>
    public static int GetBaseWorkCapacityAtMasteryLevel(int masteryLevel, int variant)
    {
        return s_workCapacity[Mathf.Clamp(masteryLevel, 0, s_workCapacity.Count - 1)][variant];
    }

    public static int GetBaseWorkCapacityAtStarCount(int starCount, int variant)
    {
        return GetBaseWorkCapacityAtMasteryLevel(GetMasteryLevelFromStarCount(starCount), variant);
    }
}
