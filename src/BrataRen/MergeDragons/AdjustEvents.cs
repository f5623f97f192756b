using UnityEngine;

namespace BrataRen.MergeDragons
{
	/// <summary>
	/// Attribution events (launch, first home unlocked), logged and sent to the analytics back end.
	/// </summary>
	public static class AdjustEvents
	{
		private const string k_channel = "Adjust";

		public static void OnLaunch()
		{
			send("launch");
		}

		public static void OnHomeUnlock()
		{
			send("home_unlock");
		}

		private static void send(string i_eventName)
		{
			Debug.Log("[Analytics] " + k_channel + " " + i_eventName);
			AnalyticsServer.Send(k_channel, i_eventName, null);
		}
	}
}
