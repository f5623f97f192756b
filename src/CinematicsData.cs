using UnityEngine;

/// <summary>The cinematics' lines (_Data_Cinematics): nothing in this port reads their rows, so loading counts them.</summary>
public static class CinematicsData
{
    public static void LoadData()
    {
        Debug.Log("[CinematicsData] " + new ExcelTextDatabase("_Data_Cinematics").NumRows + " cinematic lines");
    }
}
