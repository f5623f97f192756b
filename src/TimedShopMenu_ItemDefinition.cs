using System.Collections.Generic;

/// <summary>Timed shop items (_Data_TimedShopMenu): each sells Quantity times and is offered for
/// DurationHours.</summary>
public class TimedShopMenu_ItemDefinition : ShopMenu_ItemDefinition
{
    public static new List<TimedShopMenu_ItemDefinition> Definitions;

    public int Quantity;
    public int DurationHours;

    public static new void Init_LoadDefinitions()
    {
        Definitions = Load("_Data_TimedShopMenu", (db, row) => new TimedShopMenu_ItemDefinition { Quantity = db.GetInt(row, "Quantity"), DurationHours = db.GetInt(row, "DurationHours") });
    }
}
