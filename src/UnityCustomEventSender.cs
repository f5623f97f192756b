using UnityEngine;

/// <summary>
/// Custom app lifecycle events, logged and sent to the analytics back end.
/// </summary>
public static class UnityCustomEventSender
{
	private const string k_channel = "UnityAnalytics";

	/// <summary>
	/// The app came back from the background.
	/// </summary>
	public static void Application_UnSuspended()
	{
		Debug.Log("[Analytics] " + k_channel + " application_unsuspended");
		AnalyticsServer.Send(k_channel, "application_unsuspended", null);
	}
}
