using BrataRen.MergeDragons;
using UnityEngine;

/// <summary>
/// Dialog of the live event's timed offer: a gem pack for the event, at its store price.
/// </summary>
public class Component_NGUI_ModalEventTimedOffer : MonoBehaviour
{
	public UILabel m_costLabel;

	private PremiumCurrencyPackDefinition m_offer;

	public void Show(PremiumCurrencyPackDefinition offer, string resourceId, string localizedCost)
	{
		m_offer = offer;
		m_costLabel.text = localizedCost;
		gameObject.SetActive(true);
		Debug.Log("[Modal] EventTimedOffer: " + offer.ProductID + " (" + offer.Gems + " gems) for " + localizedCost + ", event currency " + resourceId);
	}

	/// <summary>
	/// Paid, the offer's gems are credited and the offer is bought for this run of the event, so its button goes.
	/// </summary>
	public void BuyPressed()
	{
		if (Billing.Purchase(m_offer.ProductID))
		{
			Currencies.Credit(CurrencyID.Premium, m_offer.Gems, EnumEconEarnType.STORE_PURCHASE, null, null, null);
			GGSaveLoad.SavePlayerData(SaveData_PlayerData.GetSaveDataObject());
			ShopSaveManager.SetEventTimedOfferPurchased(GGEventManager.Instance.GetUniqueEventIdForTimedOffer());
			ClosePressed();
			Singleton<InLevel_UIEventHandler>.Instance.UpdateTimedEventOfferButton(Game.InAHomeArea, Game.Instance.CurrentLevel.Data.IsEventLevel_Type1_ResourceCollection);
		}
	}

	public void ClosePressed()
	{
		gameObject.SetActive(false);
	}
}
