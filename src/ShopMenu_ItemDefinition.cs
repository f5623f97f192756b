using System.Collections.Generic;
using UnityEngine;

/// <summary>The camp shop's items in order (_Data_ShopMenu): object, gem price, egg shop or not.</summary>
public class ShopMenu_ItemDefinition
{
    public static List<ShopMenu_ItemDefinition> Definitions = new List<ShopMenu_ItemDefinition>();

    public string ObjectID;
    public int Cost;
    public bool IsEgg;

    public static void Init_LoadDefinitions()
    {
        Definitions = new List<ShopMenu_ItemDefinition>();
        ExcelTextDatabase table = new ExcelTextDatabase("_Data_ShopMenu");
        for (int i = 0; i < table.NumRows; i++)
        {
            Definitions.Add(new ShopMenu_ItemDefinition() { ObjectID = table.GetString(i, "Object"), Cost = table.GetInt(i, "Cost"), IsEgg = table.GetBool(i, "Egg") });
        }
        Debug.Log("[ShopMenu_ItemDefinition] " + Definitions.Count + " shop items");
    }
}
