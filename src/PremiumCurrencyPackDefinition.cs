/*
 * Reads the gem pack table on first access to Definitions and keeps that list for the rest of the
 * run. The timed event offer lookup searches the list for the first pack of that kind.
 */
using System.Collections.Generic;

/// <summary>Gem packs sold through the store (_Data_PremiumCurrencyPacks, read on first use).</summary>
public class PremiumCurrencyPackDefinition
{
    private static List<PremiumCurrencyPackDefinition> s_definitions;

    public string ProductID;
    public int Gems;
    public string LocalizedCost;
    /// <summary>"Gems", "DailyPass" or "TimedEventOffer".</summary>
    public string Kind;

    public static List<PremiumCurrencyPackDefinition> Definitions
    {
        get
        {
            // A table with no rows still leaves an empty, non-null list, so the table is read only
            // once.
            if (s_definitions == null)
            {
                s_definitions = new List<PremiumCurrencyPackDefinition>();
                ExcelTextDatabase table = new ExcelTextDatabase("_Data_PremiumCurrencyPacks");
                for (int i = 0; i < table.NumRows; i++)
                {
                    s_definitions.Add(new PremiumCurrencyPackDefinition() { ProductID = table.GetString(i, "ProductID"), Gems = table.GetInt(i, "Gems"), LocalizedCost = table.GetString(i, "Price"), Kind = table.GetString(i, "Kind") });
                }
            }
            return s_definitions;
        }
    }

    public static PremiumCurrencyPackDefinition GetTimedEventOffer()
    {
        // Returns null when no pack has that kind.
        return Definitions.Find(def => def.Kind == "TimedEventOffer");
    }
}
