using UnityEngine;

/// <summary>The chest each dragon egg turns into in a nest (_Data_EggNestChestMap): nothing in this port reads their rows, so loading counts them.</summary>
public static class EggNestChestMap
{
    public static void Load()
    {
        Debug.Log("[EggNestChestMap] " + new ExcelTextDatabase("_Data_EggNestChestMap").NumRows + " eggs");
    }
}
