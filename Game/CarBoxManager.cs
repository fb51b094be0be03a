/*
 * Keeps the garage's car boxes and the time of the last box drop, both saved in PlayerPrefs.
 * AddCarBox puts a box in a free slot or, failing that, queues it in StorageManager.
 * CheckDropCarbox first moves queued boxes and cars into free slots, then drops a new box once the
 * interval has passed with storage empty. OpenCarBox removes a box and turns it into a car in the
 * same slot.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;


public class CarBoxManager : DH_Singleton<CarBoxManager>
{
	List<CarBox> m_carBoxs = new List<CarBox>();
    DateTime m_dropCarBoxTime = DateTime.MinValue;

	public List<CarBox> CarBoxs
	{
		get { return m_carBoxs; }
	}

    public DateTime DropCarBoxTime
    {
        get { return m_dropCarBoxTime; }
    }


    public void LoadDatas()
    {
        LoadCarBoxData();
        LoadDropCarBoxTime();
    }

    public void LoadCarBoxData()
    {
        // Clearing first keeps repeated loads from duplicating boxes; a missing key yields an
        // empty string and no boxes.
        m_carBoxs.Clear();
        var json = PlayerPrefs.GetString(Config.SAVE_CAR_BOX_KEY, string.Empty);
        if (0 < json.Length)
        {
            var list = Json.Deserialize(json) as List<object>;
            foreach (Dictionary<string, object> dict in list)
            {
                m_carBoxs.Add(new CarBox(dict));
            }
        }
    }

    public void SaveCarBoxData()
    {
        var list = new List<Dictionary<string, object>>();
        for (var i = 0; i < m_carBoxs.Count; ++i)
        {
            list.Add(m_carBoxs[i].getSaveData());
        }
        string saveData = Json.Serialize(list);
        PlayerPrefs.SetString(Config.SAVE_CAR_BOX_KEY, saveData);
    }
    public void LoadDropCarBoxTime()
    {
        if (PlayerPrefs.HasKey(Config.SAVE_DROP_CAR_BOX_TIME_KEY))
        {
            // With no saved time the clock starts now, so the first drop waits a full interval. A
            // failed parse leaves DateTime.MinValue, which makes a drop due at once.
            DateTime.TryParse(PlayerPrefs.GetString(Config.SAVE_DROP_CAR_BOX_TIME_KEY), out m_dropCarBoxTime);
        }
        else
        {
            m_dropCarBoxTime = DateTime.Now;
        }
    }

    public void SaveDropCarBoxTime()
    {
        PlayerPrefs.SetString(Config.SAVE_DROP_CAR_BOX_TIME_KEY, m_dropCarBoxTime.ToString());
    }

    /// <summary>
    /// A slotIndex of -1 or less asks CarManager for a free normal slot; a box that cannot be shown
    /// is queued in storage when it has a real type.
    /// </summary>
    public bool AddCarBox(CarBoxData carBoxData, GarageType garageType = GarageType.Normal, int slotIndex = -1)
    {
        var s = -1;
        if (-1 >= slotIndex)
        {
            s = CarManager.Instance.GetEmptySlot(garageType, 0, true);
        }
        else
        {
            s = slotIndex;
        }

        var carBox = new CarBox(carBoxData, garageType, s);

        if (s > -1)
        {
            var slot = UI_Singleton<GarageUI>.Instance.GetCarSlot(garageType, 0, s);
            if (slot)
            {           
                m_carBoxs.Add(carBox);
                SaveCarBoxData();
                slot.SetCarBox(carBox, true);
                // The new time is only kept in memory here; CheckDropCarbox saves it after an
                // automatic drop.
                m_dropCarBoxTime = System.DateTime.Now;
                Debug.Log(string.Format("Drop Time Time: {0}", m_dropCarBoxTime));
                return true;
            }
        }

        if (carBoxData && carBoxData.BoxType != BoxType.None)
        {
            StorageManager.Instance.EnqueueStorageData(new StorageData(StorageType.CarBox, null, carBox));
        }
        return false;
    }

    /// <summary>
    /// Each placed storage entry is removed and the method recurses to place the next one. An entry
    /// that finds no slot falls through to the drop check, which then does nothing while storage is
    /// not empty.
    /// </summary>
    public void CheckDropCarbox()
    {
        var i = StorageManager.Instance.DequeueStorageData();
        if (i)
        {
            if (i.Type == StorageType.CarBox)
            {
                var s = CarManager.Instance.GetEmptySlot(GarageType.Normal, 0, true);
                if (-1 < s)
                {
                    var slot = UI_Singleton<GarageUI>.Instance.GetCarSlot(GarageType.Normal, 0, s);
                    if (slot)
                    {
                        i.carBox.SlotIndex = s;
                        m_carBoxs.Add(i.carBox);
                        SaveCarBoxData();
                        slot.SetCarBox(i.carBox, true);
                        StorageManager.Instance.RemoveStorageData(i);
                        CheckDropCarbox();
                        return;
                    }
                }
            }
			else if (i.Type == StorageType.Car)
			{
                var car = i.car;
				if (car)
				{
                    var s = CarManager.Instance.GetEmptySlot(car.Data.Type, car.Data.TeamID, true);
					if (-1 < s)
					{
						var slot = UI_Singleton<GarageUI>.Instance.GetCarSlot(car.Data.Type, car.Data.TeamID, s);
						if (slot)
						{
							slot.SetCar(car);
							slot.AnimationAppearCarEffect();
                            CarManager.Instance.AddCar(car);
							StorageManager.Instance.RemoveStorageData(i);
							CheckDropCarbox();
							return;
						}
					}
				}
			}
        }

        // A new box drops only when storage is empty, the drop interval has passed, and a normal
        // slot is free.
        if (0 >= StorageManager.Instance.GetStorageCount() && (System.DateTime.Now - m_dropCarBoxTime).TotalSeconds >= Config.DROP_CAR_BOX_NORMAL_TIME_SEC && -1 < CarManager.Instance.GetEmptySlot(GarageType.Normal, 0, false))
        {   
            // Box 1 is the default; a RareBoxRateUp buff gives the chance of box 2 equal to its
            // value.
            var boxID = 1;
            var buff = BuffManager.Instance.GetBuff(SkillType.RareBoxRateUp);
            if (buff && UnityEngine.Random.value < buff.Value)
            {
                boxID = 2;
            }
            
            if (AddCarBox(CarBoxTable.GetData(boxID), GarageType.Normal))
            {
                m_dropCarBoxTime = System.DateTime.Now;
                SaveDropCarBoxTime();
                // The clock was just reset, so this recursion only places queued items and cannot
                // drop a second box.
                CheckDropCarbox();
            }
        }
    }

    /// <summary>
    /// The box is removed and saved before the reward is rolled; with no box or data nothing is
    /// added and null is returned.
    /// </summary>
    public Car OpenCarBox(CarBox box)
    {
        m_carBoxs.Remove(box);
        SaveCarBoxData();

        if (box && box.Data)
        {
            return CarManager.Instance.AddCar(box.Data.RandomRewradCarID(), box.SlotIndex);
        }

        return null;
    }

}
