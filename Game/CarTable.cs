/*
 * Loads the Cars table into one static list of CarData that every instance shares, and offers
 * lookups by id, by garage type and by rare upgrade chain. InsertData replaces the list's
 * contents, while GetRareCarFlow builds its chain dictionary once and then keeps returning it.
 */
using Lorneren;
using System.Collections.Generic;

public class CarTable : DataTable
{
    #region CONST
    private const string tableName = "Cars";
    #endregion

    private static List<CarData> s_datas = new List<CarData>();
    public static List<CarData> Datas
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

        // Each non-null batch replaces everything loaded before.
        Datas.Clear();
        for (int i = 0; i < datas.Count; i++)
        {
            CarData d = new CarData(datas[i]);
            if (!Datas.Contains(d))
                Datas.Add(d);
        }
    }

    public static CarData GetData(int id)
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

    public static List<CarData> GetDataWithGarageType(GarageType type, bool collectView = true)
    {
        List<CarData> list = new List<CarData>();
        for (int i = 0; i < Datas.Count; i++)
        {
            // Both the garage type and the CollectView flag must match, so by default only cars
            // shown in the collection are returned.
            if (Datas[i].Type == type && Datas[i].CollectView == collectView)
            {
                list.Add(Datas[i]);
            }
        }

        return list;
    }

    /// <summary>
    /// Filled on the first GetRareCarFlow call that finds any rare collectable car, and not rebuilt
    /// after InsertData reloads Datas.
    /// </summary>
    static Dictionary<int, List<int>> m_rareCarFlowDict = new Dictionary<int, List<int>>();
    //희귀차량 플로우
    public static Dictionary<int, List<int>> GetRareCarFlow()
    {
        // A non-empty dictionary is returned as is; an empty one is rebuilt on every call.
        if (0 < m_rareCarFlowDict.Count)
            return m_rareCarFlowDict;

        for (int i = 0; i < Datas.Count; i++)
        {
            if (Datas[i].Type == GarageType.Rare && Datas[i].CollectView)
            {
                List<int> list = new List<int>();
                list.Add(Datas[i].id);
                // Follows NextID links until GetData returns null, so a rare car 10 whose NextID
                // is 11, where 11 points to an id not in the table, maps to the list {10, 11}.
                CarData nextData = GetData(Datas[i].NextID);
                while (nextData)
                {
                    list.Add(nextData.id);
                    nextData = GetData(nextData.NextID);
                }
                m_rareCarFlowDict.Add(Datas[i].id, list);
            }
        }
        return m_rareCarFlowDict;
    }
    #endregion
}
