using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Projectiles (what dragons and enemies shoot), read from the _Data_Projectiles table.
/// </summary>
public class ProjectileDefinition
{
    public const string k_table = "_Data_Projectiles";

    public static Dictionary<string, ProjectileDefinition> Definitions = new Dictionary<string, ProjectileDefinition>();

    public string ID;
    public float Speed;
    public int Damage;

    public static void LoadProjectileDefinitions()
    {
        Definitions = new Dictionary<string, ProjectileDefinition>();
        ExcelTextDatabase table = new ExcelTextDatabase(k_table);
        for (int i = 0; i < table.NumRows; i++)
        {
            ProjectileDefinition def = new ProjectileDefinition();
            def.ID = table.GetString(i, "ID");
            def.Speed = table.GetFloat(i, "Speed");
            def.Damage = table.GetInt(i, "Damage");
            Definitions[def.ID] = def;
        }
        Debug.Log("[ProjectileDefinition] " + Definitions.Count + " projectile definitions");
    }
}
