using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The player's purchases as the store knows them: Initialize restores what was bought before.
/// </summary>
public static class Billing
{
	private static List<string> s_ownedProductIds = new List<string>();

	public static IList<string> OwnedProductIds
	{
		get { return s_ownedProductIds.AsReadOnly(); }
	}

	public static void Initialize()
	{
		s_ownedProductIds = JsonConvert.DeserializeObject<List<string>>(AppStore.GetPurchases());
		Debug.Log("[Billing] Initialized, " + s_ownedProductIds.Count + " purchase(s) restored");
	}
}
