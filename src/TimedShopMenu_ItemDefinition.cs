using System.Collections.Generic;
using UnityEngine;

/// <summary>Timed shop offers (_Data_TimedShopMenu): object, gem price, quantity, hours on sale.</summary>
public class TimedShopMenu_ItemDefinition
{
    public static Dictionary<string, TimedShopMenu_ItemDefinition> Definitions = new Dictionary<string, TimedShopMenu_ItemDefinition>();

    public string ID;
    public string ObjectID;
    public int Cost;
    public int Quantity;
    public int DurationHours;

    public static void Init_LoadDefinitions()
    {
        Definitions = new Dictionary<string, TimedShopMenu_ItemDefinition>();
        ExcelTextDatabase table = new ExcelTextDatabase("_Data_TimedShopMenu");
        for (int i = 0; i < table.NumRows; i++)
        {
            TimedShopMenu_ItemDefinition def = new TimedShopMenu_ItemDefinition() { ID = table.GetString(i, "ID"), ObjectID = table.GetString(i, "Object"), Cost = table.GetInt(i, "Cost"), Quantity = table.GetInt(i, "Quantity"), DurationHours = table.GetInt(i, "DurationHours") };
            Definitions[def.ID] = def;
        }
        Debug.Log("[TimedShopMenu_ItemDefinition] " + Definitions.Count + " timed offers");
    }
}
