/*
 * Cell for an in-app package. Show fills the name, image, tag text, reward rows and the store's
 * localized price, then Refresh sets the limit text and button state from ShopStorageManager.
 * onClick buys through BillingManager. On success it calls OnComplete, grants the reward pool,
 * shows the result popup, records the purchase and refreshes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using VoxelBusters.DesignPatterns;

public class PackageShopCell : dhVerticalAlignItem {
    public UILabel m_nameLabel;
	public UILabel m_descLabel;
    public UISprite m_imageSprite;
	public UILabel m_saleLabel;
	public dhUIButton m_button;
	public GameObject m_renewalObject;
	
	[Header("Rewards")]
	public PackageRewardObject[] m_rewardObjects;
	public UIGrid m_grid;
	
	[HideInInspector]
	public Action OnComplete;
	
	private ShopData m_shopData;
	
	public void Show(ShopData shopData)
	{
		m_shopData = shopData;
		
        if (m_shopData) {
            if (m_nameLabel)
                m_nameLabel.text = shopData.name_eng;

            Util.SetUISpriteFileName(m_imageSprite, shopData.IconFileName);

            if (m_saleLabel)
                m_saleLabel.text = shopData.TagText;

            if (m_shopData.RewardPoolData) {
                // Reward slots past the pool's RewardTypes length are hidden; RewardIDs and
                // RewardValues are indexed with the same k, so they need at least as many entries.
                for (int k = 0; k < m_rewardObjects.Length; k++) {
                    if ( m_shopData.RewardPoolData.RewardTypes.Length > k )
                        m_rewardObjects[k].Show(m_shopData.RewardPoolData.RewardTypes[k], m_shopData.RewardPoolData.RewardIDs[k], m_shopData.RewardPoolData.RewardValues[k] );
                    else
                        m_rewardObjects[k].cacheGameObject.SetActive(false);
                }

                if (m_grid)
                    m_grid.Reposition();
            }
			
			if ( m_button ) {
				// The price label keeps its previous text when BillingManager has no product for
				// InappID.
				VoxelBusters.NativePlugins.BillingProduct product = BillingManager.GetProduct(shopData.InappID);
				if ( product != null ) {
					m_button.SetValue(product.LocalizedPrice);
				}
            }
        }

        Refresh ();
	}
	
	public void Refresh(){		
		if( m_shopData ) {
			// The button is enabled only while ShopStorageManager still allows buying this item.
			bool valid = DH_Singleton<ShopStorageManager>.Instance.Valid(m_shopData);

			if ( m_button )
				m_button.Enabled = valid;
	
			ShopStorageData storageData = DH_Singleton<ShopStorageManager>.Instance.Get(m_shopData);
			// The format string is looked up as PurchaseLimit_ plus the limit type, then filled
			// with the limit and the purchase count, which is 0 when nothing is stored.
			if ( m_descLabel )
                m_descLabel.text = string.Format(LangPack.Get(string.Format("PurchaseLimit_{0}", m_shopData.PurchaseLimitType)), m_shopData.PurchaseLimitValue, storageData ? storageData.count : 0);
        }

		if ( m_renewalObject )
			m_renewalObject.SetActive( m_shopData && m_shopData.Renewal );
	}
	
	public void onClick()
	{
		SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "buy", false);
        if (m_shopData) {
            BillingManager.Instance.BuyItem(m_shopData, (success) => {
                // 구매 처리 결과
                if (success) {
					// OnComplete runs first, so a PackagePopup closes before the result popup
					// opens.
					if( OnComplete != null ) OnComplete();
					if( m_shopData.ResultPopupType == PopupType.PurchaseResultPopup ){
                        // 구매.
                        List<RewardResult> rewardResultList = MRUtil.ReceiveRewardPool(m_shopData.RewardPoolData);
                        PurchaseResultPopupData data = new PurchaseResultPopupData(m_shopData.name_eng, rewardResultList);
                        PopupUI.ShowPopup(PopupType.PurchaseResultPopup, data, null, null, true);
                    } else if( m_shopData.ResultPopupType == PopupType.RewardPopup ) {
                        // 구매. (Inventory에 수집됨)
						List<RewardResult> rewardResultList = MRUtil.ReceiveRewardPool(m_shopData.RewardPoolData);
						RewardPopupData data = new RewardPopupData(m_shopData.RewardPoolData, LangPack.Get("PurchaseCompleteDesc"), "Purchase Complete", false);
						PopupUI.ShowPopup(PopupType.RewardPopup, data, null, null, true);
                    }
					
                    // The purchase is recorded after the rewards; Refresh then updates the count
                    // and may disable the button.
                    DH_Singleton<ShopStorageManager>.Instance.Purchase(m_shopData);	
                    Refresh();
                }
            });
		} 
	}
}
