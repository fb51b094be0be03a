/*
 * Tracks how often each shop item was bought, keyed by ShopData id, and stores the records in
 * PlayerPrefs as a JSON list of ID, Time and Count. LoadDatas rebuilds the dictionary from that
 * string and SaveDatas writes it back. Purchase checks Valid, then updates or creates the record
 * through Get, and saves. Day-limited records roll over lazily: Get zeroes a stored count whose
 * date is not today.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using System;

/// <summary>
/// One item's record: the purchase count and the time of the last purchase.
/// </summary>
public class ShopStorageData : Nullable
{
    public int count = 0;
    public DateTime time = DateTime.MinValue;

    public ShopStorageData(DateTime time, int count)
    {
        this.time = time;
        this.count = count;
    }

    public void Purchase()
    {
        time = DateTime.Now;
        count++;
    }
}

public class ShopStorageManager : DH_Singleton<ShopStorageManager>
{
    Dictionary<int, ShopStorageData> m_dict = new Dictionary<int, ShopStorageData>();

    public void LoadDatas()
    {
        m_dict.Clear();
        var str = PlayerPrefs.GetString(Config.SAVE_SHOP_STORAGE_KEY, string.Empty);
        if (0 < str.Length)
        {
            // MiniJSON yields integers as long, hence the (int)(long) casts. A Time string that
            // fails to parse leaves DateTime.MinValue, and Dictionary.Add throws if an ID appears
            // twice.
            var list = Json.Deserialize(str) as List<object>;
            foreach (Dictionary<string, object> item in list)
            {
                var time = DateTime.MinValue;
                DateTime.TryParse((string)item["Time"], out time);

                m_dict.Add((int)(long)item["ID"], new ShopStorageData(time, (int)(long)item["Count"]));
            }
        }
    }

    public void SaveDatas()
    {
        var listsave = new List<Dictionary<string, object>>();
        foreach (var item in m_dict)
        {
            var dict = new Dictionary<string, object>();
            dict.Add("ID", item.Key);
            // Time is written with DateTime.ToString and read back with DateTime.TryParse, both in
            // the current culture.
            dict.Add("Time", item.Value.time.ToString());
            dict.Add("Count", item.Value.count);
            listsave.Add(dict);
        }

        var str = Json.Serialize(listsave);
        PlayerPrefs.SetString(Config.SAVE_SHOP_STORAGE_KEY, str);
    }

    /// <summary>
    /// Null data is invalid and an item with no record is valid. Account limits compare the
    /// lifetime count, so a limit of 3 with a count of 3 gives false. Day limits pass on any date
    /// other than the stored one, or while the count is below the limit; other limit types pass.
    /// </summary>
    public bool Valid(ShopData data)
    {
        if (data != null)
        {
            if (m_dict.ContainsKey(data.id))
            {
                switch (data.PurchaseLimitType)
                {
                case PurchaseLimitType.Account:
                    return m_dict[data.id].count < data.PurchaseLimitValue;
                case PurchaseLimitType.Day:
                    return DateTime.Now.Date != m_dict[data.id].time.Date ||
                        m_dict[data.id].count < data.PurchaseLimitValue;
                }
            }
            return true;
        }
        return false;
    }

    public ShopStorageData Get(ShopData data)
    {
        if (data != null && m_dict.ContainsKey(data.id))
        {
            var val = m_dict[data.id];
            // val is the stored object, so the zeroing is written into the dictionary and the next
            // Purchase counts that day from 1.
            if (data.PurchaseLimitType == PurchaseLimitType.Day && DateTime.Now.Date != m_dict[data.id].time.Date)
                val.count = 0;
            return val;
        }
        return null;
    }

    public void Purchase(ShopData data)
    {
        if (Valid(data))
        {
            var val = Get(data);
            if (val != null)
            {
                val.Purchase();
            }
            else
            {
                m_dict.Add(data.id, new ShopStorageData(DateTime.Now, 1));
            }
        }
        // SaveDatas runs whether or not a purchase was recorded.
        SaveDatas();
    }
}
