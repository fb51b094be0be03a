/*
 * Shop cell for the Other menu, whose items are paid for with an ad view, diamonds or gold. Show
 * fills the ad item description, then Refresh sets the button sprite, icon and label. For ad items
 * on cooldown, Refresh also runs a timer whose finish calls Refresh again. onClick plays a
 * rewarded video or spends the currency, then grants rewards and shows a result popup, or offers
 * the shop when funds fall short.
 */
using UnityEngine;
using System.Collections.Generic;

public class OtherShopCell : ShopCell
{
	public TimerUI m_timerUI;
	
	/// <summary>
	/// The countdown shows minutes and seconds; when it ends, Refresh re-checks ValidAD so the
	/// button can re-enable.
	/// </summary>
	void Start(){
		if ( m_timerUI ) {
			m_timerUI.setTextType(TimerUI.TextType.MMSS);
			m_timerUI.setFinishedCallback (delegate() {
				Refresh ();	
			});
		}
	}
	
	public override void Show (ShopData data)
	{
		base.Show (data);
		
		// Only ad items get a custom description, chosen by the first reward type in the pool;
		// other items keep the label's existing text.
		if ( data != null && m_data.priceType == PriceType.AD && m_descLabel ) {
			// Gold ads show ten times CarPurchasePrice. Team badge ads show RewardValues[0] x 2 x
			// 2^floor(Level / 10), e.g. base 5 at level 23 gives 5 x 2 x 4 = 40.
			if ( data.RewardPoolData.RewardTypes[0] == RewardType.Gold )
				m_descLabel.text = string.Format( LangPack.Get("ShopAdGoldDesc"), DH_Singleton<RecordManager>.Instance.CarPurchasePrice * 10 );
			else
			if ( data.RewardPoolData.RewardTypes[0] == RewardType.TeamBadge )
                //팀 뱃지 상품 개선으로 복잡해지는 일이 많아져서 구조를 변경해주었습니다.
                m_descLabel.text = string.Format(LangPack.Get("ShopAdTeamBadgeDesc"), data.RewardPoolData.RewardValues[0] * 2 * Mathf.Pow(2f, (float)Mathf.FloorToInt( (float)(DH_Singleton<MRUser>.Instance.Level / 10) ) ));
            else
			if ( data.RewardPoolData.RewardTypes[0] == RewardType.Diamond )
                m_descLabel.text = string.Format("观看广告后，免费获得{0}点券", data.RewardPoolData.RewardValues[0]);
		}
		
		// Also runs for null data; Refresh's own part returns right after base.Refresh.
		Refresh ();
	}
	
	public override void Refresh (){
		base.Refresh ();
		
		if ( m_data == null )
			return ;
		
		bool validAD = true;	
		// Non-ad items always count as available; only ad items depend on the cooldown kept by
		// AdvertisementStorageManager.
		if ( m_data.priceType == PriceType.AD ) {
			validAD = DH_Singleton<AdvertisementStorageManager>.Instance.ValidAD(m_data.AdId);	
			
			if ( m_timerUI ) {
				// The timer is stopped and reset on every refresh, then restarted toward
				// GetDateTime(AdId) only while the ad is unavailable.
				m_timerUI.stopTimer();
				m_timerUI.Reset();
				if ( !validAD )
					m_timerUI.startTimer( DH_Singleton<AdvertisementStorageManager>.Instance.GetDateTime(m_data.AdId), 1f );
			}
		}
		
		if ( m_button ) {
			// Ad items get the yellow sprite and a FREE label; priced items get green with the
			// price number.
			m_button.m_normalSpriteName = m_data.priceType == PriceType.AD ? "btn_yellow" : "btn_green";
			m_button.Enabled = validAD;
			m_button.SetIconSpriteName( MRUtil.GetPriceIcon(m_data.priceType) );
			m_button.SetValue( m_data.priceType == PriceType.AD ? "FREE" : string.Format("{0}", m_data.Price) );
		}
	}
	
	public override void onClick ()
	{
		base.onClick ();
		
		if ( m_data == null )
			return ;
		
		if ( m_data.priceType == PriceType.AD ) {
			// 광고 보기 종류 위치.
			UI_Singleton<AdvertisementManager>.Instance.ShowRewardBasedVideo(m_data.AdId, 
				(success) => {
					// ValidAD is checked again inside the callback, so a video that ends after the
					// cooldown started grants nothing. WatchAd then starts a new cooldown of
					// AdIntervalSec before any reward is given.
					if( success && DH_Singleton<AdvertisementStorageManager>.Instance.ValidAD(m_data.AdId) )
					{
					    DH_Singleton<AdvertisementStorageManager>.Instance.WatchAd(m_data.AdId, m_data.AdIntervalSec);
					
					    // The team badge ad is matched by id before the reward-type checks. The
					    // third argument is the shown total minus the pool's base value, e.g. 40 -
					    // 5 = 35 for base 5 at level 23.
					    if( m_data.id == Config.CONST_TEAM_BADGE_AD ){
                            //팀 뱃지 상품 개선으로 복잡해지는 일이 많아져서 구조를 변경해주었습니다.
                            List<RewardResult> rewardResultList = MRUtil.ReceiveRewardPool(m_data.RewardPoolData, 1, 
                                (int)((m_data.RewardPoolData.RewardValues[0] * 2) * Mathf.Pow(2f, (float)Mathf.FloorToInt(DH_Singleton<MRUser>.Instance.Level / 10))) - m_data.RewardPoolData.RewardValues[0] );
                            PurchaseResultPopupData data = new PurchaseResultPopupData("TEAM BADGE BOX", rewardResultList);
				            PopupUI.ShowPopup(PopupType.PurchaseResultPopup, data, null, null, true);
                        }
                        else
                        if( m_data.RewardPoolData.RewardTypes[0] == RewardType.Gold ){
						    // Same amount as the description, ten times CarPurchasePrice, added
						    // directly instead of through the reward pool.
						    int gold = DH_Singleton<RecordManager>.Instance.CarPurchasePrice * 10;
						    Wealth.Instance.AddGold( gold );
						    PopupUI.ShowPopup(PopupType.RewardPopup, new RewardPopupData(LangPack.Get("PurchaseCompleteDesc"), "quest_gold", gold.ToString(), false){ title = "Purchase Complete" }, null, null, true);
                        }else{
                            MRUtil.ReceiveRewardPool(m_data.RewardPoolData, 1, 0);
                            RewardPopupData data = new RewardPopupData(m_data.RewardPoolData, LangPack.Get("PurchaseCompleteDesc"), "Purchase Complete", false);
				            PopupUI.ShowPopup(PopupType.RewardPopup, data, null, null, true);
                        }
                    }
				} );
		}else{
            // Cash team badges go through PurchasePopup instead of paying here.
            if ( m_data.id == Config.CONST_TEAM_BADGE_CASH ) {
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);
                PurchasePopupData purchaseData = new PurchasePopupData ( m_data );
                PopupUI.ShowPopup (PopupType.PurchasePopup, purchaseData, null, null, true);
            } else {
                // The buy sound plays before payment is checked, so it also plays when funds fall
                // short.
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "buy", false);
                if ( m_data.priceType == PriceType.Diamond ) {
                    // A false result from UseDiamond leads to a shop-induce popup whose OK action
                    // opens the Other shop tab and refreshes this cell when that shop closes.
                    if ( Wealth.Instance.UseDiamond(m_data.Price) ) {
                        // 구매 성공.
                        MRUtil.ReceiveRewardPool(m_data.RewardPoolData, 1, 0);
                        RewardPopupData data = new RewardPopupData(m_data.RewardPoolData, LangPack.Get("PurchaseCompleteDesc"), "Purchase Complete", false);
                        PopupUI.ShowPopup(PopupType.RewardPopup, data, null, null, true);

					    // Diamond purchases are counted under this key only when AnalyticsManager
					    // reports it as valid.
					    if( DH_Singleton<AnalyticsManager>.Instance.isValid("cash_superrarebox") )
						    DH_Singleton<AnalyticsManager>.Instance.Set(AnalyticsDateType.DailyCount, "cash_superrarebox", null);
                    }else{
                        ShopInducePopupData popupData = new ShopInducePopupData(LangPack.Get("ShopInducePopupDescCash"));
                        PopupUI.ShowPopup(PopupType.ShopInducePopup, popupData, () => {
                            ShopPopupData data = new ShopPopupData(ShopTabMenu.Other);
                            MRUtil.ShowShopPopup(data, () => {
                                Refresh();
                            });
                        }, null, true);
                    }
                }else{
                    // Gold follows the diamond flow without analytics; items with any other price
                    // type get only the sound.
                    if ( m_data.priceType == PriceType.Gold ) {
                        if ( Wealth.Instance.UseGold(m_data.Price) ) {
                            // 구매 성공.
                            MRUtil.ReceiveRewardPool(m_data.RewardPoolData, 1, 0);
                            RewardPopupData data = new RewardPopupData(m_data.RewardPoolData, LangPack.Get("PurchaseCompleteDesc"), "Purchase Complete", false);
                            PopupUI.ShowPopup(PopupType.RewardPopup, data, null, null, true);
                        }else{
                            ShopInducePopupData popupData = new ShopInducePopupData(LangPack.Get("ShopInducePopupDescGold"));
                            PopupUI.ShowPopup(PopupType.ShopInducePopup, popupData, () => {
                                ShopPopupData data = new ShopPopupData(ShopTabMenu.Other);
                                MRUtil.ShowShopPopup(data, () => {
                                    Refresh();
                                });
                            }, null, true);
                        }
                    }
                }
            }
		}
	}
}
