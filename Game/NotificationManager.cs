using UnityEngine;
using System;
using VoxelBusters.NativePlugins;

public class NotificationManager : DH_Singleton<NotificationManager>
{
    /// <summary>
    /// 6시간.
    /// </summary>
	public const int HOUR_6 = 6 * 60 * 60;

	/// <summary>
	/// 12시간.
	/// </summary>
	public const int HOUR_12 = 12 * 60 * 60;

	/// <summary>
	/// Inits the notification.
	/// </summary>
	public void Init_Notification(){
	}

    /// <summary>
    /// Sets up a new local notification.
    /// 로컬 노티피케이션을 설정합니다.
    /// </summary>
    /// <param name="ticker"> Used for Android to provide ticker text. </param>
    /// <param name="title"> The title of the notification. </param>
    /// <param name="body"> A description of the notification. </param>
    /// <param name="second"> When the notification will occur. </param>
	public void SetNotification(string ticker, string title, string body, int second){
		}
	
	/// <summary>
	/// Cancels all notification.
	/// </summary>
	public void CancelAllNotification(){
	}

	/// <summary>
	/// Cancels all local notification.
	/// </summary>
	public void CancelAllLocalNotification(){
		NPBinding.NotificationService.CancelAllLocalNotification();
	}

    /// <summary>
    /// Schedules the local notification.
    /// 로컬 노티 설정.
    /// </summary>
	public void ScheduleLocalNotification(){
		if ( !PlayerPrefsManager.IsOnServerPush() ) {
            // local push 받지 않음으로 설정되면 반환.
			return;
		}

		// push 해제.
		CancelAllLocalNotification();
		
		// 6시간 후.
		DateTime hour6 = DateTime.Now.AddSeconds(NotificationManager.HOUR_6);
		if ( 10 < hour6.Hour && 21 > hour6.Hour ) {
			CrossPlatformNotification notify = CreateNotification(LangPack.Get("LocalNotificationHour6"), NotificationManager.HOUR_6, eNotificationRepeatInterval.NONE);
			NPBinding.NotificationService.ScheduleLocalNotification(notify);
		}

		// 12시간 후.
		DateTime hour12 = DateTime.Now.AddSeconds(NotificationManager.HOUR_12);
		if ( 10 < hour12.Hour && 21 > hour12.Hour ) {
			CrossPlatformNotification notify = CreateNotification(LangPack.Get("LocalNotificationHour12"), NotificationManager.HOUR_12, eNotificationRepeatInterval.NONE);
			NPBinding.NotificationService.ScheduleLocalNotification(notify);
		}
	}
	
	/// <summary>
    /// Creates the notification.
    /// </summary>
	/// <returns>The notification.</returns>
	/// <param name="content">Content.</param>
	/// <param name="_fireAfterSec">Fire after sec.</param>
	/// <param name="_repeatInterval">Repeat interval.</param>
	public CrossPlatformNotification CreateNotification (string content, long _fireAfterSec, eNotificationRepeatInterval _repeatInterval)
	{
		CrossPlatformNotification.iOSSpecificProperties		_iosProperties		= new CrossPlatformNotification.iOSSpecificProperties();
		_iosProperties.HasAction			= true;
		_iosProperties.AlertAction			= "Merge Racer";
		
		CrossPlatformNotification.AndroidSpecificProperties		_androidProperties		= new CrossPlatformNotification.AndroidSpecificProperties();
		_androidProperties.ContentTitle		= "MergeRacer";
		_androidProperties.TickerText		= "MergeRacer";
		
		CrossPlatformNotification		_notification		= new CrossPlatformNotification();
		_notification.AlertBody				= content;
		_notification.FireDate				= DateTime.Now.AddSeconds(_fireAfterSec);
		_notification.RepeatInterval		= _repeatInterval;
		_notification.iOSProperties			= _iosProperties;
		_notification.AndroidProperties		= _androidProperties;
		return _notification;
	}
}
