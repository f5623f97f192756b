using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Weighted loot tables (what a chest or orb can drop), read from the _Data_LootTables table: one
/// row per object of a table, with its weight.
/// </summary>
public class LootTable
{
    public const string k_table = "_Data_LootTables";

    public static Dictionary<string, LootTable> LootTables = new Dictionary<string, LootTable>();

    public string ID;
    public List<string> ObjectIDs = new List<string>();
    public List<float> Weights = new List<float>();

    public static void LoadLootTables()
    {
        LootTables = new Dictionary<string, LootTable>();
        ExcelTextDatabase table = new ExcelTextDatabase(k_table);
        for (int i = 0; i < table.NumRows; i++)
        {
            string id = table.GetString(i, "Table");
            LootTable lootTable;
            if (!LootTables.TryGetValue(id, out lootTable))
            {
                lootTable = new LootTable();
                lootTable.ID = id;
                LootTables.Add(id, lootTable);
            }
            lootTable.ObjectIDs.Add(table.GetString(i, "Object"));
            lootTable.Weights.Add(table.GetFloat(i, "Weight"));
        }
        Debug.Log("[LootTable] " + LootTables.Count + " loot tables");
    }
}
