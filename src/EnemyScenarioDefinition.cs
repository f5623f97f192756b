using UnityEngine;

/// <summary>Enemy scenarios (_Data_EnemyScenarios): nothing in this port reads their rows, so loading counts them.</summary>
public class EnemyScenarioDefinition
{
    public static void LoadEnemyScenarioDefs()
    {
        Debug.Log("[EnemyScenarioDefinition] " + new ExcelTextDatabase("_Data_EnemyScenarios").NumRows + " enemy scenarios");
    }
}
