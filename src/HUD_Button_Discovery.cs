using UnityEngine;

/// <summary>
/// HUD button that opens the discovery menu; sounds of new discoveries play at it.
/// </summary>
public class HUD_Button_Discovery : MonoBehaviour
{
	// NGUI's press: the menu opens on the first new discovery's chain; that chain's new discoveries are
	// seen, and the button hides once none are left.
	private void OnClick()
	{
		MatchObjectDefinition discovery = Menu_ItemsDiscovered.NewDiscoveryList[0];
		Singleton<InLevel_UIEventHandler>.Instance.DiscoveryMenu.ShowFor(discovery, DiscoveryMenuTypeID.Discovery);
		Menu_ItemsDiscovered.NewDiscoveryList.RemoveAll(d => d.ChainName == discovery.ChainName);
		Singleton<HUDButtonSpotManager>.Instance.UpdateButtonVisibility();
	}
}
