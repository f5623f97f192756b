using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the camp's build menu sells, read from the _Data_BuildMenu table: the object, its price
/// and the currency it is paid in, in menu order.
/// </summary>
public class BuildMenu_ItemDefinition
{
    public const string k_table = "_Data_BuildMenu";

    public static List<BuildMenu_ItemDefinition> Definitions = new List<BuildMenu_ItemDefinition>();

    public string ObjectID;
    public int Cost;
    public CurrencyID Currency;

    public static void Init_LoadDefinitions()
    {
        Definitions = new List<BuildMenu_ItemDefinition>();
        ExcelTextDatabase table = new ExcelTextDatabase(k_table);
        for (int i = 0; i < table.NumRows; i++)
        {
            BuildMenu_ItemDefinition def = new BuildMenu_ItemDefinition();
            def.ObjectID = table.GetString(i, "Object");
            def.Cost = table.GetInt(i, "Cost");
            def.Currency = Globals.GetEnumValue<CurrencyID>(table.GetString(i, "Currency"));
            Definitions.Add(def);
        }
        Debug.Log("[BuildMenu_ItemDefinition] " + Definitions.Count + " build menu items");
    }
}
