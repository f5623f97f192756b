// Stand-in for the platform app store (in-app purchases). Static and in memory. A purchase is
// answered "failed" (not paid) unless a test's own call to SetPurchase marked that product paid;
// paid products are owned from then on. Reset() forgets every purchase.
using System.Collections.Generic;
using System.Linq;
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

	/// <summary>
	/// Test-only: the player pays for i_productId, so its next Purchase goes through.
	/// </summary>
	public static void SetPurchase(string i_productId)
	{
		s_paidProducts.Add(i_productId);
	}

	/// <summary>
	/// Connects the app to the store; {"success":true}.
	/// </summary>
	public static string Initialize()
	{
		s_initialized = true;
		return new JObject { { "success", true } }.ToString(Formatting.None);
	}

	/// <summary>
	/// {"productId":id,"status":"purchased"} when the product was paid for, else
	/// {"productId":id,"status":"failed","error":"not_paid"} (or "not_initialized").
	/// </summary>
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

	/// <summary>
	/// JSON array of the product ids bought so far (for restoring purchases).
	/// </summary>
	public static string GetPurchases()
	{
		return JsonConvert.SerializeObject(s_ownedProducts.ToArray());
	}
}
