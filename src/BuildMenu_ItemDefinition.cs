/*
 * Holds the build menu items as shop item definitions; Definitions stays null until
 * Init_LoadDefinitions runs.
 */
using System.Collections.Generic;

/// <summary>The camp build menu's items (_Data_BuildMenu).</summary>
public class BuildMenu_ItemDefinition
{
    public static List<ShopMenu_ItemDefinition> Definitions;

    public static void Init_LoadDefinitions()
    {
        Definitions = ShopMenu_ItemDefinition.Load("_Data_BuildMenu", (db, row) => new ShopMenu_ItemDefinition());
    }
}
