using System.Collections.Generic;

/// <summary>
/// Objects queued to vanish from the board once a critical mass of them is merged away. The queue
/// belongs to the board of the scene being played.
/// </summary>
public static class CriticalMassRemoval
{
    static readonly List<DrawnObject> s_pending = new List<DrawnObject>();

    public static void SceneChangeCleanup()
    {
        s_pending.Clear();
    }
}
