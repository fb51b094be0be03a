/*
 * Result screen for a lost PVP match: plays the lose sound, shows the trophy change and the badge
 * count from ConfigTable, and offers exit, retry and ranking buttons.
 */
using UnityEngine;

public class PvpResultFailPopup : PopupUI
{
	public PvpTrophyUI m_pvpTrophyUI;
	public UILabel m_nightmareLabel;
	
	public override void SetPopupInfo( PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, object param = null)
	{	
		SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "vs_result_lose", false);
		
		PvpResultFailPopupData data = popupData as PvpResultFailPopupData;
		if(data)
		{
			if(m_pvpTrophyUI)
				m_pvpTrophyUI.Show(data.preScore, data.currentScore);
			
			if(m_nightmareLabel)
				m_nightmareLabel.text = string.Format("{0}", ConfigTable.PvpRewardNightmareTeamBadgeLose);
		}
		
		base.SetPopupInfo( popupType, popupData, okAction, cancelAction, param);
	}
	
	public void onClickExit()
	{
		SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString(), false);
		SceneTransitionManager.TransitionGameScene();
	}
	
	public void onClickRetry()
	{
		// Retry goes through the base popup's OK handling.
		OnClickOK();
	}
	
	public void onClickRanking()
	{
		MRUtil.ShowPvpRankingPopup();
	}
}

/// <summary>
/// Scores before and after the match, settable only at construction or by subclasses.
/// </summary>
public class PvpResultFailPopupData : PopupData
{
	public int preScore
	{
		get; protected set;
	}
	
	public int currentScore
	{
		get; protected set;
	}
	
	public PvpResultFailPopupData(int preScore, int currentScore)
	{
		this.preScore = preScore;
		this.currentScore = currentScore;
	}
}
