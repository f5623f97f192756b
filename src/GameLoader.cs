using UnityEngine;

/// <summary>
/// The loading screen of the first scene: the splash with its progress bar while the game data
/// loads. Once Game reports the data loaded, it loads the world map (once).
/// </summary>
public class GameLoader : Singleton<GameLoader>
{
    public GameObject SplashScreen;
    public UISprite ProgressBar;
    public UILabel LoadingLabel;

    private bool m_worldMapRequested = false;

    public void ShowSplashAndProgressBar()
    {
        SplashScreen.SetActive(true);
        ProgressBar.fillAmount = 0f;
        Debug.Log("[GameLoader] Splash and progress bar shown");
    }

    public void TryShowDebugLoadText(string text)
    {
        LoadingLabel.text = text;
        Debug.Log("[GameLoader] Loading: " + text);
    }

    public void SetProgress(float progress)
    {
        ProgressBar.fillAmount = progress;
    }

    void Update()
    {
        if (!m_worldMapRequested && Game.Instance != null && Game.Instance.m_gameDataLoaded)
        {
            m_worldMapRequested = true;
            Debug.Log("[GameLoader] Game data loaded, loading the world map");
            Game.Instance.Request_LoadWorldMap(false);
        }
    }
}
