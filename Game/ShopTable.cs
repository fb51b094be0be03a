/*
 * Loads the Shop table into a static list shared by every instance and looks rows up by id or by
 * menu type.
 */
using System;
using System.Collections.Generic;
using Lorneren;

public class ShopTable : DataTable
{
    private const string tableName = "Shop";

    private static List<ShopData> s_datas = new List<ShopData>();
    public static List<ShopData> Datas { get { return s_datas; } }
    public void loadDatas()
    {
        LoadLocalFile(tableName);
    }

    /// <summary>
    /// Rows are appended without clearing, so a second load adds to the list; a row is skipped when
    /// Datas.Contains already reports it.
    /// </summary>
    public override void InsertData(List<JSONObject> datas)
    {
        if (datas == null)
        {
            return;
        }
        for (int i = 0; i < datas.Count; i++)
        {
            ShopData data = new ShopData(datas[i]);
            if (!Datas.Contains(data))
            {
                Datas.Add(data);
            }
        }
    }

    /// <summary>
    /// Linear search returning the first row with the id, or null.
    /// </summary>
    public static ShopData GetData(int id)
    {
        for (int i = 0; i < Datas.Count; i++)
        {
            if (Datas[i].id == id)
            {
                return Datas[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Builds a new list, empty if nothing matches, so callers can change it without touching
    /// Datas.
    /// </summary>
    public static List<ShopData> GetData(ShopMenuType type)
    {
        var list = new List<ShopData>();
        for (int i = 0; i < Datas.Count; i++)
        {
            if (Datas[i].type == type)
            {
                list.Add(Datas[i]);
            }
        }
        return list;
    }
}
