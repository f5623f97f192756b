using UnityEngine;

/// <summary>
/// Progress of the start-up data load: each finished step adds Game.k_loadProgressInc (times the
/// step's share) to Game.m_loadProgress, shows it on the loading screen and logs it.
/// </summary>
public static class LoadScript
{
    public static void IncLoadProgress(LoadScriptID id, float steps = 1f)
    {
        Game.Instance.m_loadProgress = Mathf.Min(1f, Game.Instance.m_loadProgress + Game.k_loadProgressInc * steps);
        GameLoader.Instance.SetProgress(Game.Instance.m_loadProgress);
        Debug.Log("[Load] " + id + " " + Mathf.FloorToInt(Game.Instance.m_loadProgress * 100f) + "%");
    }

    /// <summary>
    /// Called once all data is loaded: the bar is full.
    /// </summary>
    public static void CleanUpAfterLoad()
    {
        Game.Instance.m_loadProgress = 1f;
        GameLoader.Instance.SetProgress(1f);
        Debug.Log("[Load] All game data loaded");
    }
}
