/*
 * Shows and grants a PVP ranking reward. SetPopupInfo takes the reward row either from the popup
 * data, shown as rank 1 with score 0, or from the pending PVP reward message in MessageManager.
 * _show then draws the rank art, grants the pool's rewards, fills the reward cells and marks the
 * pending message as received.
 */
using UnityEngine;

public class PvpRankingRewardPopup : PopupUI
{
	public UITexture m_imageTexture;
	public PvpRankUI m_myRankUI;
	public PlayerLevelUpCell[] m_rewardCells;
	public UIGrid m_grid;
	public UISprite m_effectSprite;
	public GameObject m_effectRotationObject;
	
	public override void SetPopupInfo( PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, object param = null)
	{	
		SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "vs_result_win", false);
		
		PvpRankingRewardPopupData data = popupData as PvpRankingRewardPopupData;
		if(data)
		{
			RewardPoolData poolData = RewardPoolTable.GetData(data.PvpRankingRewardData.RewardPoolID);
			if(poolData)
			{
				_show(1, 0, poolData);
			}
		}
		else
		{
			// On this path the rank comes from RewardResult.ID, and RewardResult.Value is the
			// total used for percent ranks.
			if(DH_Singleton<MessageManager>.Instance.PvpRewardMessage)
			{
				int rank = DH_Singleton<MessageManager>.Instance.PvpRewardMessage.RewardResult.ID;
				int score = 0;
				// If the text fails to parse, the score stays 0.
				int.TryParse(DH_Singleton<MessageManager>.Instance.PvpRewardMessage.texts[0], out score);
				
				PvpRankingRewardData rankReawrdData = PvpRankingRewardTable.GetData(rank, DH_Singleton<MessageManager>.Instance.PvpRewardMessage.RewardResult.Value);
				if(rankReawrdData)
				{
					RewardPoolData poolData = RewardPoolTable.GetData(rankReawrdData.RewardPoolID);
					if(poolData)
					{
						_show(rank, score, poolData);
					}
				}
			}
		}
		
		base.SetPopupInfo( popupType, popupData, okAction, cancelAction, param);
	}
	
	private void _show(int rank, int score, RewardPoolData rewardPoolData)
	{
		// The art index is capped at 4: rank 2 uses pvp_reward_cha_2, and rank 37 uses
		// pvp_reward_cha_4.
		Util.SetUITexture(m_imageTexture, "PVP", string.Format("pvp_reward_cha_{0}", (4 <= rank ? 4 : rank)));
		
		if(m_effectRotationObject)
			m_effectRotationObject.SetActive(4 > rank);
		
		if(m_effectSprite)
			m_effectSprite.color = (4 <= rank ? Util.hexToColor("0ffffc") : Util.hexToColor("FCFF12FF"));
		
		if(m_myRankUI)
			m_myRankUI.Show(rank, string.Empty, score);
		
		if(rewardPoolData)
		{
			// Grants the rewards before they are drawn.
			MRUtil.ReceiveRewardPool(rewardPoolData);
			
			for(int i = 0; i < rewardPoolData.RewardTypes.Length; i++)
			{
				// Cells appear staggered, the third after 0.4 seconds; the cell array needs at
				// least as many entries as the pool has reward types.
				m_rewardCells[i].Show(rewardPoolData.RewardTypes[i], rewardPoolData.RewardIDs[i], rewardPoolData.RewardValues[i], i * 0.2f);
			}
			
			if(m_grid)
				m_grid.Reposition();
			
			if(DH_Singleton<MessageManager>.Instance.PvpRewardMessage)
				DH_Singleton<MessageManager>.Instance.ReceiveMessage(DH_Singleton<MessageManager>.Instance.PvpRewardMessage, (bool a) => {});
		}
	}
}

public class PvpRankingRewardPopupData : PopupData
{
	public PvpRankingRewardData PvpRankingRewardData;
	
	public PvpRankingRewardPopupData(PvpRankingRewardData data)
	{	
		PvpRankingRewardData = data;
	}
}
