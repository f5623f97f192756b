using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The retention chests: the chest given on each day of play in a row, read from the
/// _Data_DailyChests table in day order.
/// </summary>
public class DailyChestDefinition
{
    public const string k_table = "_Data_DailyChests";

    public static List<DailyChestDefinition> Definitions = new List<DailyChestDefinition>();

    public int Day;
    public string ChestID;

    public static void LoadDailyChestDefinitions()
    {
        Definitions = new List<DailyChestDefinition>();
        ExcelTextDatabase table = new ExcelTextDatabase(k_table);
        for (int i = 0; i < table.NumRows; i++)
        {
            DailyChestDefinition def = new DailyChestDefinition();
            def.Day = table.GetInt(i, "Day");
            def.ChestID = table.GetString(i, "Chest");
            Definitions.Add(def);
        }
        Definitions.Sort((a, b) => a.Day.CompareTo(b.Day));
        Debug.Log("[DailyChestDefinition] " + Definitions.Count + " daily chests");
    }
}
