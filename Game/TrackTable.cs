/*
 * Static list of track definitions, filled from the local "Tracks" table, with linear lookups by
 * id or by team id.
 */
using System.Collections.Generic;
using UnityEngine;
using Lorneren;

public class TrackTable : DataTable 
{
    const string tableName = "Tracks";

    static List<TrackData> s_datas = new List<TrackData>();
    public static List<TrackData> Datas { get { return s_datas; } }

    public void loadDatas()
    {
        LoadLocalFile(tableName, true);
    }

    public override void InsertData(List<JSONObject> datas)
    {
        // Null input keeps the current list; any other input replaces it completely.
        if (datas == null)
            return;

        Datas.Clear();
        for (int i = 0; i < datas.Count; ++i)
        {
            TrackData data = new TrackData(datas[i]);
            // Duplicates are judged by TrackData's own equality, and only the first copy is kept.
            if (!Datas.Contains(data))
                Datas.Add(data);
        }
    }        

    public static TrackData GetData(int id)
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

    /// <summary>
    /// Returns the first track with that team id, or null if none has it.
    /// </summary>
    public static TrackData GetDataWithTeamID(int teamID)
    {
        for (int i = 0; i < Datas.Count; ++i)
        {
            if (Datas[i].TeamID == teamID)
            {
                return Datas[i];
            }
        }
        
        return null;
    }
}
