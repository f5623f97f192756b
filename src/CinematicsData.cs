using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The cinematics' lines, read from the _Data_Cinematics table: per cinematic, its lines in step
/// order, each "Speaker: text".
/// </summary>
public class CinematicsData
{
    public const string k_table = "_Data_Cinematics";

    public static Dictionary<string, CinematicsData> Cinematics = new Dictionary<string, CinematicsData>();

    public string ID;
    public List<string> Lines = new List<string>();

    public static void LoadData()
    {
        Cinematics = new Dictionary<string, CinematicsData>();
        ExcelTextDatabase table = new ExcelTextDatabase(k_table);
        for (int i = 0; i < table.NumRows; i++)
        {
            string id = table.GetString(i, "ID");
            CinematicsData cinematic;
            if (!Cinematics.TryGetValue(id, out cinematic))
            {
                cinematic = new CinematicsData();
                cinematic.ID = id;
                Cinematics.Add(id, cinematic);
            }
            cinematic.Lines.Add(table.GetString(i, "Speaker") + ": " + table.GetString(i, "Text"));
        }
        Debug.Log("[CinematicsData] " + Cinematics.Count + " cinematics");
    }
}
