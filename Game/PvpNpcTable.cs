/*
 * Loads the "PvpNpc" table from a local file and keeps its rows in one static list of PvpNpcData
 * shared by all callers, searched by id.
 */
using Lorneren;
using System.Collections.Generic;

public class PvpNpcTable : DataTable
{
    private const string tableName = "PvpNpc";

    public static List<PvpNpcData> Datas
    {
        get { return s_datas; }
    }
    private static List<PvpNpcData> s_datas = new List<PvpNpcData>();
            
    public void loadDatas()
    {
        LoadLocalFile(tableName, true);
    }
    
    public override void InsertData(List<JSONObject> datas)
    {
        if (datas == null)
            return;

        // Each load replaces the previous rows, while a null input returns early and leaves them
        // untouched.
        Datas.Clear();

        for (int i = 0; i < datas.Count; ++i)
        {
            PvpNpcData tD = new PvpNpcData(datas[i]);

            // Skips a row equal to one already added.
            if (!Datas.Contains(tD))
            {
                Datas.Add(tD);
            }
        }
    }

    public static PvpNpcData GetData(int id)
    {
        // Linear search returning the first row with a matching id, or null if none matches.
        for (int i = 0; i < Datas.Count; ++i)
        {
            if (Datas[i].id == id)
                return Datas[i];
        }
        return null;
    }
}
