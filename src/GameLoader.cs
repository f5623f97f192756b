/*
 * Drives the start scene's loading screen: callers show the splash, set the bar fill and set a
 * text, while each frame polls the game until its data is loaded and then requests the world map
 * once.
 */
using UnityEngine;

/// <summary>The start scene's loading screen; loads the world map once the game data is loaded.</summary>
public class GameLoader : Singleton<GameLoader>
{
    public GameObject SplashScreen;
    public UISprite ProgressBar;
    public UILabel LoadingLabel;

    private bool m_worldMapRequested;

    public void ShowSplashAndProgressBar()
    {
        SplashScreen.SetActive(true);
        ProgressBar.fillAmount = 0f;
        Debug.Log("[GameLoader] Splash and progress bar shown");
    }

    public void TryShowDebugLoadText(string text)
    {
        LoadingLabel.text = text;
    }

    public void SetProgress(float progress)
    {
        ProgressBar.fillAmount = progress;
    }

    void Update()
    {
        // The flag keeps the request to a single call, and the null check covers frames before
        // Game.Instance exists.
        if (!m_worldMapRequested && Game.Instance != null && Game.Instance.m_gameDataLoaded)
        {
            m_worldMapRequested = true;
            Debug.Log("[GameLoader] Game data loaded, loading the world map");
            Game.Instance.Request_LoadWorldMap(false);
        }
    }
}
