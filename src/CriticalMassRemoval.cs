/// <summary>Removes objects after a critical-mass merge; no merge does that in this port, so a scene change leaves nothing queued.</summary>
public static class CriticalMassRemoval
{
    public static void SceneChangeCleanup()
    {
    }
}
