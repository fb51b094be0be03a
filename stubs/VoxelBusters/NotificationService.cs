// Stands in for VoxelBusters NativePlugins NotificationService and CrossPlatformNotification: scheduled local notifications are kept in a list.
using System;
using System.Collections.Generic;

namespace VoxelBusters.NativePlugins
{
	public enum eNotificationRepeatInterval
	{
		NONE
	}

	public class CrossPlatformNotification
	{
		public class iOSSpecificProperties
		{
			public bool HasAction { get; set; }
			public string AlertAction { get; set; }
		}

		public class AndroidSpecificProperties
		{
			public string ContentTitle { get; set; }
			public string TickerText { get; set; }
		}

		public string AlertBody { get; set; }
		public DateTime FireDate { get; set; }
		public eNotificationRepeatInterval RepeatInterval { get; set; }
		public iOSSpecificProperties iOSProperties { get; set; }
		public AndroidSpecificProperties AndroidProperties { get; set; }
	}

	public class NotificationService
	{
		List<CrossPlatformNotification> m_scheduled = new List<CrossPlatformNotification>();
		int m_lastID;

		/// <summary>
		/// Entries stay after their FireDate, since nothing here delivers them as a device would;
		/// only CancelAllLocalNotification removes them.
		/// </summary>
		public IList<CrossPlatformNotification> ScheduledLocalNotifications { get { return m_scheduled.AsReadOnly(); } }

		// returns the new notification's id
		public string ScheduleLocalNotification(CrossPlatformNotification _notification)
		{
			m_scheduled.Add(_notification);
			return (++m_lastID).ToString();
		}

		public void CancelAllLocalNotification()
		{
			m_scheduled.Clear();
		}
	}
}
