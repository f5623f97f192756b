using UnityEngine;

/// <summary>The retention chests, one for each day in a row (_Data_DailyChests): nothing in this port reads their rows, so loading counts them.</summary>
public static class DailyChestDefinition
{
    public static void LoadDailyChestDefinitions()
    {
        Debug.Log("[DailyChestDefinition] " + new ExcelTextDatabase("_Data_DailyChests").NumRows + " daily chests");
    }
}
