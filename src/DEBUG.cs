/// <summary>Debug switches of the map and level debug menus; all off in a normal run.</summary>
public static class DEBUG
{
    public static bool CameraDebugCoordsEnabled;
    public static bool CameraDebugStateEnabled;
    public static bool SkipApplicationPauseEventInEditor;
    public static bool UnlockAllLevels;
}
