using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Timed shop offers, read from the _Data_TimedShopMenu table: the object, its price in gems, how
/// many are for sale and for how many hours the offer runs.
/// </summary>
public class TimedShopMenu_ItemDefinition
{
    public const string k_table = "_Data_TimedShopMenu";

    public static Dictionary<string, TimedShopMenu_ItemDefinition> Definitions = new Dictionary<string, TimedShopMenu_ItemDefinition>();

    public string ID;
    public string ObjectID;
    public int Cost;
    public int Quantity;
    public int DurationHours;

    public static void Init_LoadDefinitions()
    {
        Definitions = new Dictionary<string, TimedShopMenu_ItemDefinition>();
        ExcelTextDatabase table = new ExcelTextDatabase(k_table);
        for (int i = 0; i < table.NumRows; i++)
        {
            TimedShopMenu_ItemDefinition def = new TimedShopMenu_ItemDefinition();
            def.ID = table.GetString(i, "ID");
            def.ObjectID = table.GetString(i, "Object");
            def.Cost = table.GetInt(i, "Cost");
            def.Quantity = table.GetInt(i, "Quantity");
            def.DurationHours = table.GetInt(i, "DurationHours");
            Definitions[def.ID] = def;
        }
        Debug.Log("[TimedShopMenu_ItemDefinition] " + Definitions.Count + " timed shop offers");
    }
}
