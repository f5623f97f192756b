// Stand-in for the analytics back ends the app reports to (the game's own analytics, the
// tracking, attribution and custom event SDKs). Static and in memory: it records every event sent,
// in order, so a test or run can read them back. Reset() forgets them.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class AnalyticsServer
{
	private class Record
	{
		public string Channel;
		public string Name;
		public JObject Parameters;
	}

	private static readonly List<Record> s_events = new List<Record>();

	public static void Reset()
	{
		s_events.Clear();
	}

	/// <summary>
	/// Records an event sent on i_channel (which SDK sent it) with its parameters as a JSON object
	/// (null or empty for none).
	/// </summary>
	public static void Send(string i_channel, string i_eventName, string i_parametersJson)
	{
		s_events.Add(new Record
		{
			Channel = i_channel,
			Name = i_eventName,
			Parameters = string.IsNullOrEmpty(i_parametersJson) ? new JObject() : JObject.Parse(i_parametersJson)
		});
	}

	public static int EventCount
	{
		get { return s_events.Count; }
	}

	/// <summary>
	/// How many events of that name were sent.
	/// </summary>
	public static int Count(string i_eventName)
	{
		return s_events.Count(e => e.Name == i_eventName);
	}

	/// <summary>
	/// JSON array of the events sent, oldest first: [{"Channel","Name","Parameters":{...}}]; only
	/// those of that name when i_eventName is given.
	/// </summary>
	public static string GetEventsJson(string i_eventName = null)
	{
		return JsonConvert.SerializeObject(s_events.Where(e => i_eventName == null || e.Name == i_eventName).ToList());
	}
}
