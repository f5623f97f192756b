using UnityEngine;

/// <summary>
/// The in-game developer console. The HUD's console button raises ShowConsoleButtonPressed; the
/// console opens on the next frame it runs and clears the flag.
/// </summary>
public class DeveloperConsole : MonoBehaviour
{
    public static bool ShowConsoleButtonPressed = false;

    public bool IsShowing = false;

    void Update()
    {
        if (ShowConsoleButtonPressed)
        {
            ShowConsoleButtonPressed = false;
            IsShowing = !IsShowing;
            Debug.Log("[DeveloperConsole] " + (IsShowing ? "shown" : "hidden"));
        }
    }
}
