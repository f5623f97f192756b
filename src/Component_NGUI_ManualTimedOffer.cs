using UnityEngine;

/// <summary>
/// HUD button of a timed bundle offer; it shows while an offer is running and opens it.
/// </summary>
public class Component_NGUI_ManualTimedOffer : MonoBehaviour
{
	/// <summary>
	/// The running offer, null when there is none.
	/// </summary>
	public static BundleData CurrentOffer = null;

	/// <summary>
	/// When the running offer ends: the moment it was fetched plus its seconds remaining.
	/// </summary>
	public static System.DateTime CurrentOfferEnd;

	public GameObject m_button;

	public void Init()
	{
		m_button.SetActive(CurrentOffer != null && CurrentOfferEnd > System.DateTime.UtcNow);
	}

	public void OnPressed()
	{
		CurrentOffer.secondsRemaining = (int)System.Math.Round((CurrentOfferEnd - System.DateTime.UtcNow).TotalSeconds);
		if (Game.InWorld)
		{
			Singleton<WorldMap_UIEventHandler>.Instance.ShowTimedBundle(CurrentOffer);
		}
		else
		{
			Singleton<InLevel_UIEventHandler>.Instance.ShowTimedBundle(CurrentOffer);
		}
	}
}
