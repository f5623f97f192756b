using System.Collections.Generic;
using UnityEngine;

/// <summary>The enemies (_Data_Enemies).</summary>
public class EnemyDefinition
{
    public static Dictionary<string, EnemyDefinition> Definitions = new Dictionary<string, EnemyDefinition>();

    public string ID;
    public int Health;
    public float Speed;

    public static void LoadEnemyDefs()
    {
        Definitions = new Dictionary<string, EnemyDefinition>();
        ExcelTextDatabase table = new ExcelTextDatabase("_Data_Enemies");
        for (int i = 0; i < table.NumRows; i++)
        {
            EnemyDefinition def = new EnemyDefinition() { ID = table.GetString(i, "ID"), Health = table.GetInt(i, "Health"), Speed = table.GetFloat(i, "Speed") };
            Definitions[def.ID] = def;
        }
        Debug.Log("[EnemyDefinition] " + Definitions.Count + " enemies");
    }
}
