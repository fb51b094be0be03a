/*
 * Holds the RewardPools table as a static list of RewardPoolData built from loaded JSON rows, with
 * lookup by id.
 */
using Lorneren;
using System.Collections.Generic;

/// <summary>
/// 보상 풀 테이블
/// </summary>
public class RewardPoolTable : DataTable
{
    // 테이블 이름.
    private const string tableName = "RewardPools";

    // 데이터.
    private static List<RewardPoolData> m_datas = new List<RewardPoolData>();
    public static List<RewardPoolData> Datas { get { return m_datas; } }

    // 데이터 로드.
    public void loadDatas()
    {
        LoadLocalFile(tableName, true);
    }

    // 로드된 데이터를 보관 리스트에 넣는다.
    public override void InsertData(List<JSONObject> datas)
    {
        // A null input leaves the current list untouched.
        if (datas == null)
        {
            return;
        }

        // Clearing first makes each insert replace the earlier contents instead of appending to
        // them.
        Datas.Clear();

        for (int i = 0; i < datas.Count; i++)
        {
            RewardPoolData data = new RewardPoolData(datas[i]);

            if (!Datas.Contains(data))
            {
                Datas.Add(data);
            }
        }
    }

    // ID로 보상 풀을 가저온다.
    public static RewardPoolData GetData(int id)
    {
        // Linear scan that returns the first entry with a matching id, or null when none matches.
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
