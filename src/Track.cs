/*
 * Each public method names an analytics event and packs its parameters into an anonymous object.
 * send turns that object into JSON with Newtonsoft, logs the line and passes the fixed Track
 * channel, the event name and the JSON string to AnalyticsServer.
 */
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Tracking events (level loads, rating prompt answers, settings, rating errors), logged and sent
/// to the analytics back end.
/// </summary>
public static class Track
{
	private const string k_channel = "Track";

	public static void LevelLoadSuccessful(string i_levelId)
	{
		send("level_load_successful", new { level_id = i_levelId });
	}

	public static void ErrorLoadingLevel(string i_levelId)
	{
		send("error_loading_level", new { level_id = i_levelId });
	}

	/// <summary>
	/// Both pre-rating answers share one event name and differ only in the answer field.
	/// </summary>
	public static void PreRatingPopup_LoveIt()
	{
		send("prerating_popup", new { answer = "love_it" });
	}

	public static void PreRatingPopup_Meh()
	{
		send("prerating_popup", new { answer = "meh" });
	}

	public static void SettingChanged(string i_setting, bool i_isOn)
	{
		send("setting_changed", new { setting = i_setting, on = i_isOn });
	}

	public static void UnirateError(string i_error)
	{
		send("unirate_error", new { error = i_error });
	}

	private static void send(string i_eventName, object i_parameters)
	{
		// The anonymous type's property names become the JSON keys, e.g. SettingChanged("music",
		// true) gives {"setting":"music","on":true}.
		string parameters = JsonConvert.SerializeObject(i_parameters);
		Debug.Log("[Analytics] " + k_channel + " " + i_eventName + " " + parameters);
		AnalyticsServer.Send(k_channel, i_eventName, parameters);
	}
}
