/*
 * Holds advertisement rows in one static list shared by every AdvertisementTable instance.
 * loadDatas asks the DataTable base to load the local "Advertisements" table, InsertData appends
 * rows, and GetData finds a row by id.
 */
using System;
using System.Collections.Generic;
using Lorneren;
using JsonObject = MiniJSON.Json;

public class AdvertisementTable : DataTable
{
    private static List<AdvertisementData> s_datas = new List<AdvertisementData>();

    private const string tableName = "Advertisements";

    public static List<AdvertisementData> Datas
    {
        get { return s_datas; }
    }

    public void loadDatas()
    {
        LoadLocalFile(tableName, true);
    }

    public override void InsertData(List<JSONObject> datas)
    {
        if (null == datas)
            return;

        for (var i = 0; i < datas.Count; ++i)
        {
            AdvertisementData data = new AdvertisementData(datas[i]);
            // A row is skipped only when it compares equal to one already stored, so duplicate
            // handling depends on how AdvertisementData defines Equals.
            if (!Datas.Contains(data))
            {
                Datas.Add(data);
            }
        }
    }

    /// <summary>
    /// Scans the list in order and returns the first row with a matching id, or null when none
    /// matches.
    /// </summary>
    public static AdvertisementData GetData(int id)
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
}
