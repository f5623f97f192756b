/// <summary>
/// Debug switches, set from the debug menus of the map and level HUDs. All off in a normal run.
/// </summary>
public static class DEBUG
{
    public static bool CameraDebugCoordsEnabled = false;
    public static bool CameraDebugStateEnabled = false;
    public static bool SkipApplicationPauseEventInEditor = false;
    public static bool UnlockAllLevels = false;
}
