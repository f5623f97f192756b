using UnityEngine;

/// <summary>The camp build menu's items (_Data_BuildMenu): nothing in this port reads their rows, so loading counts them.</summary>
public class BuildMenu_ItemDefinition
{
    public static void Init_LoadDefinitions()
    {
        Debug.Log("[BuildMenu_ItemDefinition] " + new ExcelTextDatabase("_Data_BuildMenu").NumRows + " build menu items");
    }
}
