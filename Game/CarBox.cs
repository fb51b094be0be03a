/*
 * Holds an unopened car box in one garage slot and turns it to and from the save dictionary that
 * CarBoxManager persists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class CarBox : Nullable
{
    CarBoxData m_data;


    public GarageType GarageType
	{
		get;
		protected set;
	}

    public int SlotIndex
    {
        get;
        set;
    }

	public CarBoxData Data
	{
		get { return m_data; }
	}

    public CarBox(CarBoxData data, GarageType garageType, int slotIndex)
    {
		m_data = data;
		GarageType = garageType;
        SlotIndex = slotIndex;
	}

    /// <summary>
    /// ID is optional, so the box data stays null when the key is absent or the table lacks that
    /// id.
    /// </summary>
    public CarBox(Dictionary<string, object> dict)
    {
        SlotIndex = (int)(long)dict["SlotIndex"];
        GarageType = (GarageType)(int)(long)dict["GarageType"];      
        if (dict.ContainsKey("ID"))
        {
            var id = (int)(long)dict["ID"];
            m_data = CarBoxTable.GetData(id);
        }
    }

    /// <summary>
    /// ID is left out when there is no data, matching the optional key above.
    /// </summary>
    public Dictionary<string, object> getSaveData()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        if (Data)
        {
            dict.Add("ID", Data.id);
        }
        dict.Add("GarageType", (int)GarageType);
        dict.Add("SlotIndex", SlotIndex);

        return dict;
    }
}
