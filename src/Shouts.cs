using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shouts: the short cheers shown over the board, by category, read from the _Data_Shouts table.
/// </summary>
public static class Shouts
{
    public const string k_table = "_Data_Shouts";

    public static Dictionary<string, List<string>> ShoutsByCategory = new Dictionary<string, List<string>>();

    public static void LoadShouts()
    {
        ShoutsByCategory = new Dictionary<string, List<string>>();
        ExcelTextDatabase table = new ExcelTextDatabase(k_table);
        for (int i = 0; i < table.NumRows; i++)
        {
            string category = table.GetString(i, "Category");
            if (!ShoutsByCategory.ContainsKey(category))
            {
                ShoutsByCategory.Add(category, new List<string>());
            }
            ShoutsByCategory[category].Add(table.GetString(i, "Text"));
        }
        Debug.Log("[Shouts] " + ShoutsByCategory.Count + " shout categories");
    }
}
