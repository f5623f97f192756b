// Stand-in for the platform app store (in-app purchases), in memory: a purchase fails (not paid) unless a
// test's own call to SetPurchase paid for that product; a paid product is owned from then on.
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class AppStore
{
	private static readonly HashSet<string> s_paidProducts = new HashSet<string>();
	private static readonly List<string> s_ownedProducts = new List<string>();
	private static bool s_initialized;

	public static void Reset()
	{
		s_paidProducts.Clear();
		s_ownedProducts.Clear();
		s_initialized = false;
	}

	// Test-only: the player pays for i_productId, so its next Purchase goes through.
	public static void SetPurchase(string i_productId)
	{
		s_paidProducts.Add(i_productId);
	}

	// Connects the app to the store; {"success":true}.
	public static string Initialize()
	{
		s_initialized = true;
		return new JObject { { "success", true } }.ToString(Formatting.None);
	}

	// {"productId","status":"purchased"}, or "status":"failed" with "error":"not_paid" or "not_initialized".
	public static string Purchase(string i_productId)
	{
		JObject result = new JObject { { "productId", i_productId } };
		if (!s_initialized)
		{
			result["status"] = "failed";
			result["error"] = "not_initialized";
		}
		else if (s_paidProducts.Remove(i_productId))
		{
			s_ownedProducts.Add(i_productId);
			result["status"] = "purchased";
		}
		else
		{
			result["status"] = "failed";
			result["error"] = "not_paid";
		}
		return result.ToString(Formatting.None);
	}

	// JSON array of the product ids bought so far (for restoring purchases).
	public static string GetPurchases()
	{
		return JsonConvert.SerializeObject(s_ownedProducts.ToArray());
	}
}
