using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dragons among the match objects, read from the _Data_Monsters table: each one's prefab and
/// dragon power.
/// </summary>
public class MonsterDefinition
{
    public const string k_table = "_Data_Monsters";

    public static Dictionary<string, MonsterDefinition> Definitions = new Dictionary<string, MonsterDefinition>();

    public string ID;
    public int Power;

    public string PrefabName
    {
        get { return ID; }
    }

    public static void LoadMonsterDefs()
    {
        Definitions = new Dictionary<string, MonsterDefinition>();
        ExcelTextDatabase table = new ExcelTextDatabase(k_table);
        for (int i = 0; i < table.NumRows; i++)
        {
            MonsterDefinition def = new MonsterDefinition();
            def.ID = table.GetString(i, "ID");
            def.Power = table.GetInt(i, "Power");
            Definitions[def.ID] = def;
        }
        Debug.Log("[MonsterDefinition] " + Definitions.Count + " dragon definitions");
    }
}
