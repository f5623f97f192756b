// Stand-in for the device's local notification scheduler. Static and in memory: it records the
// notifications scheduled (title, body, seconds from scheduling) until they are cancelled, so a test
// or run can read them. Reset() forgets them.
using System.Collections.Generic;
using Newtonsoft.Json;

public static class LocalNotifications
{
	private class Notification
	{
		public int Id;
		public string Title;
		public string Body;
		public int DelaySeconds;
	}

	private static readonly List<Notification> s_scheduled = new List<Notification>();
	private static int s_nextId = 1;

	public static void Reset()
	{
		s_scheduled.Clear();
		s_nextId = 1;
	}

	/// <summary>
	/// Schedules a notification to show i_delaySeconds from now; returns its id.
	/// </summary>
	public static int Schedule(string i_title, string i_body, int i_delaySeconds)
	{
		Notification notification = new Notification { Id = s_nextId++, Title = i_title, Body = i_body, DelaySeconds = i_delaySeconds };
		s_scheduled.Add(notification);
		return notification.Id;
	}

	public static void CancelAll()
	{
		s_scheduled.Clear();
	}

	public static int ScheduledCount
	{
		get { return s_scheduled.Count; }
	}

	/// <summary>
	/// JSON array of the scheduled notifications: [{"Id","Title","Body","DelaySeconds"}].
	/// </summary>
	public static string GetScheduledJson()
	{
		return JsonConvert.SerializeObject(s_scheduled);
	}
}
