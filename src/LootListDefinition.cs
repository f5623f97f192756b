using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Predefined loot bundles (fixed contents, such as a treasure chest's), read from the
/// _Data_LootLists table: one row per object of a bundle, with how many of it.
/// </summary>
public class LootListDefinition
{
    public const string k_table = "_Data_LootLists";

    public static Dictionary<string, LootListDefinition> PredefinedBundles = new Dictionary<string, LootListDefinition>();

    public string ID;
    /// <summary>
    /// The bundle's objects, one entry per object (an object counted 3 times appears 3 times).
    /// </summary>
    public List<string> ObjectIDs = new List<string>();

    public static void LoadPredefinedBundles()
    {
        PredefinedBundles = new Dictionary<string, LootListDefinition>();
        ExcelTextDatabase table = new ExcelTextDatabase(k_table);
        for (int i = 0; i < table.NumRows; i++)
        {
            string id = table.GetString(i, "Bundle");
            LootListDefinition bundle;
            if (!PredefinedBundles.TryGetValue(id, out bundle))
            {
                bundle = new LootListDefinition();
                bundle.ID = id;
                PredefinedBundles.Add(id, bundle);
            }
            int count = table.GetInt(i, "Count", 1);
            for (int n = 0; n < count; n++)
            {
                bundle.ObjectIDs.Add(table.GetString(i, "Object"));
            }
        }
        Debug.Log("[LootListDefinition] " + PredefinedBundles.Count + " predefined bundles");
    }
}
