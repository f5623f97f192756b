using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Enemy scenarios, read from the _Data_EnemyScenarios table: which enemy comes, how many, and how
/// many seconds apart.
/// </summary>
public class EnemyScenarioDefinition
{
    public const string k_table = "_Data_EnemyScenarios";

    public static Dictionary<string, EnemyScenarioDefinition> Definitions = new Dictionary<string, EnemyScenarioDefinition>();

    public string ID;
    public string EnemyID;
    public int Count;
    public float SpawnIntervalSeconds;

    public static void LoadEnemyScenarioDefs()
    {
        Definitions = new Dictionary<string, EnemyScenarioDefinition>();
        ExcelTextDatabase table = new ExcelTextDatabase(k_table);
        for (int i = 0; i < table.NumRows; i++)
        {
            EnemyScenarioDefinition def = new EnemyScenarioDefinition();
            def.ID = table.GetString(i, "ID");
            def.EnemyID = table.GetString(i, "Enemy");
            def.Count = table.GetInt(i, "Count");
            def.SpawnIntervalSeconds = table.GetFloat(i, "SpawnIntervalSeconds");
            Definitions[def.ID] = def;
        }
        Debug.Log("[EnemyScenarioDefinition] " + Definitions.Count + " enemy scenarios");
    }
}
