using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Which chest a dragon egg turns into when it hatches in a nest, read from the
/// _Data_EggNestChestMap table.
/// </summary>
public static class EggNestChestMap
{
    public const string k_table = "_Data_EggNestChestMap";

    public static Dictionary<string, string> ChestForEgg = new Dictionary<string, string>();

    public static void Load()
    {
        ChestForEgg = new Dictionary<string, string>();
        ExcelTextDatabase table = new ExcelTextDatabase(k_table);
        for (int i = 0; i < table.NumRows; i++)
        {
            ChestForEgg[table.GetString(i, "Egg")] = table.GetString(i, "Chest");
        }
        Debug.Log("[EggNestChestMap] " + ChestForEgg.Count + " eggs mapped");
    }
}
