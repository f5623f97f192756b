using System.Collections.Generic;
using UnityEngine;

/// <summary>Projectiles (_Data_Projectiles).</summary>
public class ProjectileDefinition
{
    public static Dictionary<string, ProjectileDefinition> Definitions = new Dictionary<string, ProjectileDefinition>();

    public string ID;
    public float Speed;
    public int Damage;

    public static void LoadProjectileDefinitions()
    {
        Definitions = new Dictionary<string, ProjectileDefinition>();
        ExcelTextDatabase table = new ExcelTextDatabase("_Data_Projectiles");
        for (int i = 0; i < table.NumRows; i++)
        {
            ProjectileDefinition def = new ProjectileDefinition() { ID = table.GetString(i, "ID"), Speed = table.GetFloat(i, "Speed"), Damage = table.GetInt(i, "Damage") };
            Definitions[def.ID] = def;
        }
        Debug.Log("[ProjectileDefinition] " + Definitions.Count + " projectiles");
    }
}
