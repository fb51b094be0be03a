/*
 * Holds ranking reward rows in one static list shared by every instance, loaded from the local
 * PvpRankingReward table, and finds a row by id or by a player's rank.
 */
using System.Collections.Generic;


public class PvpRankingRewardTable : Lorneren.DataTable
{
	
	static List<PvpRankingRewardData> s_datas = new List<PvpRankingRewardData>();
	public static List<PvpRankingRewardData> Datas { get { return s_datas; } }
	
	const string tableName = "PvpRankingReward";
	
	/// <summary>
	/// 파일로부터 데이터 로딩
	/// </summary>
	public void loadDatas()
	{
		LoadLocalFile(tableName);
	}
	
	public override void InsertData(List<JSONObject> datas)
	{
		// Null input keeps the current rows.
		if(null == datas)
			return;
		
		Datas.Clear();
		
		for(int i = 0;i < datas.Count; i++)
		{
			PvpRankingRewardData item = new PvpRankingRewardData(datas[i]);		
			// Rows that Contains already finds in the list are dropped, so the first copy stays.
			if(!Datas.Contains(item))
				Datas.Add(item);						
		}
		
	}
	
	
	public static PvpRankingRewardData GetData(int id)
	{	
		for(int i = 0; i < Datas.Count; i++)
		{
			if(id == Datas[i].id)
				return Datas[i];
		}
		
		return null;
	}
	
	public static PvpRankingRewardData GetData(int rank, int total)
	{	
		// Ranks up to 100 match rows whose two operators are both Nothing and whose range contains
		// the rank; the first match in list order wins.
		if(100 >= rank)
		{
			for(int i = 0; i < Datas.Count; i++)
			{
				if((int)RankOperator.Nothing == (int)Datas[i].RankOperators[0] && 
					(int)RankOperator.Nothing == (int)Datas[i].RankOperators[1] &&
					Datas[i].Ranks[0] <= rank && 
					Datas[i].Ranks[1] >= rank)
					return Datas[i];
				
			}
		}
		else
		{
			// Above 100 the rank becomes a percent: 250 of 1000 gives 25.0, which is matched
			// against rows whose second operator is Percent.
			float percent = ((float)rank / (float)total) * 100.0f;
			for(int i = 0; i < Datas.Count; i++)
			{
				if(RankOperator.Percent == Datas[i].RankOperators[1] && 
					Datas[i].Ranks[0] <= percent && 
					Datas[i].Ranks[1] >= percent)
					return Datas[i];
			}
		}
		
		return null;
	}
	
}
