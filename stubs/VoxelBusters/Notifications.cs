// Stand-in for VoxelBusters Native Plugins' local notifications: scheduled ones are printed and kept in memory.
using System;
using System.Collections.Generic;

namespace VoxelBusters.NativePlugins
{
	[Flags]
	public enum NotificationType
	{
		None = 0,
		Alert = 1,
	}

	public class Notification
	{
		public string Title;
		public string Body;
		public string SoundName;
		public DateTime FireDate;
		public Dictionary<string, string> UserInfo = new Dictionary<string, string>();
	}

	public class NotificationService
	{
		public NotificationType registeredTypes { get; private set; }
		public readonly Dictionary<string, Notification> scheduled = new Dictionary<string, Notification>();
		int m_nNextID = 0;

		public void RegisterNotificationTypes(NotificationType types)
		{
			registeredTypes = types;
		}

		/// <summary>Gives the id that cancels it.</summary>
		public string ScheduleLocalNotification(Notification notification)
		{
			// Only kept in scheduled here and nothing ever fires at FireDate, whereas the plugin
			// hands the notification to the device to show.
			string id = (++m_nNextID).ToString();
			scheduled.Add(id, notification);
			UnityEngine.Debug.Log("Notification " + id + " at " + notification.FireDate + ": " + notification.Title + " / " + notification.Body);
			return id;
		}

		public void CancelLocalNotification(string id)
		{
			if (null != id) { scheduled.Remove(id); }
		}

		public void CancelAllLocalNotifications()
		{
			scheduled.Clear();
		}
	}
}
