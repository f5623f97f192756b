using System.Collections.Generic;
using UnityEngine;

/// <summary>The cinematics' lines in order, "Speaker: text", by cinematic (_Data_Cinematics).</summary>
public static class CinematicsData
{
    public static Dictionary<string, List<string>> Cinematics = new Dictionary<string, List<string>>();

    public static void LoadData()
    {
        Cinematics = new Dictionary<string, List<string>>();
        ExcelTextDatabase table = new ExcelTextDatabase("_Data_Cinematics");
        for (int i = 0; i < table.NumRows; i++)
        {
            string id = table.GetString(i, "ID");
            if (!Cinematics.ContainsKey(id))
            {
                Cinematics.Add(id, new List<string>());
            }
            Cinematics[id].Add(table.GetString(i, "Speaker") + ": " + table.GetString(i, "Text"));
        }
        Debug.Log("[CinematicsData] " + Cinematics.Count + " cinematics");
    }
}
