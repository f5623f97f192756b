using UnityEngine;

/// <summary>The cheers shown over the board (_Data_Shouts): nothing in this port reads their rows, so loading counts them.</summary>
public static class Shouts
{
    public static void LoadShouts()
    {
        Debug.Log("[Shouts] " + new ExcelTextDatabase("_Data_Shouts").NumRows + " shouts");
    }
}
