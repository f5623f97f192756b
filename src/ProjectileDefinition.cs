using UnityEngine;

/// <summary>Projectiles (_Data_Projectiles): nothing in this port reads their rows, so loading counts them.</summary>
public class ProjectileDefinition
{
    public static void LoadProjectileDefinitions()
    {
        Debug.Log("[ProjectileDefinition] " + new ExcelTextDatabase("_Data_Projectiles").NumRows + " projectiles");
    }
}
