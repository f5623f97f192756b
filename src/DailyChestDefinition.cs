using System.Collections.Generic;
using UnityEngine;

/// <summary>The retention chests (_Data_DailyChests): the chest for each day in a row, in order.</summary>
public static class DailyChestDefinition
{
    public static List<string> ChestForDay = new List<string>();

    public static void LoadDailyChestDefinitions()
    {
        ChestForDay = new List<string>();
        ExcelTextDatabase table = new ExcelTextDatabase("_Data_DailyChests");
        for (int i = 0; i < table.NumRows; i++)
        {
            ChestForDay.Add(table.GetString(i, "Chest"));
        }
        Debug.Log("[DailyChestDefinition] " + ChestForDay.Count + " daily chests");
    }
}
