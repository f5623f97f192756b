using UnityEngine;

/// <summary>
/// Dialog offering a timed bundle.
/// </summary>
public class Modal_TimedBundle : MonoBehaviour
{
	public UILabel m_itemsLabel;
	public UILabel m_timeRemainingLabel;

	private BundleData m_bundle;

	public void Show(BundleData bundleData)
	{
		m_bundle = bundleData;
		m_itemsLabel.text = string.Join(", ", bundleData.itemIds);
		m_timeRemainingLabel.text = BrataRen.MergeDragons.GGEventDefinition.FormatTimeSpan(System.TimeSpan.FromSeconds(bundleData.secondsRemaining));
		gameObject.SetActive(true);
		Debug.Log("[Modal] TimedBundle: " + bundleData.id + " (" + m_itemsLabel.text + "), " + bundleData.secondsRemaining + "s left: " + m_timeRemainingLabel.text);
	}

	public void ClosePressed()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// The buy asks the store for the bundle's product; once paid, its items go to the camp.
	/// </summary>
	public void BuyPressed()
	{
		if (Billing.Purchase(m_bundle.productId))
		{
			m_bundle.itemIds.ForEach(SaveLoad.AddItemToSavedBringHomeRewards);
			gameObject.SetActive(false);
		}
	}
}
