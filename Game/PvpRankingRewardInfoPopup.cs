/*
 * Loads the reward pool and ranking reward tables, then fills one cell per ranking reward row in
 * descending id order, numbering the cells from 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class PvpRankingRewardInfoPopup : PopupUI
{
	public PvpRankingInfoCell[] m_cells;

	void Start()
	{
		RewardPoolTable rewardPoolTable = new RewardPoolTable();
		rewardPoolTable.loadDatas();
		
		PvpRankingRewardTable rankRewardTable = new PvpRankingRewardTable();
		rankRewardTable.loadDatas();
		
		List<PvpRankingRewardData> rankReawrdDatas = PvpRankingRewardTable.Datas;
		// Sorts the shared static list in place, so later PvpRankingRewardTable.GetData lookups
		// scan rows in this descending-id order.
		rankReawrdDatas.Sort((xx, yy) => xx.id < yy.id ? 1 : (xx.id > yy.id ? -1 : 0));
		
		for(int i = 0; i < rankReawrdDatas.Count; i++)
		{
			m_cells[i].Show(i + 1, rankReawrdDatas[i].name, RewardPoolTable.GetData(rankReawrdDatas[i].RewardPoolID));
		}
	}
}
