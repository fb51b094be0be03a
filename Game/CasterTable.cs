/*
 * Loads the Casters table into one static list of CasterData that every instance shares, and
 * offers a lookup by id and a random pick by trigger type for CasterManager.
 */
using Lorneren;
using System.Collections.Generic;

public class CasterTable : DataTable
{
    #region CONST
    private const string tableName = "Casters";
    #endregion

    private static List<CasterData> s_datas = new List<CasterData>();
    public static List<CasterData> Datas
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
        if (datas == null)
        {
            return;
        }

        // Batches are appended without clearing, and an entry is skipped when the list already
        // contains an equal one.
        for (int i = 0; i < datas.Count; i++)
        {
            CasterData d = new CasterData(datas[i]);
            if (!Datas.Contains(d))
                Datas.Add(d);
        }
    }

    public static CasterData GetData(int id)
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

    public static CasterData RandomData(CasterTiriggerType type)
    {
        List<CasterData> list = new List<CasterData>();

        for (int i = 0; i < Datas.Count; i++)
        {
            if (Datas[i].CasterTiriggerType == type)
            {
                list.Add(Datas[i]);
            }
        }

        // Picks uniformly among the matching rows, since the integer Range excludes its upper
        // bound; with 3 matches the index is 0, 1 or 2. Returns null when nothing matches.
        return 0 < list.Count ? list[UnityEngine.Random.Range(0, list.Count)] : null;
    }
    #endregion
}
