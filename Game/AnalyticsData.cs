/*
 * Holds one analytics counter with its key, count, last-update time and a type that decides when
 * it counts as valid. It is built either fresh or from a deserialized dictionary, and getSaveData
 * writes it back out in the same four-key form.
 */
using System;
using System.Collections.Generic;

public class AnalyticsData : Nullable {
	public System.DateTime Time {
		get {
			return m_time;
		}
	}
	public string Key { get; protected set; }
	public int Count { get; protected set; }

	public AnalyticsDateType Type;
	private System.DateTime m_time = DateTime.MinValue;

	/// <summary>
	/// One is valid only while Count is zero or less; Daily only if Time falls before today's
	/// midnight; DailyCount always; any other type never.
	/// </summary>
	public bool isValid
	{
		get
		{
			if(Type == AnalyticsDateType.One)
				return 0 >= Count;
			if(Type == AnalyticsDateType.Daily)
				return DateTime.Now.Date > Time;
			if(Type == AnalyticsDateType.DailyCount)
				return true;
			return false;
		}
	}

	public AnalyticsData( AnalyticsDateType type, string name, int count)
	{
		Type = type;
		Key = name;
		Count = count;
		m_time = System.DateTime.Now;
	}

	public AnalyticsData(Dictionary<string, object> dict)
	{
		Type = Util.Parse<AnalyticsDateType>((string)dict["Type"]);
		Key = (string)dict["Key"];
		// The deserialized count is unboxed as long before narrowing to int.
		Count = (int)(long)dict ["Count"];
		// If parsing fails, m_time ends up as DateTime.MinValue.
		DateTime.TryParse ((string)dict ["Time"], out m_time);
	}

	/// <summary>
	/// DailyCount restarts at 1 on the first call of a new day; otherwise the count just rises.
	/// Either way the time becomes now.
	/// </summary>
	public void Set()
	{
		if(Type == AnalyticsDateType.DailyCount && m_time.Date < System.DateTime.Now.Date)
		{
			Count = 1;
		}else Count ++;
		m_time = System.DateTime.Now;
	}

	public Dictionary<string, object> getSaveData()
	{
		Dictionary<string, object> m_savedata = new Dictionary<string, object>();
		m_savedata.Add ("Key", Key);
		m_savedata.Add ("Count", Count);
		m_savedata.Add ("Time", Time.ToString());
		m_savedata.Add ("Type", Type.ToString());
		return m_savedata;
	}
}
