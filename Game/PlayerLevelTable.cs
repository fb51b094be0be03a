/*
 * Loads the local "PlayerLevels" table into a static list of PlayerLevelData shared by every
 * instance and looked up by id.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerLevelTable : Lorneren.DataTable
{
    private static List<PlayerLevelData> s_datas = new List<PlayerLevelData>();
    private const string tableName = "PlayerLevels";

    public static List<PlayerLevelData> Datas
    {
        get { return s_datas; }
    }

    public void loadDatas()
    {
        this.LoadLocalFile(tableName, true);
    }

    public override void InsertData(List<JSONObject> datas)
    {
        if (datas == null)
            return;

        // Each insert replaces the whole list, and null input keeps the previous rows.
        Datas.Clear();

        for( int i = 0; i < datas.Count; ++i)
        {
            PlayerLevelData data = new PlayerLevelData(datas[i]);

            if (!Datas.Contains(data))
                Datas.Add(data);
        }
    }

    public static PlayerLevelData GetData(int id)
    {
        for( int i = 0; i < Datas.Count; ++i)
        {
            // Linear search that returns the first row with a matching id, or null when none
            // matches, for example for a level past the last row.
            if (Datas[i].id == id)
                return Datas[i];
        }

        return null;
    }
}
