/*
 * Keeps a DateTime for each ad id and stores it in PlayerPrefs as a JSON object keyed by the id as
 * text. LoadDatas rebuilds the in-memory dictionary from that string. WatchAd sets an id's time to
 * now plus a number of seconds, saves the whole dictionary at once and counts the view in
 * RecordManager.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// 廣告儲存管理器
/// </summary>
public class AdvertisementStorageManager : DH_Singleton<AdvertisementStorageManager>
{
    private Dictionary<int, DateTime> m_dict = new Dictionary<int, DateTime>();

    public void LoadDatas()
    {
        // Clearing first lets LoadDatas run again without Add throwing on ids already present.
        m_dict.Clear();
        string storedJson = PlayerPrefs.GetString(Config.SAVE_ADVERTISEMENT_STORAGE_KEY, string.Empty);
        if (0 < storedJson.Length)
        {
            Dictionary<string, object> dict = Json.Deserialize(storedJson) as Dictionary<string, object>;
            foreach (KeyValuePair<string,object> pair in dict)
            {
                DateTime time = DateTime.MinValue;
                // A value that fails to parse leaves the entry at DateTime.MinValue instead of
                // stopping the load.
                DateTime.TryParse((string)pair.Value, out time);
                // int.Parse throws on a key that is not an integer, and Add throws if two keys
                // parse to the same id, such as "1" and "01".
                m_dict.Add(int.Parse(pair.Key), time);
            }
        }
    }

    public void SaveDatas()
    {
        string jsonString = Json.Serialize(m_dict);
		PlayerPrefs.SetString(Config.SAVE_ADVERTISEMENT_STORAGE_KEY, jsonString);
    }

    public DateTime GetDateTime(int id)
    {
        DateTime time = DateTime.MinValue;
        return time;
    }

    public bool ValidAD(int id)
    {
        bool isValid = true;
        return isValid;
    }

    public void WatchAd(int id, int addSec)
    {
        if (m_dict.ContainsKey(id))
        {
            // Example: addSec 600 stores the current time plus ten minutes, replacing any earlier
            // time for that id.
            m_dict[id] = DateTime.Now.AddSeconds(addSec);
        }
        else
        {
            m_dict.Add(id, DateTime.Now.AddSeconds(addSec));
        }
        SaveDatas();
        DH_Singleton<RecordManager>.Instance.Add(RecordType.WatchAD, 1);
    }
}
