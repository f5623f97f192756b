/*
 * Moves the start-up load bar forward: each step adds the fixed increment times its step count,
 * pushes the value to the loader display and logs it as a whole percent. Clean-up forces the bar
 * full.
 */
using UnityEngine;

/// <summary>Start-up load progress: each step adds Game.k_loadProgressInc times its share, shown and logged.</summary>
public static class LoadScript
{
    public static void IncLoadProgress(LoadScriptID id, float steps = 1f)
    {
        // The cap keeps extra steps from overshooting: at 0.9 with an increment of 0.05 and 2.5
        // steps, the bar becomes 1, not 1.025.
        Game.Instance.m_loadProgress = Mathf.Min(1f, Game.Instance.m_loadProgress + Game.k_loadProgressInc * steps);
        GameLoader.Instance.SetProgress(Game.Instance.m_loadProgress);
        Debug.Log("[Load] " + id + " " + Mathf.FloorToInt(Game.Instance.m_loadProgress * 100f) + "%");
    }

    public static void CleanUpAfterLoad()
    {
        Game.Instance.m_loadProgress = 1f;
        GameLoader.Instance.SetProgress(1f);
        Debug.Log("[Load] All game data loaded");
    }
}
