/*
 * Shows the offline reward when the popup starts. It reads the time since quit and the gold amount
 * returned by OnOfflineReward from MRUser and formats both into labels. When the
 * OfflineRewardRateUp buff exists, it also spells out the time x gold-per-second x percent
 * formula. Watching a rewarded ad adds that same gold to Wealth and closes the popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class OfflineRewardPopup : PopupUI
{
	public UILabel m_timeLabel;
	public UILabel m_rewardLabel;
	
	public UILabel m_offlineRewardFormulaLabel;
	
	int m_rewardGold = 0;
	
	void Start(){
		List<UILabel> labels = UnityProxy.FindComponents<UILabel>(gameObject);
		LanguageHelper.AddonLanguageExt( labels );  // 폰트 언어셋 추가.
		
		TimeSpan time = DH_Singleton<MRUser>.Instance.GetQuitTimeDistance();
		m_rewardGold = DH_Singleton<MRUser>.Instance.OnOfflineReward();
		
		float t = (float)time.TotalSeconds;
		string timeString = string.Empty;
		// Above one hour the format includes hours; e.g. t = 5000 gives 1, (5000 % 3600) / 60 = 23
		// and 1400 % 60 = 20.
		if( 1 < time.TotalHours )
			timeString = string.Format(LangPack.Get("TextFormat_HHMMSS"), (int)Mathf.Floor( t / 3600 ), (int)Mathf.Floor( t % 3600 / 60 ), (int)Mathf.Floor( t % 3600 % 60 ));
		else
			timeString = string.Format(LangPack.Get("TextFormat_MMSS"), (int)Mathf.Floor( t % 3600 / 60 ), (int)Mathf.Floor( t % 3600 % 60 ));
		
		if ( m_timeLabel ) m_timeLabel.text = string.Format ( "{0} {1}", LangPack.Get("OfflineTime"), timeString );
		if ( m_rewardLabel ) m_rewardLabel.text = string.Format ("{0:#,##0}", m_rewardGold);
		
		Buff buff = DH_Singleton<BuffManager>.Instance.GetBuff(SkillType.OfflineRewardRateUp);
		if ( buff ) {
			// Past the configured cap the formula text uses a fixed 12:00:00, while the time label
			// above already shows the real duration.
			if( Config.CONST_MAX_OFFLINE_REWARD_HOUR < time.TotalHours )
				timeString = string.Format(LangPack.Get("TextFormat_HHMMSS"), 12, 0, 0);
			if( m_offlineRewardFormulaLabel )
				m_offlineRewardFormulaLabel.text = string.Format("{0} x {1:0.####}G x {2}%", timeString, Mathf.Max(1, DH_Singleton<MRUser>.Instance.HighGoldPerSec), buff.Value * buff.Data.ViewRate);
		}
	}
	
	/// <summary>
	/// "광고 보고 받기" 버튼
	/// </summary>
	public void onClickAD(){
		// 광고 보기 종류 위치.
		UI_Singleton<AdvertisementManager>.Instance.ShowRewardBasedVideo(AdvertisementResource.OfflineReward,
            (success)=>{
				// Gold is added only when the ad finished successfully; on failure the popup stays
				// open.
				if( success ){
					DH_Singleton<RecordManager>.Instance.Add(RecordType.WatchAD);
				    Wealth.Instance.AddGold(m_rewardGold);	
                    HideUI();
                }
			}
		);
	}
}
