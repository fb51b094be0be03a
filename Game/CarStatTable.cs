/*
 * Loads the CarStats table from a local file and keeps its rows as CarStatData objects in one
 * static list that every instance shares. InsertData adds rows, and the static GetData looks a row
 * up by id.
 */
using Lorneren;
using System.Collections.Generic;

public class CarStatTable : DataTable
{
    #region CONST
    private const string tableName = "CarStats";
    #endregion

    private static List<CarStatData> s_datas = new List<CarStatData>();
    public static List<CarStatData> Datas
    {
        get { return s_datas; }
    }

    #region Method
    public void loadDatas()
    {
        LoadLocalFile(tableName);
    }

    public override void InsertData(List<JSONObject> datas)
    {
        // A null batch is ignored and leaves the list as it is.
        if (datas == null)
        {
            return;
        }

        for (int i = 0; i < datas.Count; i++)
        {
            // The list is not cleared first, so each batch is appended, and an entry is skipped
            // when the list already contains an equal one.
            CarStatData d = new CarStatData(datas[i]);
            if (!Datas.Contains(d))
                Datas.Add(d);
        }
    }

    public static CarStatData GetData(int id)
    {
        // Linear search returning the first row with the id, or null when none matches.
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
