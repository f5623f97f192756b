using UnityEngine;

/// <summary>Weighted loot tables (_Data_LootTables): nothing in this port reads their rows, so loading counts them.</summary>
public class LootTable
{
    public static void LoadLootTables()
    {
        Debug.Log("[LootTable] " + new ExcelTextDatabase("_Data_LootTables").NumRows + " loot table rows");
    }
}
