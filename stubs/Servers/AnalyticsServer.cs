// Stand-in for the analytics back ends the app reports to (the game's own analytics, the tracking,
// attribution and custom event SDKs): records every event sent, in order.
using System.Collections.Generic;
using System.Linq;

public static class AnalyticsServer
{
	private static readonly List<(string Channel, string Name, string ParametersJson)> s_events = new List<(string, string, string)>();

	public static void Reset()
	{
		s_events.Clear();
	}

	// i_channel: the SDK that sent it; i_parametersJson: a JSON object, or null for none.
	public static void Send(string i_channel, string i_eventName, string i_parametersJson)
	{
		s_events.Add((i_channel, i_eventName, i_parametersJson));
	}

	public static int Count(string i_eventName)
	{
		return s_events.Count(e => e.Name == i_eventName);
	}
}
