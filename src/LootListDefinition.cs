using System.Collections.Generic;
using UnityEngine;

/// <summary>Predefined loot bundles (_Data_LootLists): each bundle's objects, one entry per object.</summary>
public static class LootListDefinition
{
    public static Dictionary<string, List<string>> PredefinedBundles = new Dictionary<string, List<string>>();

    public static void LoadPredefinedBundles()
    {
        PredefinedBundles = new Dictionary<string, List<string>>();
        ExcelTextDatabase table = new ExcelTextDatabase("_Data_LootLists");
        for (int i = 0; i < table.NumRows; i++)
        {
            string id = table.GetString(i, "Bundle");
            if (!PredefinedBundles.ContainsKey(id))
            {
                PredefinedBundles.Add(id, new List<string>());
            }
            for (int n = table.GetInt(i, "Count", 1); n > 0; n--)
            {
                PredefinedBundles[id].Add(table.GetString(i, "Object"));
            }
        }
        Debug.Log("[LootListDefinition] " + PredefinedBundles.Count + " bundles");
    }
}
