using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the camp's shop sells, read from the _Data_ShopMenu table: the object and its price in
/// gems; eggs go to the egg shop, the rest to the shop, in menu order.
/// </summary>
public class ShopMenu_ItemDefinition
{
    public const string k_table = "_Data_ShopMenu";

    public static List<ShopMenu_ItemDefinition> Definitions = new List<ShopMenu_ItemDefinition>();

    public string ObjectID;
    public int Cost;
    public bool IsEgg;

    public static void Init_LoadDefinitions()
    {
        Definitions = new List<ShopMenu_ItemDefinition>();
        ExcelTextDatabase table = new ExcelTextDatabase(k_table);
        for (int i = 0; i < table.NumRows; i++)
        {
            ShopMenu_ItemDefinition def = new ShopMenu_ItemDefinition();
            def.ObjectID = table.GetString(i, "Object");
            def.Cost = table.GetInt(i, "Cost");
            def.IsEgg = table.GetBool(i, "Egg");
            Definitions.Add(def);
        }
        Debug.Log("[ShopMenu_ItemDefinition] " + Definitions.Count + " shop items");
    }
}
