using UnityEngine;

/// <summary>The camp shop's items (_Data_ShopMenu): nothing in this port reads their rows, so loading counts them.</summary>
public class ShopMenu_ItemDefinition
{
    public static void Init_LoadDefinitions()
    {
        Debug.Log("[ShopMenu_ItemDefinition] " + new ExcelTextDatabase("_Data_ShopMenu").NumRows + " shop items");
    }
}
