using System.Collections.Generic;
using UnityEngine;

/// <summary>Enemy scenarios (_Data_EnemyScenarios): which enemy, how many, seconds apart.</summary>
public class EnemyScenarioDefinition
{
    public static Dictionary<string, EnemyScenarioDefinition> Definitions = new Dictionary<string, EnemyScenarioDefinition>();

    public string ID;
    public string EnemyID;
    public int Count;
    public float SpawnIntervalSeconds;

    public static void LoadEnemyScenarioDefs()
    {
        Definitions = new Dictionary<string, EnemyScenarioDefinition>();
        ExcelTextDatabase table = new ExcelTextDatabase("_Data_EnemyScenarios");
        for (int i = 0; i < table.NumRows; i++)
        {
            EnemyScenarioDefinition def = new EnemyScenarioDefinition() { ID = table.GetString(i, "ID"), EnemyID = table.GetString(i, "Enemy"), Count = table.GetInt(i, "Count"), SpawnIntervalSeconds = table.GetFloat(i, "SpawnIntervalSeconds") };
            Definitions[def.ID] = def;
        }
        Debug.Log("[EnemyScenarioDefinition] " + Definitions.Count + " enemy scenarios");
    }
}
