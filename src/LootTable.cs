using System.Collections.Generic;
using UnityEngine;

/// <summary>Weighted loot tables (_Data_LootTables): per table, each object with its weight.</summary>
public class LootTable
{
    public static Dictionary<string, LootTable> LootTables = new Dictionary<string, LootTable>();

    public List<string> ObjectIDs = new List<string>();
    public List<float> Weights = new List<float>();

    public static void LoadLootTables()
    {
        LootTables = new Dictionary<string, LootTable>();
        ExcelTextDatabase table = new ExcelTextDatabase("_Data_LootTables");
        for (int i = 0; i < table.NumRows; i++)
        {
            string id = table.GetString(i, "Table");
            if (!LootTables.ContainsKey(id))
            {
                LootTables.Add(id, new LootTable());
            }
            LootTables[id].ObjectIDs.Add(table.GetString(i, "Object"));
            LootTables[id].Weights.Add(table.GetFloat(i, "Weight"));
        }
        Debug.Log("[LootTable] " + LootTables.Count + " loot tables");
    }
}
