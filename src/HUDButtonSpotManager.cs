/// <summary>The optional HUD buttons: discoveries shows while new discoveries wait; all hide on a win.</summary>
public class HUDButtonSpotManager : Singleton<HUDButtonSpotManager>
{
    public void UpdateButtonVisibility()
    {
        // The discovery button follows the new-discovery list only in a level or home while the
        // HUD exists; elsewhere the call does nothing.
        if (Game.InLevelOrHome && Singleton<InLevel_UIEventHandler>.Exists)
        {
            InLevel_UIEventHandler hud = Singleton<InLevel_UIEventHandler>.Instance;
            if (hud.DiscoveryHudButtonObj != null)
            {
                // Shown while at least one new discovery waits, and hidden when none do.
                hud.DiscoveryHudButtonObj.SetActive(Menu_ItemsDiscovered.NewDiscoveryList.Count > 0);
            }
        }
    }

    public void HideAll()
    {
        // Unlike the update, hiding works in any game state once the HUD exists, and it also hides
        // the daily pass button.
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
