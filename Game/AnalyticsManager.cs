/*
 * Keeps analytics counters in a dictionary keyed by name and persists all of them as one JSON list
 * in PlayerPrefs. Set updates or creates a counter and immediately saves.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnalyticsManager : DH_Singleton<AnalyticsManager> {
	private Dictionary<string, AnalyticsData> m_dict = new Dictionary<string, AnalyticsData> ();

	public Dictionary<string, AnalyticsData> Data
	{
		get
		{
			return m_dict;
		}
	}

	public bool isValid(string key)
	{
		// Keys never recorded count as valid.
		if (Data.ContainsKey (key))
			return Data [key].isValid;
		else
			return true;
	}

	/// <summary>
	/// For an existing key the type argument is ignored; analyticsKey is never read.
	/// </summary>
	public void Set(AnalyticsDateType type, string key, string analyticsKey = null)
	{
		if (Data.ContainsKey (key))
		{
			Data[key].Set ();
		}else
			Data.Add (key, new AnalyticsData (type, key, 1));
		
		SaveAnalyticsData();
	}

	public void LoadAnalyticsData()
	{
		m_dict.Clear ();
		string savedata = PlayerPrefs.GetString (Config.SAVE_ANALYTICS_KEY, string.Empty);
		if (0 < savedata.Length)
		{
			List<object> data = MiniJSON.Json.Deserialize(savedata) as List<object>;
			
			// Each element must be a string-keyed dictionary; a repeated Key throws on Add.
			foreach(Dictionary<string, object> dict in data)
			{
				AnalyticsData analyticsData = new AnalyticsData (dict);
				m_dict.Add (analyticsData.Key, analyticsData);
			}
		}
	}

	public void SaveAnalyticsData()
	{
		List<Dictionary<string, object>> dataList = new List<Dictionary<string, object>> ();
		foreach(var _pair in m_dict)
		{
			dataList.Add (_pair.Value.getSaveData ());
		}
		string saveData = MiniJSON.Json.Serialize (dataList);
		PlayerPrefs.SetString (Config.SAVE_ANALYTICS_KEY, saveData);
	}
}
