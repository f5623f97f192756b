// Stand-in for the device's local notification scheduler: keeps the scheduled notifications in memory
// until they are cancelled.
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotifications
{
	private static readonly List<string> s_scheduled = new List<string>();

	public static void Reset()
	{
		s_scheduled.Clear();
	}

	public static void Schedule(string i_title, string i_body, int i_delaySeconds)
	{
		s_scheduled.Add(i_title + ": " + i_body + " (in " + i_delaySeconds + " s)");
		Debug.Log("[LocalNotifications] Scheduled " + s_scheduled[s_scheduled.Count - 1]);
	}

	public static void CancelAll()
	{
		s_scheduled.Clear();
	}

	public static int ScheduledCount
	{
		get { return s_scheduled.Count; }
	}
}
