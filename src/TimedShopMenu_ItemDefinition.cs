using UnityEngine;

/// <summary>Timed shop offers (_Data_TimedShopMenu): nothing in this port reads their rows, so loading counts them.</summary>
public class TimedShopMenu_ItemDefinition
{
    public static void Init_LoadDefinitions()
    {
        Debug.Log("[TimedShopMenu_ItemDefinition] " + new ExcelTextDatabase("_Data_TimedShopMenu").NumRows + " timed offers");
    }
}
