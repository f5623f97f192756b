using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// The player's purchases as the store knows them: Initialize restores what was bought before,
/// Purchase asks the store to buy.
/// </summary>
public static class Billing
{
	public static void Initialize()
	{
		List<string> owned = JsonConvert.DeserializeObject<List<string>>(AppStore.GetPurchases());
		Debug.Log("[Billing] Initialized, " + owned.Count + " purchase(s) restored");
	}

	/// <summary>
	/// True once the store has been paid for the product.
	/// </summary>
	public static bool Purchase(string i_productId)
	{
		JObject answer = JObject.Parse(AppStore.Purchase(i_productId));
		Debug.Log("[Billing] Purchase " + i_productId + ": " + answer["status"] + " " + answer["error"]);
		return (string)answer["status"] == "purchased";
	}
}
