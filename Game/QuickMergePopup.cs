/**
 * @file 	: QuickMergePopup.cs
 * @brief	:
 */

using UnityEngine;

public class QuickMergePopup : PopupUI {
	#region Instance Properties

	public TimerUI m_timerUI					= null;
	public dhUIButton m_button					= null;

	#endregion

	// *******************************************************
	// インスタンスメソッド
	// *******************************************************
	#region Instance Method

	public override void SetPopupInfo ( PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, object param = null )
	{
		if ( m_timerUI )
		{
			// When the cooldown countdown ends, this callback makes Refresh check the ad again and
			// enable the button.
			m_timerUI.setFinishedCallback ( delegate()
			{
				Refresh ();
			});
		}

		// The state is refreshed before the base popup setup runs.
		Refresh ();

		base.SetPopupInfo ( popupType, popupData, okAction, cancelAction, param );
	}

	public override void Refresh()
	{
		base.Refresh ();

		// ret is true when the quick merge ad can be watched now.
		bool ret = DH_Singleton<AdvertisementStorageManager>.Instance.ValidAD ( Config.AD_STORAGE_QUICK_MERGE_ID );

		if ( m_timerUI )
		{
			// Timer
			m_timerUI.stopTimer ();
			// The timer is stopped and reset on every refresh, so a running countdown is never
			// started twice.
			m_timerUI.Reset ();

			if ( !ret )
			{
				// While the ad is unavailable, the timer counts down to the stored time in
				// one-second ticks.
				m_timerUI.startTimer ( DH_Singleton<AdvertisementStorageManager>.Instance.GetDateTime ( Config.AD_STORAGE_QUICK_MERGE_ID ), 1.0f );
			}
		}

		// Button
		if ( m_button ) {
			// The button is enabled only when the ad is available.
			m_button.Enabled = ret;
		}
	}

	#endregion

	// *******************************************************
	// 이벤트 핸들러 델리게이트 메서드
	// *******************************************************
	#region Event Handler

	public void onClickAD()
	{
		// Plays the rewarded video with id 3. On success it grants quick merge time, starts the
		// QuickMergeAdDelayTimeSec cooldown, updates the game UI, closes the popup and records one
		// ad view.
		UI_Singleton<AdvertisementManager>.Instance.ShowRewardBasedVideo ( 3, delegate(bool success)
		{
			if ( success )
			{
				DH_Singleton<MRUser>.Instance.PurchaseQuickMergeTime ();

				DH_Singleton<AdvertisementStorageManager>.Instance.WatchAd ( Config.AD_STORAGE_QUICK_MERGE_ID, ConfigTable.QuickMergeAdDelayTimeSec );

				UI_Singleton<GameUI>.Instance.UpdageQuickMerge ();

				HideUI ();

				DH_Singleton<RecordManager>.Instance.Add(RecordType.WatchAD, 1);
			}
		} );
	}

	public void onClickPay()
	{
		// Costs 10 diamonds. When UseDiamond returns false, the shop prompt opens instead.
		if ( Wealth.Instance.UseDiamond ( 10 ) )
		{
			DH_Singleton<MRUser>.Instance.PurchaseQuickMergeTime ();

			UI_Singleton<GameUI>.Instance.UpdageQuickMerge ();

			// Analytics
			if ( DH_Singleton<AnalyticsManager>.Instance.isValid ( "cash_quickmerge" ) ) {
				DH_Singleton<AnalyticsManager>.Instance.Set ( AnalyticsDateType.DailyCount, "cash_quickmerge", null );
			}

			HideUI ();
		}
		else
		{
			var inducePopupData = new ShopInducePopupData( LangPack.Get ( "ShopInducePopupDescCash" ) );

			PopupUI.ShowPopup( PopupType.ShopInducePopup, inducePopupData, delegate() {
				var shopPopupData = new ShopPopupData( ShopTabMenu.Other );
				// Refreshes the popup after the shop closes.
				MRUtil.ShowShopPopup( shopPopupData, delegate() {
					Refresh ();
				});
			}, null, true);
		}
	}
	#endregion
}
