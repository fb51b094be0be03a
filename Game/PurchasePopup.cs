/*
 * Runs a bulk purchase of one shop item paid in diamonds. SetPopupInfo stores the ShopData and
 * fills in the icon, name and description. Start then sets up the counting control so the buy
 * button shows unit price times count, and sends its hold events to a looping click sound guarded
 * by a flag. onClickPurchase charges price times count; on success it draws that many rewards,
 * opens the result popup and closes, otherwise it offers a shop prompt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PurchasePopup : PopupUI
{
    public CountingButtonUI m_countingUI;
    public dhUIButton m_button;
    public UILabel m_nameLabel;
    public UILabel m_descLabel;
    public UISprite m_iconSprite;
    private ShopData m_shopData;

    /// <summary>
    /// True while the looping click sound is playing, so the sound is started only once and stopped
    /// only if it was started.
    /// </summary>
    private bool isPlayLoopSound;

    private void Start()
    {
        if( null != m_countingUI)
        {
            m_countingUI.Set(1);
            // Keeps the button price in step with the count, e.g. price 30 and count 4 shows 120.
            m_countingUI.OnChange = (v) =>
            {
                if (null != m_shopData && null != m_button)
                    m_button.SetValue(string.Format("{0}", m_shopData.Price * v));
            };
            m_countingUI.OnPlayLoopSound = PlayLoopSound;
            m_countingUI.OnStopLoopSound = StopLoopSound;
        }

        // Shows the price for a count of one, and needs SetPopupInfo to have stored m_shopData
        // before Start runs.
        if(null != m_button)
            m_button.SetValue(string.Format("{0}", m_shopData.Price));
    }

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, object param = null)
    {
        PurchasePopupData data = popupData as PurchasePopupData;
        if (data != null)
        {
            if (data.ShopData != null)
            {
                m_shopData = data.ShopData;

                Util.SetUISpriteFileName(m_iconSprite, data.ShopData.IconFileName, true);

                if (m_nameLabel != null)
                {
                    string nameKey = data.ShopData.name_eng;
                    string text = LanguageHelper.GetLanguage(nameKey);

                    m_nameLabel.text = text;
                }

                if (m_descLabel != null)
                {
                    m_descLabel.text = LangPack.Get(data.ShopData.PurchasePopupDesc);
                }
            }
        }

        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }

    public void PlayLoopSound()
    {
        if (isPlayLoopSound == false)
        {
            isPlayLoopSound = true;
            SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "click_plus", true);
        }
    }

    public void StopLoopSound()
    {
        if (isPlayLoopSound)
        {
            SoundManager.instance.StopSound(SoundManager.SoundType.effect, "click_plus");
            isPlayLoopSound = false;
        }
    }

    public void onClickPurchase()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());

        if (m_shopData == null || m_countingUI == null)
        {
            return;
        }

		// Charges the whole quantity at once, e.g. price 50 and count 3 needs 150 diamonds; the
		// reward pool is drawn count times only when that charge succeeds.
		if ( Wealth.Instance.UseDiamond(m_shopData.Price * m_countingUI.Count) )
		{
            List<RewardResult> rewardResults = MRUtil.ReceiveRewardPool(m_shopData.RewardPoolData, m_countingUI.Count);
			PurchaseResultPopupData popupData = new PurchaseResultPopupData("TEAM BADGE BOX", rewardResults);
			ShowPopup(PopupType.PurchaseResultPopup, popupData);

            if (DH_Singleton<AnalyticsManager>.Instance.isValid("cash_teambadgebox"))
                DH_Singleton<AnalyticsManager>.Instance.Set(AnalyticsDateType.DailyCount, "cash_teambadgebox");

			HideUI();
		} else {

            ShopInducePopupData popupData = new ShopInducePopupData(LangPack.Get( "ShopInducePopupDescCash" ));
            // The confirm callback opens the shop on its Other tab and also closes this popup.
            ShowPopup(PopupType.ShopInducePopup, popupData, () =>
            {
                ShopPopupData popupData1 = new ShopPopupData(ShopTabMenu.Other);
                MRUtil.ShowShopPopup(popupData1);
                HideUI();
            });
		}
    }
}
