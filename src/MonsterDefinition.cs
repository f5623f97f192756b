/*
 * Rebuilds the dragon table on each load, keyed by the prefab name from the ID column, with each
 * dragon's power. Monster and MatchObjectDefinition look dragons up by that key.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>The dragons among the match objects (_Data_Monsters), keyed by prefab name.</summary>
public class MonsterDefinition
{
    public static Dictionary<string, MonsterDefinition> Definitions = new Dictionary<string, MonsterDefinition>();

    public string PrefabName;
    public int Power;

    public static void LoadMonsterDefs()
    {
        Definitions = new Dictionary<string, MonsterDefinition>();
        ExcelTextDatabase table = new ExcelTextDatabase("_Data_Monsters");
        for (int i = 0; i < table.NumRows; i++)
        {
            MonsterDefinition def = new MonsterDefinition() { PrefabName = table.GetString(i, "ID"), Power = table.GetInt(i, "Power") };
            // A repeated ID keeps the last row.
            Definitions[def.PrefabName] = def;
        }
        Debug.Log("[MonsterDefinition] " + Definitions.Count + " dragons");
    }
}
