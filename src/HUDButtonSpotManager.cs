/// <summary>
/// Shows the optional HUD buttons that have something to offer and hides them all when the level
/// is won. The discoveries button shows while new discoveries wait to be looked at.
/// </summary>
public class HUDButtonSpotManager : Singleton<HUDButtonSpotManager>
{
    public void UpdateButtonVisibility()
    {
        if (Game.InLevelOrHome && Singleton<InLevel_UIEventHandler>.Exists)
        {
            InLevel_UIEventHandler hud = Singleton<InLevel_UIEventHandler>.Instance;
            if (hud.DiscoveryHudButtonObj != null)
            {
                hud.DiscoveryHudButtonObj.SetActive(Menu_ItemsDiscovered.NewDiscoveryList.Count > 0);
            }
        }
    }

    public void HideAll()
    {
        if (Singleton<InLevel_UIEventHandler>.Exists)
        {
            InLevel_UIEventHandler hud = Singleton<InLevel_UIEventHandler>.Instance;
            if (hud.DiscoveryHudButtonObj != null)
            {
                hud.DiscoveryHudButtonObj.SetActive(false);
            }
            if (hud.DailyPassHudButton != null)
            {
                hud.DailyPassHudButton.SetActive(false);
            }
        }
    }
}
