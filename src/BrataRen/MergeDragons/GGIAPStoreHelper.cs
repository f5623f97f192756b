using Newtonsoft.Json.Linq;
using UnityEngine;

namespace BrataRen.MergeDragons
{
	/// <summary>
	/// Connects the app to the platform store for in-app purchases.
	/// </summary>
	public static class GGIAPStoreHelper
	{
		public static bool IsInitialized { get; private set; }

		public static void Init()
		{
			IsInitialized = (bool)JObject.Parse(AppStore.Initialize())["success"];
			Debug.Log("[IAP] Store initialized: " + IsInitialized);
		}
	}
}
