using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The gem packs sold through the store, read from the _Data_PremiumCurrencyPacks table on first
/// use: the store product ID, the gems it gives, its price text, and its kind (a plain pack, the
/// daily gem pass subscription, or the live event's timed offer).
/// </summary>
public class PremiumCurrencyPackDefinition
{
    public const string k_table = "_Data_PremiumCurrencyPacks";

    private static List<PremiumCurrencyPackDefinition> s_definitions;

    public string ProductID;
    public int Gems;
    public string LocalizedCost;
    public bool IsSubscription;
    public bool IsTimedEventOffer;

    public static List<PremiumCurrencyPackDefinition> Definitions
    {
        get
        {
            if (s_definitions == null)
            {
                LoadDefinitions();
            }
            return s_definitions;
        }
    }

    public static PremiumCurrencyPackDefinition GetTimedEventOffer()
    {
        return Definitions.Find(def => def.IsTimedEventOffer);
    }

    private static void LoadDefinitions()
    {
        s_definitions = new List<PremiumCurrencyPackDefinition>();
        ExcelTextDatabase table = new ExcelTextDatabase(k_table);
        for (int i = 0; i < table.NumRows; i++)
        {
            PremiumCurrencyPackDefinition def = new PremiumCurrencyPackDefinition();
            def.ProductID = table.GetString(i, "ProductID");
            def.Gems = table.GetInt(i, "Gems");
            def.LocalizedCost = table.GetString(i, "Price");
            string kind = table.GetString(i, "Kind");
            def.IsSubscription = kind == "DailyPass";
            def.IsTimedEventOffer = kind == "TimedEventOffer";
            s_definitions.Add(def);
        }
        Debug.Log("[PremiumCurrencyPackDefinition] " + s_definitions.Count + " gem packs");
    }
}
