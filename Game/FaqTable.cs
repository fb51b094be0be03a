/*
 * Loads FAQ records from the local "Faq" table into a static list that FaqPopup reads and GetData
 * searches by id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Lorneren;

public class FaqTable : DataTable
{
    /// <summary>
    /// Faq row ids asked for by name.
    /// </summary>
    public static class FAQ_ID
    {
        public const int GEM = 30;
    }

    /// <summary>
    /// Static, so it is shared by every instance and grows across repeated inserts.
    /// </summary>
    static List<FaqData> s_datas = new List<FaqData>();
    public static List<FaqData> Datas { get { return s_datas; } }
    const string tableName = "Faq";
    public void loadDatas()
    {   
		LoadLocalFile( tableName );
    }

    public override void InsertData(List<JSONObject> datas)
    {
        if (datas == null)
            return;

        for (int i = 0; i < datas.Count; i++)
        {
            FaqData workingData = new FaqData(datas[i]);
            // An entry is skipped when Contains already finds it in the list.
            if (true != Datas.Contains(workingData))
                Datas.Add(workingData);
        }
    }
    /// <summary>
    /// A linear scan returns the first entry with a matching id, or null if there is none.
    /// </summary>
    public static FaqData GetData(int id)
    {
        for (int i = 0; i < Datas.Count; ++i)
        {
            if (Datas[i].id == id)
                return Datas[i];
        }

        return null;
    }
}
