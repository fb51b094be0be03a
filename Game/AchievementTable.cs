/*
 * Loads the Achievements table from a local file and keeps its rows in a static list shared by
 * every instance. AchievementManager and Achievement build and resolve their entries from this
 * list.
 */
using LitJson;

using System;
using System.Collections.Generic;
using UnityEngine;

using Debug = UnityEngine.Debug;

/// <summary>
/// 업적 데이터 테이블.
/// </summary>
public class AchievementTable : Lorneren.DataTable
{
    private const string tableName = "Achievements";

    #region implements
    private static List<AchievementData> s_datas = new List<AchievementData>();
    #endregion

    #region interface

    public static List<AchievementData> Datas { get { return s_datas; } }
    #endregion

    #region functions
    public void loadDatas()
    {
        LoadLocalFile(tableName);
    }

    override public void InsertData(List<JSONObject> datas)
    {
        if(datas == null)
        {
            return;
        }

        for (int i=0; i<datas.Count; i++)
        {
            var data = new AchievementData(datas[i]);
            // Rows that Contains already finds are skipped, so inserting the same data twice does
            // not duplicate entries.
            if(Datas.Contains(data) == false)
            {
                Datas.Add(data);
            }
        }
    }

    /// <summary>
    /// Linear search by id; returns null when no row matches.
    /// </summary>
    public static AchievementData GetData(int id)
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
    #endregion
}
