using System.Collections.Generic;
using UnityEngine;

/// <summary>The camp build menu's items in order (_Data_BuildMenu): object, price, currency.</summary>
public class BuildMenu_ItemDefinition
{
    public static List<BuildMenu_ItemDefinition> Definitions = new List<BuildMenu_ItemDefinition>();

    public string ObjectID;
    public int Cost;
    public CurrencyID Currency;

    public static void Init_LoadDefinitions()
    {
        Definitions = new List<BuildMenu_ItemDefinition>();
        ExcelTextDatabase table = new ExcelTextDatabase("_Data_BuildMenu");
        for (int i = 0; i < table.NumRows; i++)
        {
            Definitions.Add(new BuildMenu_ItemDefinition() { ObjectID = table.GetString(i, "Object"), Cost = table.GetInt(i, "Cost"), Currency = Globals.GetEnumValue<CurrencyID>(table.GetString(i, "Currency")) });
        }
        Debug.Log("[BuildMenu_ItemDefinition] " + Definitions.Count + " build menu items");
    }
}
