using UnityEngine;

/// <summary>The developer console; the HUD's console button asks it to open.</summary>
public static class DeveloperConsole
{
    private static bool s_pressed;

    public static bool ShowConsoleButtonPressed
    {
        get { return s_pressed; }
        set
        {
            s_pressed = value;
            Debug.Log("[DeveloperConsole] Console button pressed: " + value);
        }
    }
}
