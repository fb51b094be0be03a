/*
 * Keeps enchant entries in a static list shared by all instances. loadDatas loads the local
 * "Enchants" file, InsertData rebuilds the list and GetData finds entries by id.
 */
using System.Collections.Generic;

using Lorneren;

public class EnchantTable : DataTable {
	
	private const string	tableName							= "Enchants";

	private static List<EnchantData>	s_datas					= new List<EnchantData>();
	
	// 静的プロパティ --------------------------------------
	public static List<EnchantData> Datas { get { return s_datas; } }
	
	public void loadDatas()
	{
		LoadLocalFile(tableName, true);
	}


	public override void InsertData(List<JSONObject> datas)
	{
		// A null row list keeps the current entries.
		if(datas	== null)
		{
			return;
		}

		Datas.Clear();

		for(int i = 0; i < datas.Count; ++i)
		{
			EnchantData data = new EnchantData(datas[i]);
			if(!Datas.Contains(data))
			{
				Datas.Add(data);
			}
		}
	}

	/// <summary>
	/// Scans the list in order and returns the first entry with a matching id, or null if there is
	/// none.
	/// </summary>
	public static EnchantData GetData(int id)
	{
		for(int i = 0; i < Datas.Count; ++i)
		{
			if(Datas[i].id == id)
			{
				return Datas[i];
			}
		}
		return null;
	}
}
