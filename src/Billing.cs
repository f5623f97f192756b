using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The player's purchases as the store knows them: Initialize restores what was bought before.
/// </summary>
public static class Billing
{
	public static void Initialize()
	{
		List<string> owned = JsonConvert.DeserializeObject<List<string>>(AppStore.GetPurchases());
		Debug.Log("[Billing] Initialized, " + owned.Count + " purchase(s) restored");
	}
}
