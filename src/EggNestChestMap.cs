using System.Collections.Generic;
using UnityEngine;

/// <summary>The chest each dragon egg turns into in a nest (_Data_EggNestChestMap).</summary>
public static class EggNestChestMap
{
    public static Dictionary<string, string> ChestForEgg = new Dictionary<string, string>();

    public static void Load()
    {
        ChestForEgg = new Dictionary<string, string>();
        ExcelTextDatabase table = new ExcelTextDatabase("_Data_EggNestChestMap");
        for (int i = 0; i < table.NumRows; i++)
        {
            ChestForEgg[table.GetString(i, "Egg")] = table.GetString(i, "Chest");
        }
        Debug.Log("[EggNestChestMap] " + ChestForEgg.Count + " eggs");
    }
}
