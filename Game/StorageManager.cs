/*
 * Stores two sets of player data in PlayerPrefs as MiniJSON text. StorageData wraps one stored
 * item, a Car or a CarBox tagged with its StorageType, and converts to and from a dictionary.
 * StorageManager keeps these items in a list that is saved on each add or remove. It also keeps a
 * fixed array of 15 play-car keys, where -1 marks an empty slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class StorageData : Nullable
{
    public StorageType Type { get; protected set; }

    public Car car { get; protected set; }
    public CarBox carBox { get; protected set; }

    public StorageData(StorageType type, Car car, CarBox box)
    {
        Type = type;

        this.car = car;
        this.carBox = box;
    }

    /// <summary>
    /// MiniJSON returns whole numbers as long, hence the cast through long before the enum. Types
    /// other than Car and CarBox leave both payloads null.
    /// </summary>
    public StorageData(Dictionary<string, object> dict)
    {
        Type = (StorageType)((long)dict["StorageType"]);

        if (Type == StorageType.Car)
        {
            car = new Car((Dictionary<string, object>)dict["Content"]);
        }
        else if (Type == StorageType.CarBox)
        {
            carBox = new CarBox((Dictionary<string, object>)dict["Content"]);
        }
    }

    public Dictionary<string, object> getSaveData()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();

        dict.Add("StorageType", (int)Type);

        // car is checked first, so an item holding both saves only the car; with neither, only the
        // type is written.
        if (car)
        {
            dict.Add("Content", car.getSaveData());
        }
        else if (carBox)
        {
            dict.Add("Content", carBox.getSaveData());
        }

        return dict;
    }
}

public class StorageManager : DH_Singleton<StorageManager>
{
    private List<StorageData> m_storageDatas = new List<StorageData>();
    private int[] m_playCarKeys = new int[15];

    public List<int> PlayCarKeys
    {
        get
        {
            List<int> keys = new List<int>();

            for (int i = 0; m_playCarKeys.Length > i; ++i)
            {
                if (-1 < m_playCarKeys[i])
                {
                    keys.Add(m_playCarKeys[i]);
                }
            }

            return keys;
        }
    }

    public void LoadStorageDatas()
    {
        m_storageDatas.Clear();

        string json = PlayerPrefs.GetString(Config.SAVE_STORAGE_KEY, string.Empty);

        if (0 < json.Length)
        {
            // Each array element must be a dictionary written by getSaveData. The list is cleared
            // first so reloading does not duplicate items.
            List<object> deserialized = Json.Deserialize(json) as List<object>;

            foreach (Dictionary<string, object> kv in deserialized)
            {
                m_storageDatas.Add(new StorageData(kv));
            }
        }
    }

    public void SaveStorageDatas()
    {
        List<Dictionary<string, object>> datas = new List<Dictionary<string, object>>();

        for (int i = 0; m_storageDatas.Count > i; ++i)
        {
            datas.Add(m_storageDatas[i].getSaveData());
        }

        string json = MiniJSON.Json.Serialize(datas);

        PlayerPrefs.SetString(Config.SAVE_STORAGE_KEY, json);
    }

    public int GetStorageCount()
    {
        int count = m_storageDatas.Count;

        return count;
    }

    /// <summary>
    /// Adding saves the whole list at once and asks the garage UI to refresh its saved reward
    /// display.
    /// </summary>
    public void EnqueueStorageData(StorageData data)
    {
        m_storageDatas.Add(data);
        SaveStorageDatas();
        UI_Singleton<GarageUI>.Instance.RefreshSavedReward();
    }

    /// <summary>
    /// Returns the oldest item, or null when the list is empty, without removing it.
    /// RemoveStorageData takes it out and saves.
    /// </summary>
    public StorageData DequeueStorageData()
    {
        StorageData data = (0 < m_storageDatas.Count) ? m_storageDatas[0] : null;

        return data;
    }

    public void RemoveStorageData(StorageData data)
    {
        if (data)
        {
            m_storageDatas.Remove(data);
            SaveStorageDatas();
        }
    }


    /// <summary>
    /// Every slot is reset to -1 before loading, so saved keys fill slots from index 0 in order and
    /// the rest stay empty.
    /// </summary>
    public void LoadPlayCarData()
    {
        for (int i = 0; m_playCarKeys.Length > i; ++i)
        {
            m_playCarKeys[i] = -1;
        }


        string json = PlayerPrefs.GetString(Config.SAVE_PLAY_CARS_KEY, string.Empty);

        if (0 < json.Length)
        {
            List<object> deserialized = Json.Deserialize(json) as List<object>;

            for (int i = 0; deserialized.Count > i; ++i)
            {
                m_playCarKeys[i] = (int)((long)deserialized[i]);
            }
        }
    }

    public void SavePlayCarData()
    {
        string json = MiniJSON.Json.Serialize(m_playCarKeys);

        PlayerPrefs.SetString(Config.SAVE_PLAY_CARS_KEY, json);
    }

    /// <summary>
    /// A key already present is cleared first, then placed in the lowest empty slot, so keys never
    /// repeat. Example: slots 5, -1, 7 with key 7 become 5, 7, -1. If every slot holds another key,
    /// the key is not stored, though the array is still saved.
    /// </summary>
    public void AddPlayCar(int key)
    {
        for (int i = 0; m_playCarKeys.Length > i; ++i)
        {
            if (m_playCarKeys[i] == key)
            {
                m_playCarKeys[i] = -1;
                break;
            }
        }

        for (int i = 0; m_playCarKeys.Length > i; ++i)
        {
            if (m_playCarKeys[i] == -1)
            {
                m_playCarKeys[i] = key;
                break;
            }
        }

        SavePlayCarData();
    }

    public void RemovePlayCar(int key)
    {
        for (int i = 0; m_playCarKeys.Length > i; ++i)
        {
            if (m_playCarKeys[i] == key)
            {
                m_playCarKeys[i] = -1;
                break;
            }
        }

        SavePlayCarData();
    }

    /// <summary>
    /// Clears the first slot matching each key in turn, then saves once for the whole batch.
    /// </summary>
    public void RemovePlayCar(List<int> keys)
    {
        for (int k = 0; keys.Count > k; ++k)
        {
            for (int i = 0; m_playCarKeys.Length > i; ++i)
            {
                if (m_playCarKeys[i] == keys[k])
                {
                    m_playCarKeys[i] = -1;
                    break;
                }
            }
        }

        SavePlayCarData();
    }
}
