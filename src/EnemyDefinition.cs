using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The enemies (zomblins), read from the _Data_Enemies table.
/// </summary>
public class EnemyDefinition
{
    public const string k_table = "_Data_Enemies";

    public static Dictionary<string, EnemyDefinition> Definitions = new Dictionary<string, EnemyDefinition>();

    public string ID;
    public string Name;
    public int Health;
    public float Speed;

    public static void LoadEnemyDefs()
    {
        Definitions = new Dictionary<string, EnemyDefinition>();
        ExcelTextDatabase table = new ExcelTextDatabase(k_table);
        for (int i = 0; i < table.NumRows; i++)
        {
            EnemyDefinition def = new EnemyDefinition();
            def.ID = table.GetString(i, "ID");
            def.Name = table.GetString(i, "Name");
            def.Health = table.GetInt(i, "Health");
            def.Speed = table.GetFloat(i, "Speed");
            Definitions[def.ID] = def;
        }
        Debug.Log("[EnemyDefinition] " + Definitions.Count + " enemy definitions");
    }
}
