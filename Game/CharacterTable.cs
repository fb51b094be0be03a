/*
 * Holds every character row in a static list shared by all instances and finds rows by id.
 */
using UnityEngine;
using System.Collections.Generic;
using Lorneren;

public class CharacterTable : DataTable
{
    #region Hide & Fields

    const string tableName = "Characters";
    static List<CharacterData> s_datas = new List<CharacterData>();

    #endregion
    #region Properties

    public static List<CharacterData> Datas { get { return s_datas; } }

    #endregion
    #region Methods

    public void loadDatas()
    {
        LoadLocalFile(tableName, true);
    }

    /// <summary>
    /// A null batch is ignored and the current rows are kept. Otherwise the list is emptied and
    /// refilled in input order.
    /// </summary>
    public override void InsertData(List<JSONObject> datas)
    {
        if (datas == null)
        {
            return;
        }

        Datas.Clear();

        for (int i = 0; i < datas.Count; ++i)
        {
            CharacterData data = new CharacterData(datas[i]);
            if (!Datas.Contains(data))
            {
                Datas.Add(data);
            }
        }
    }

    /// <summary>
    /// A linear scan that returns the first row with this id, or null when none matches.
    /// </summary>
    public static CharacterData GetData(int id)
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

    #endregion
}
