using UnityEngine;

/// <summary>Predefined loot bundles (_Data_LootLists): nothing in this port reads their rows, so loading counts them.</summary>
public static class LootListDefinition
{
    public static void LoadPredefinedBundles()
    {
        Debug.Log("[LootListDefinition] " + new ExcelTextDatabase("_Data_LootLists").NumRows + " bundle rows");
    }
}
