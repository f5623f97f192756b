using BrataRen.MergeDragons;

/// <summary>
/// What the player has bought in the shop, kept in the local DB.
/// </summary>
public static class ShopSaveManager
{
	private const string k_key_EventTimedOfferPurchased = "EventTimedOfferPurchased_";

	/// <summary>
	/// i_uniqueEventId names one event's timed offer (GGEventManager.GetUniqueEventIdForTimedOffer).
	/// </summary>
	public static bool DidPurchaseEventTimedOffer(string i_uniqueEventId)
	{
		return GGServices.GetDB().GetBool(k_key_EventTimedOfferPurchased + i_uniqueEventId, false);
	}
}
