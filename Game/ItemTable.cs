/*
 * Holds the Items table as a static list shared by all callers: loadDatas reads the local Items
 * file, InsertData rebuilds the list from its rows, and GetData finds an item by id with a linear
 * search, returning null when none matches.
 */
using System;
using System.Collections.Generic;


public class ItemTable : Lorneren.DataTable
{
	const string tableName = "Items";

	static List<ItemData> s_datas = new List<ItemData>();
	public static List<ItemData> Datas { get { return s_datas; } }

	public void loadDatas()
	{
		LoadLocalFile(tableName, true);
	}

	public override void InsertData(List<JSONObject> datas)
	{
		// A null row list keeps the previous items.
		if (datas == null)
		{
			return;
		}

		Datas.Clear();

		for (int i = 0; i < datas.Count; ++i)
		{
			var itemData = new ItemData(datas[i]);
			if (Datas.Contains(itemData) == false)
			{
				Datas.Add(itemData);
			}
		}
	}

	public static ItemData GetData(int id)
	{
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
