/*
 * Loads the Buffs data table into a static list of BuffData that BuffList and BuffManager read.
 * InsertData replaces the whole list, and GetData finds an entry by id.
 */
using UnityEngine;

using System.Collections.Generic;

public class BuffTable : Lorneren.DataTable
{
    private static List<BuffData> s_datas = new List<BuffData>();
    public static List<BuffData> Datas { get { return s_datas; } }

    private const string tableName = "Buffs";

    public void loadDatas()
    {
        LoadLocalFile(tableName);
    }

    /// <summary>
    /// A null list leaves the previously loaded entries untouched.
    /// </summary>
    public override void InsertData(List<JSONObject> datas)
    {
        // 서버에서 Buffs를 받아오는데 여기에 null체크가 없어서 예외발생하는거 같아보여 추가.
        if (datas == null)
        {
            // opps empty Buffs in table
        }
        else
        {
            Datas.Clear();

            for (int i = 0; i < datas.Count; ++i)
            {
                var newData = new BuffData(datas[i]);
                // An entry equal to one already in the list is not added twice.
                if (!Datas.Contains(newData))
                {
                    Datas.Add(newData);
                }
            }
        }
    }

    /// <summary>
    /// Linear search that returns the first match, or null.
    /// </summary>
    public static BuffData GetData(int id)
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
