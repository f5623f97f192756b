using System.Collections.Generic;
using UnityEngine;

/// <summary>The cheers shown over the board, by category (_Data_Shouts).</summary>
public static class Shouts
{
    public static Dictionary<string, List<string>> ShoutsByCategory = new Dictionary<string, List<string>>();

    public static void LoadShouts()
    {
        ShoutsByCategory = new Dictionary<string, List<string>>();
        ExcelTextDatabase table = new ExcelTextDatabase("_Data_Shouts");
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
