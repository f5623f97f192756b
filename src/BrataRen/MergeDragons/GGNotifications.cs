using UnityEngine;

namespace BrataRen.MergeDragons
{
	/// <summary>
	/// Local notifications. The player's on/off choice is kept in the database; while it is on, a
	/// reminder is scheduled each time the app goes to the background and cleared when it returns.
	/// </summary>
	public class GGNotifications
	{
		private const string k_localNotificationsOnKey = "notifications/localon";
		private const int k_reminderDelaySeconds = 24 * 60 * 60;

		public bool isLocalNotificationsOn
		{
			get { return GGServices.GetDB().GetBool(k_localNotificationsOnKey, false); }
		}

		public void OnLaunch()
		{
			Debug.Log("[Notifications] Launch, local notifications " + (isLocalNotificationsOn ? "on" : "off"));
		}

		public void ToggleLocalNotifications()
		{
			bool on = !isLocalNotificationsOn;
			GGServices.GetDB().SetBool(k_localNotificationsOnKey, on);
			Debug.Log("[Notifications] Local notifications turned " + (on ? "on" : "off"));
			if (!on)
			{
				ClearAllNotifications();
			}
		}

		public void ScheduleNotifications()
		{
			if (!isLocalNotificationsOn)
			{
				return;
			}
			LocalNotifications.Schedule("Your dragons miss you!", "Come back to your camp and keep merging.", k_reminderDelaySeconds);
			Debug.Log("[Notifications] Scheduled " + LocalNotifications.ScheduledCount + " notification(s)");
		}

		public void ClearAllNotifications()
		{
			LocalNotifications.CancelAll();
			Debug.Log("[Notifications] Cleared all notifications");
		}
	}
}
