/*
 * Holds every car box row from the local "CarBoxs" table and finds one by id.
 */
using System;
using System.Collections.Generic;


public class CarBoxTable : Lorneren.DataTable
{
	const string tableName = "CarBoxs";

	static List<CarBoxData> s_datas = new List<CarBoxData>();
	public static List<CarBoxData> Datas { get { return s_datas; } }

	public void loadDatas()
	{
		LoadLocalFile(tableName, true);
	}

	public override void InsertData(List<JSONObject> datas)
	{
		if (datas == null)
		{
			return;
		}

		// Each insert replaces the whole list; a null list keeps the current one.
		Datas.Clear();

		for (int i = 0; i < datas.Count; ++i)
		{
			var packageData = new CarBoxData(datas[i]);
			if (Datas.Contains(packageData) == false)
			{
				Datas.Add(packageData);
			}
		}
	}

	public static CarBoxData GetData(int id)
	{
        // Linear search; null when no row has the id.
        for (int i = 0; i < Datas.Count; ++i)
		{
			if (Datas[i].id == id)
			{
                return Datas[i];
			}
		}
		return null;
	}
}
