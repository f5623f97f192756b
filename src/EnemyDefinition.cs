using UnityEngine;

/// <summary>The enemies (_Data_Enemies): nothing in this port reads their rows, so loading counts them.</summary>
public class EnemyDefinition
{
    public static void LoadEnemyDefs()
    {
        Debug.Log("[EnemyDefinition] " + new ExcelTextDatabase("_Data_Enemies").NumRows + " enemies");
    }
}
