using Newtonsoft.Json.Linq;
using UnityEngine;

namespace BrataRen.MergeDragons
{
	/// <summary>
	/// Connects the app to the platform store for in-app purchases.
	/// </summary>
	public static class GGIAPStoreHelper
	{
		public static void Init()
		{
			Debug.Log("[IAP] Store initialized: " + (bool)JObject.Parse(AppStore.Initialize())["success"]);
		}
	}
}
