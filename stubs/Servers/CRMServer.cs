// Stand-in for the CRM server (promo codes and gifts sent to players), in memory, JSON in and out; filled
// through AddPromoCode and AddGift. A code (any case) is redeemed once and puts its gifts among the
// player's, "WAITING" until ConsumeGifts turns them "REDEEMED".
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class CRMServer
{
	private class Gift
	{
		public string ID;
		public string Product;
		public int Amount;
		public string Status;
	}

	private static readonly Dictionary<string, JArray> s_promoCodes = new Dictionary<string, JArray>(StringComparer.OrdinalIgnoreCase);
	private static readonly HashSet<string> s_redeemedCodes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
	private static readonly Dictionary<string, List<Gift>> s_gifts = new Dictionary<string, List<Gift>>();
	private static int s_nextGiftId = 1;

	public static void Reset()
	{
		s_promoCodes.Clear();
		s_redeemedCodes.Clear();
		s_gifts.Clear();
		s_nextGiftId = 1;
	}

	// i_giftsJson: [{"Product": string, "Amount": int}, ...].
	public static void AddPromoCode(string i_code, string i_giftsJson)
	{
		s_promoCodes[i_code] = JArray.Parse(i_giftsJson);
		s_redeemedCodes.Remove(i_code);
	}

	// Puts a gift waiting for the player; returns its ID.
	public static string AddGift(string i_playerId, string i_product, int i_amount)
	{
		Gift gift = new Gift { ID = "gift-" + s_nextGiftId++, Product = i_product, Amount = i_amount, Status = "WAITING" };
		giftsOf(i_playerId).Add(gift);
		return gift.ID;
	}

	// The app makes its player known when its CRM service starts.
	public static void RegisterPlayer(string i_playerId)
	{
		giftsOf(i_playerId);
	}

	public static string GetPlayerIds()
	{
		return JsonConvert.SerializeObject(s_gifts.Keys.ToArray());
	}

	// {"success":true,"gifts":[ids]}, or {"success":false,"error":"unknown_code"|"already_redeemed"}.
	public static string RedeemPromoCode(string i_playerId, string i_code)
	{
		if (i_code == null || !s_promoCodes.ContainsKey(i_code))
		{
			return error("unknown_code");
		}
		if (s_redeemedCodes.Contains(i_code))
		{
			return error("already_redeemed");
		}
		s_redeemedCodes.Add(i_code);

		List<string> ids = new List<string>();
		foreach (JToken entry in s_promoCodes[i_code])
		{
			ids.Add(AddGift(i_playerId, (string)entry["Product"], (int)entry["Amount"]));
		}
		return new JObject { { "success", true }, { "gifts", new JArray(ids) } }.ToString(Formatting.None);
	}

	// {"success":true,"gifts":[{"ID","Product","Amount","Status":"WAITING"}, ...]}.
	public static string GetWaitingGifts(string i_playerId)
	{
		List<Gift> waiting = giftsOf(i_playerId).Where(g => g.Status == "WAITING").ToList();
		return new JObject { { "success", true }, { "gifts", JArray.FromObject(waiting) } }.ToString(Formatting.None);
	}

	// Marks the waiting gifts named in i_giftIdsJson (an array of IDs) "REDEEMED"; {"success":true,"consumed":n}.
	public static string ConsumeGifts(string i_playerId, string i_giftIdsJson)
	{
		HashSet<string> ids = new HashSet<string>(JArray.Parse(i_giftIdsJson).Select(t => (string)t));
		int consumed = 0;
		foreach (Gift gift in giftsOf(i_playerId))
		{
			if (gift.Status == "WAITING" && ids.Contains(gift.ID))
			{
				gift.Status = "REDEEMED";
				consumed++;
			}
		}
		return new JObject { { "success", true }, { "consumed", consumed } }.ToString(Formatting.None);
	}

	public static string GetAllGifts(string i_playerId)
	{
		return JsonConvert.SerializeObject(giftsOf(i_playerId));
	}

	private static List<Gift> giftsOf(string i_playerId)
	{
		List<Gift> gifts;
		if (!s_gifts.TryGetValue(i_playerId, out gifts))
		{
			gifts = new List<Gift>();
			s_gifts[i_playerId] = gifts;
		}
		return gifts;
	}

	private static string error(string i_error)
	{
		return new JObject { { "success", false }, { "error", i_error } }.ToString(Formatting.None);
	}
}
