/*
 * Shows the rating dialog and keeps the world map's count of open modals in step: Show adds one,
 * and each of the three buttons removes one through Close.
 */
using UnityEngine;

/// <summary>
/// World map dialog asking for an app store rating.
/// </summary>
public class Component_NGUI_ModalRateApp : MonoBehaviour
{
	public void Show()
	{
		gameObject.SetActive(true);
		Game.NumModalsShowingOnWorldMap++;
		Debug.Log("[Modal] RateApp");
	}

	public void RatePressed()
	{
		Close();
		UniRate.Instance.OpenRatePage();
	}

	public void DeclinePressed()
	{
		Close();
		((MonoBehaviour)UniRate.Instance).SendMessage("UniRateUserDeclinedPrompt");
		Singleton<WorldMap_UIEventHandler>.Instance.UpdateRateButtonState();
	}

	public void ClosePressed()
	{
		Close();
	}

	private void Close()
	{
		gameObject.SetActive(false);
		// The guard keeps the count from going below zero.
		if (Game.NumModalsShowingOnWorldMap > 0)
		{
			Game.NumModalsShowingOnWorldMap--;
		}
	}
}
