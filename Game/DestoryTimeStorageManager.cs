/*
 * Keeps, for each item id, the time until which its ad is hidden, and saves the table as JSON in
 * PlayerPrefs. LoadDatas fills the dictionary from the saved string, WatchAd pushes an id's time
 * forward and saves at once, and ValidAD tells whether that time has passed.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using System;

public class DestoryTimeStorageManager : DH_Singleton<DestoryTimeStorageManager>
{
    private Dictionary<int, DateTime> m_dict = new Dictionary<int, DateTime>();

    public void LoadDatas()
    {
        m_dict.Clear();
        var strdata = PlayerPrefs.GetString(Config.SAVE_DESTORY_TIME_STORAGE_KEY, string.Empty);
        if (0 < strdata.Length)
        {
            var dict = Json.Deserialize(strdata) as Dictionary<string, object>;
            foreach (var it in dict)
            {
                DateTime parsedData = DateTime.MinValue;
                DateTime.TryParse((string)it.Value, out parsedData);
                // A value that does not parse leaves MinValue, so ValidAD treats that id as
                // expired; a key that is not a number makes int.Parse throw.
                m_dict.Add(int.Parse(it.Key), parsedData);
            }
        }
    }
    public void SaveDatas()
    {
        string str = MiniJSON.Json.Serialize(m_dict);
        PlayerPrefs.SetString(Config.SAVE_DESTORY_TIME_STORAGE_KEY, str);
    }
    public string GetSaveDatas()
    {
        var str = PlayerPrefs.GetString(Config.SAVE_DESTORY_TIME_STORAGE_KEY, string.Empty);
        return str;
    }
    public void SetSaveDatas(string s)
    {
        // Only writes PlayerPrefs; the dictionary keeps its old contents until LoadDatas is
        // called.
        PlayerPrefs.SetString(Config.SAVE_DESTORY_TIME_STORAGE_KEY,s);
    }
    public DateTime GetDateTime(int id)
    {
        if(m_dict.ContainsKey(id))
        {
            return m_dict[id];
        }
        return DateTime.MinValue;
    }

    /// <summary>
    /// id에 해당된 시간까지 광고가 사라진다.
    /// </summary>
    /// <param name="id">파괴할 동물원 아이템 번호</param>
    /// <returns></returns>
    public bool ValidAD(int id)
    {
        if (m_dict.ContainsKey(id))
        {
            // For example, WatchAd(3, 600) makes this false for the next ten minutes and true
            // again after that.
            return (DateTime.Now > m_dict[id]);
        }
        return true;
    }

    /// <summary>
    /// 광고가 사라질 시간 설정
    /// </summary>
    /// <param name="id">파괴할 동물원 이템번호</param>
    /// <param name="addSec">사라질 시간</param>
    public void WatchAd(int id, int addSec)
    {
        if (m_dict.ContainsKey(id))
        {
            m_dict[id] = DateTime.Now.AddSeconds(addSec);
        }
        else
        {
            m_dict.Add(id, DateTime.Now.AddSeconds(addSec));
        }
        SaveDatas();
    }
}
