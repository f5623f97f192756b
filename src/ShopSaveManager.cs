using System;
using BrataRen.MergeDragons;

/// <summary>
/// What the player has bought in the shop and which shop items they have seen, kept in the local DB.
/// </summary>
public static class ShopSaveManager
{
	private const string k_key_EventTimedOfferPurchased = "EventTimedOfferPurchased_";
	private const string k_key_ShopItemSeen = "ShopItemSeen_";
	private const string k_key_ShopItemBought = "ShopItemBought_";
	private const string k_key_TimedShopItemStart = "TimedShopItemStart_";

	/// <summary>
	/// i_uniqueEventId names one event's timed offer (GGEventManager.GetUniqueEventIdForTimedOffer).
	/// </summary>
	public static bool DidPurchaseEventTimedOffer(string i_uniqueEventId)
	{
		return GGServices.GetDB().GetBool(k_key_EventTimedOfferPurchased + i_uniqueEventId, false);
	}

	public static void SetEventTimedOfferPurchased(string i_uniqueEventId)
	{
		GGServices.GetDB().SetBool(k_key_EventTimedOfferPurchased + i_uniqueEventId, true);
	}

	public static bool IsShopItemSeen(string i_object)
	{
		return GGServices.GetDB().GetBool(k_key_ShopItemSeen + i_object, false);
	}

	public static void SetShopItemSeen(string i_object)
	{
		GGServices.GetDB().SetBool(k_key_ShopItemSeen + i_object, true);
	}

	public static void AddShopItemBought(string i_object)
	{
		GGServices.GetDB().SetInt(k_key_ShopItemBought + i_object, GGServices.GetDB().GetInt(k_key_ShopItemBought + i_object) + 1);
	}

	/// <summary>
	/// A timed item is offered while fewer than its quantity are bought and its hours, counted from
	/// when it was first offered (server-corrected UTC), are not over.
	/// </summary>
	public static bool IsTimedShopItemOffered(TimedShopMenu_ItemDefinition i_item)
	{
		long now = DateTime.UtcNow.AddSeconds(GGServices.GetTimerService().RemoteLocalTimeDelta).Ticks;
		if (!GGServices.GetDB().HasKey(k_key_TimedShopItemStart + i_item.Object))
		{
			GGServices.GetDB().SetString(k_key_TimedShopItemStart + i_item.Object, now.ToString());
		}
		return GGServices.GetDB().GetInt(k_key_ShopItemBought + i_item.Object) < i_item.Quantity
			&& now < long.Parse(GGServices.GetDB().GetString(k_key_TimedShopItemStart + i_item.Object)) + TimeSpan.TicksPerHour * i_item.DurationHours;
	}
}
