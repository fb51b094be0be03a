/*
 * Result screen for a won PVP match: formats the lap time, shows the trophy change and badge
 * count, and enlarges the background and shows the streak bonus when the winning streak is above
 * 1. Its buttons go back to the game scene, retry, or open the ranking or an FAQ entry.
 */
using UnityEngine;

public class PvpResultWinPopup : PopupUI
{
	public UISprite m_bgSprite;
	public UILabel m_recordLabel;
	public UILabel m_nightmareLabel;
	public PvpTrophyUI m_pvpTrophyUI;
	
	[Header("Winning Streak")]
	public GameObject m_winningStreakObject;
	public UILabel m_winningStreakTextLabel;
	public UILabel m_winningStreakValueLabel;
	
	[Header("Height")]
	public int MinHeight;
	public int MaxHeight;
	
	public override void SetPopupInfo( PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, object param = null)
	{	
		SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "vs_result_win", false);
		
		PvpResultWinPopupData data = popupData as PvpResultWinPopupData;
		if(data)
		{
			if(m_recordLabel)
			{
				// Over one minute the time shows as minutes and seconds: 75.5 becomes 01:15.500,
				// while 42.25 becomes 42.250.
				if(1 < (data.LapTime / 60.0f))
					m_recordLabel.text = string.Format("{0:00}:{1:00.000}", (int)(data.LapTime / 60.0f), (data.LapTime % 60.0f));
				else
					m_recordLabel.text = string.Format("{0:00.000}", (data.LapTime % 60.0f));
			}
			
			if(m_pvpTrophyUI)
				m_pvpTrophyUI.Show(data.preScore, data.currentScore);
			
			if(m_nightmareLabel)
				m_nightmareLabel.text = string.Format("{0}", ConfigTable.PvpRewardNightmareTeamBadgeWin);
			
			if(m_bgSprite)
				m_bgSprite.height = (1 >= data.winningStreak ? MinHeight : MaxHeight);
			
			if(m_winningStreakObject)
				m_winningStreakObject.SetActive(1 < data.winningStreak);
			
			if(1 < data.winningStreak)
			{
				if(m_winningStreakTextLabel)
					m_winningStreakTextLabel.text = string.Format(LangPack.Get("PvpWinningStreakDesc"), data.winningStreak);
				
				if(m_winningStreakValueLabel)
					m_winningStreakValueLabel.text = string.Format("{0}", (Mathf.Min(ConfigTable.PvpMaxWinningStreakRewardCount, data.winningStreak) - 1) * ConfigTable.PvpWinningStreakRewardBadge);
			}
		}
		
		base.SetPopupInfo( popupType, popupData, okAction, cancelAction, param);
	}
	
	public override void Refresh()
	{
		base.Refresh();
	}
	
	public void onClickExit()
	{
		SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString(), false);
		SceneTransitionManager.TransitionGameScene();
	}
	
	public void onClickRetry()
	{
		OnClickOK();
	}
	
	public void onClickRanking()
	{
		SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString(), false);
		MRUtil.ShowPvpRankingPopup();
	}
	
	public void onClickInfo()
	{
		SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString(), false);
		FaqDetailPopupData popupData = new FaqDetailPopupData(FaqTable.GetData(27));
		// Opens FAQ entry 27.
		PopupUI.ShowPopup(PopupType.FaqDetailPopup, popupData, null, null, true);
	}
}

/// <summary>
/// Match results handed to the popup, settable only at construction or by subclasses.
/// </summary>
public class PvpResultWinPopupData : PopupData
{	
	public float LapTime
	{
		get; protected set;
	}
	
	public int preScore
	{
		get; protected set;
	}
	
	public int currentScore
	{
		get; protected set;
	}
	
	public int winningStreak
	{
		get; protected set;
	}
	
	public PvpResultWinPopupData(float lapTime, int preScore, int currentScore, int winningStreak)
	{
		LapTime = lapTime;
		this.preScore = preScore;
		this.currentScore = currentScore;
		this.winningStreak = winningStreak;
	}
}
