/*
 * Gives a millisecond clock made of the local clock plus the offset timeSyncPrefix. Setting
 * timestamp stores a new offset so later reads continue from that value. time and ToDateTime turn
 * such values into DateTime by counting seconds from 1970-01-01.
 */
using UnityEngine;
using System;

public class Timef
{
	public static long			timeSyncPrefix 	= -62135629200000L;	// GMT 0 Jan 1 00:00:00 1970 ~ Now
	
	public static DateTime 		time
	{
		get
		{
			return ToDateTime((System.DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond + timeSyncPrefix) / 1000.0);
		}
	}
	
	public static long 			timestamp
	{
		get
		{
			DateTime time	= DateTime.Now;
			long result		= time.Ticks / TimeSpan.TicksPerMillisecond + timeSyncPrefix;
			return result;
		}
		set
		{
			// Setting V when the local clock reads L stores V − L, so a read 500 ms later returns
			// V + 500.
			timeSyncPrefix = -System.DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond + value;
		}
	}
	
	// unixtime -> DateTime
	public static DateTime ToDateTime (double timestamp)
	{
		// Negative and NaN inputs both become 0, so the result is never earlier than 1970-01-01.
		timestamp						= !(timestamp >= 0.0) ? 0.0 : timestamp;
		DateTime dateTime				= new DateTime(1970, 1, 1, 0, 0, 0, 0);
		return dateTime.AddSeconds(timestamp);
	}
	
	// DateTime -> unixtime
	public static long ToTimestamp (DateTime time)
	{
		// Adds the same offset as the timestamp getter, so the argument is treated like a local
		// clock reading.
		long result						= time.Ticks / TimeSpan.TicksPerMillisecond + timeSyncPrefix;
		return result;
	}
}
