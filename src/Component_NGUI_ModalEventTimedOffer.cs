using UnityEngine;

/// <summary>
/// Dialog of the live event's timed offer: a gem pack for the event, at its store price.
/// </summary>
public class Component_NGUI_ModalEventTimedOffer : MonoBehaviour
{
	public UILabel m_costLabel;

	public void Show(PremiumCurrencyPackDefinition offer, string resourceId, string localizedCost)
	{
		m_costLabel.text = localizedCost;
		gameObject.SetActive(true);
		Debug.Log("[Modal] EventTimedOffer: " + offer.ProductID + " (" + offer.Gems + " gems) for " + localizedCost + ", event currency " + resourceId);
	}

	public void ClosePressed()
	{
		gameObject.SetActive(false);
	}
}
