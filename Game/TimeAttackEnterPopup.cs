/*
 * Popup that leads into the time attack mode. SetPopupInfo resets the league if needed, fills the
 * stage label, starts a countdown to the next midnight and records the first visit. It also logs a
 * daily analytics event before handing over to the base popup. The buttons start the time attack
 * scene, open the ticket reset popup, report the stored best rank, show a FAQ entry or open the
 * event shop. Each popup they open refreshes this one when it closes.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimeAttackEnterPopup : PopupUI {
	
	public UILabel m_currentStageLabel;

	public TimerUI m_resetTimerUI;

	void Start()
	{
		List< UILabel > languageLabels = UnityProxy.FindComponents<UILabel>( gameObject );
		LanguageHelper.AddonLanguageExt( languageLabels );
		
		// The ranking button is hidden when the popup starts, so onClickRanking is reached only if
		// something turns it back on.
		UnityProxy.SetGameObjectActive( gameObject , "BG/RankingButton" , false );
		
		UnityProxy.DumpTree( gameObject );
	}
	
	public override void SetPopupInfo( PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, object param = null ) 
	{
		SoundManager.instance.PlaySound( SoundManager.SoundType.effect , "voice_begiese" );

		// The reset check runs before Refresh, so the stage label reflects any reset that just
		// happened.
		DH_Singleton<TimeAttackLeagueManager>.Instance.CheckReset();
		
		Refresh();

		updateResetTimerUI();

		// The key is set once, on the first open, and the badge refresh then lets any badge tied
		// to it update.
		if( PlayerPrefs.GetInt( Config.SAVE_TIME_ATTACK_ENTER_KEY, 0 ) == 0 )
		{
			PlayerPrefs.SetInt( Config.SAVE_TIME_ATTACK_ENTER_KEY, 1 );
			
			UI_Singleton< BadgeManager >.Instance.Refresh();
		}

		if( DH_Singleton<AnalyticsManager>.Instance.isValid("timeattack_menu") )
		{
			DH_Singleton<AnalyticsManager>.Instance.Set( AnalyticsDateType.Daily, "timeattack_menu" );
		}

		base.SetPopupInfo( popupType, popupData, okAction, cancelAction, param );
	}
	
	public override void Refresh()
	{
		base.Refresh();
		
		TimeAttackLeagueData stageData = DH_Singleton<TimeAttackLeagueManager>.Instance.GetProgressFloorData();
		if( stageData )
		{
			if( m_currentStageLabel )
			{
				// Shows the current floor against the total, for example the current floor's
				// English name followed by "/30" for a 30-row table.
				m_currentStageLabel.text = string.Format( "[0ffffc]{0}[-]/{1}", stageData.name_eng, TimeAttackLeagueTable.Datas.Count );
			}
		}
		else
		{
			if( m_currentStageLabel )
			{
				// When no progress floor exists, the label falls back to the table's last entry,
				// still shown against the total.
				m_currentStageLabel.text = string.Format( "[0ffffc]{0}[-]/{1}", TimeAttackLeagueTable.LastTimeAttackLeagueData.name_eng, TimeAttackLeagueTable.Datas.Count );
			}
		}
	}

	void updateResetTimerUI()
	{
		if( m_resetTimerUI )
		{
			// The target is the start of tomorrow in local time: at 22:30 the timer counts
			// 01:30:00 down to midnight.
			var ds = System.DateTime.Now;
			ds = ds.AddDays(1);

			System.DateTime scheduleDate = ds.Date;
			m_resetTimerUI.setFinishedCallback( ()=>{ 
				// When the countdown ends it restarts itself toward the following midnight, so the
				// timer keeps running while the popup is open.
				updateResetTimerUI(); 
			});
			
			m_resetTimerUI.setTextType(TimerUI.TextType.HHMMSS);
			m_resetTimerUI.startTimer( scheduleDate, 1f );
		}
	}
	
	public void onClickEnter()
	{
		SoundManager.instance.PlaySound( SoundManager.SoundType.effect, "btn_main" );

		TimeAttackLeagueData stageData = DH_Singleton<TimeAttackLeagueManager>.Instance.GetProgressFloorData();
		
		if( stageData )
		{
			// The drone sound is stopped only when a drone object exists and is playing.
			if( UI_Singleton<DecorationManager>.Instance.m_droneObject && UI_Singleton<DecorationManager>.Instance.m_droneObject.status == CommonStatus.Play )
                SoundManager.instance.StopSound( SoundManager.SoundType.effect, "drone" );

			// Remaining buff time is saved before the scene is left.
			DH_Singleton<BuffManager>.Instance.SetBuffRemainTime();
             SceneTransitionManager.Instance.Show( ()=>
             {
            	// The scene loads inside the transition's callback, and the transition is hidden
            	// once the load is requested.
            	UnityEngine.SceneManagement.SceneManager.LoadScene("TimeAttackGameLayer"); 
            	SceneTransitionManager.Instance.Hide();
			 }, true );
		}
		else
		{
			// With no floor to play, the button opens the ticket reset popup instead, and that
			// popup's OK action refreshes this one.
			PopupUI.ShowPopup( PopupType.TimeAttackTicketResetPopup, null, ()=>{ Refresh(); }, null, true );
		}
	}
	
	public void onClickRanking()
	{
		SoundManager.instance.PlaySound( SoundManager.SoundType.effect , "btn_main" );
		
		DH_Singleton<MRUser>.Instance.ReportLeaderBoard( Config.LEADERBOARD_TIMEATTACK_ID, 
		                                                PlayerPrefs.GetInt( Config.SAVE_TIME_ATTACK_HIGH_RANK_KEY, 0 ),
		                                                ( (bool a) => { return; }  )
		                                                );
	}
	
	public void onClickInfo()
	{
		SoundManager.instance.PlaySound( SoundManager.SoundType.effect , "btn_main" );
		
		// Opens a fixed FAQ entry by its table id.
		FaqData data = FaqTable.GetData( 14 );
		
		FaqDetailPopupData popupData = new FaqDetailPopupData( data );
		PopupUI.ShowPopup( PopupType.FaqDetailPopup, popupData );
	}
	
	public void onClickReset()
	{
		SoundManager.instance.PlaySound( SoundManager.SoundType.effect , "btn_main" );
		
		PopupUI.ShowPopup( PopupType.TimeAttackTicketResetPopup, null, ()=>{ Refresh(); }, null, true );
	}
	
	public void onClickEvent()
	{
		SoundManager.instance.PlaySound( SoundManager.SoundType.effect , "btn_main" );
		
		ShopPopupData data = new ShopPopupData( ShopTabMenu.Event );
		// The event shop's close callback refreshes the popup so any purchase shows at once.
		MRUtil.ShowShopPopup( data, () => 
		                     { 
			Refresh(); 
		});
	}
}
