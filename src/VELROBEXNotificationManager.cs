using UnityEngine;
using System.Collections;
using VoxelBusters.NativePlugins;

public class VELROBEXNotificationManager : GSingletonMono<VELROBEXNotificationManager>
{
	public void RegisterNotificationTypes(NotificationType _types)
	{
		NPBinding.NotificationService.RegisterNotificationTypes(_types);
	}

	/// <summary>
	/// Schedules a local notification _secondsLater seconds from now and gives the id Remove takes.
	/// An empty _userInfoKey adds no user info; an empty _soundName uses the default sound.
	/// </summary>
	public string Add(string _userInfoKey, string _userInfoValue, string _title, string _body, string _soundName, long _secondsLater)
	{
		Notification notification = new Notification();
		notification.Title = _title;
		notification.Body = _body;
		notification.SoundName = _soundName;
		notification.FireDate = System.DateTime.Now.AddSeconds(_secondsLater);
		if(false == string.IsNullOrEmpty(_userInfoKey))
		{
			notification.UserInfo[_userInfoKey] = _userInfoValue;
		}

		return NPBinding.NotificationService.ScheduleLocalNotification(notification);
	}

	public void Remove(string _id)
	{
		NPBinding.NotificationService.CancelLocalNotification(_id);
	}

	public void RemoveAll()
	{
		NPBinding.NotificationService.CancelAllLocalNotifications();
	}
}
