using System;
using System.Collections.Generic;

/// <summary>An item of the camp shop's tabs: the object it makes and its price. Definitions holds the
/// shop and egg items of _Data_ShopMenu.</summary>
public class ShopMenu_ItemDefinition
{
    public static List<ShopMenu_ItemDefinition> Definitions;

    public string Object;
    public int Cost;
    public CurrencyID Currency;
    public bool Egg;

    public static void Init_LoadDefinitions()
    {
        Definitions = Load("_Data_ShopMenu", (db, row) => new ShopMenu_ItemDefinition());
    }

    /// <summary>The table's rows as items made by i_make, with Object, Cost, Currency and Egg read.</summary>
    public static List<T> Load<T>(string i_table, Func<ExcelTextDatabase, int, T> i_make) where T : ShopMenu_ItemDefinition
    {
        ExcelTextDatabase db = new ExcelTextDatabase(i_table);
        List<T> items = new List<T>();
        for (int row = 0; row < db.NumRows; row++)
        {
            T item = i_make(db, row);
            item.Object = db.GetString(row, "Object");
            item.Cost = db.GetInt(row, "Cost");
            item.Currency = (CurrencyID)Enum.Parse(typeof(CurrencyID), db.GetString(row, "Currency"));
            item.Egg = db.GetBool(row, "Egg");
            items.Add(item);
        }
        return items;
    }
}
