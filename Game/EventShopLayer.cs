/*
 * Sells a car draw paid in team badges. The first purchase on this device costs a tenth of the
 * listed price. A purchase counter in PlayerPrefs sets both the price and the sale marker, and
 * Refresh re-reads it after purchases. A click checks rare garage space, spends badges, grants one
 * reward and shows a result popup followed by a car info popup, then logs analytics. If payment
 * fails, it offers a route to the shop.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventShopLayer : ShopLayer
{
    public ScrollViewGrid m_gird;

    [Header("Nightmare")]
    public dhUIButton m_nightmareGachaButton;
    public GameObject m_saleObject;
    private ShopData m_nightmareGachaShopData;

    void Start()
    {
        if (m_nightmareGachaShopData == null)
        {
            m_nightmareGachaShopData = ShopTable.GetData(Config.CONST_NIGHTMARE_SHOP_GACHA_ID);             
        } 
        Refresh();
    }

    int getNightmarePrice()
    {
        // The counter is zero only before the first successful purchase, and the int cast
        // truncates the discount: a price of 305 gives (int)30.5 = 30.
        int price = (PlayerPrefs.GetInt(Config.SAVE_PURCHASE_NIGHTMARE_GACHA_COUNT_KEY, 0) == 0) ? (int)((float)m_nightmareGachaShopData.Price * 0.1f) : m_nightmareGachaShopData.Price;
        return price;
    }

    public void Refresh()
    {
        if (m_nightmareGachaButton && m_nightmareGachaShopData)
        {
            bool isSale = PlayerPrefs.GetInt(Config.SAVE_PURCHASE_NIGHTMARE_GACHA_COUNT_KEY, 0) == 0;
            m_nightmareGachaButton.SetValue(string.Format("{0:#,##0}", getNightmarePrice()));
            if (m_saleObject)
                m_saleObject.SetActive(isSale);
        }
    }

    public void onClickNightmareGacha()
    {
        if (!m_nightmareGachaShopData || m_nightmareGachaShopData.priceType != PriceType.TeamBadge)
            return;

        int emptyContainer = DH_Singleton<CarManager>.Instance.GetEmptySlot(GarageType.Rare, 5, true);
        // -1 means no free rare slot, so the draw is refused before any badges are spent.
        if (emptyContainer == -1)
        {
            UI_Singleton<AlertManager>.Instance.Show(AlertType.Warning, LangPack.Get("AlertWarningRareGarageSlot"));
            return;
        }
        if (Wealth.Instance.UseTeamBadge(m_nightmareGachaShopData.PriceTargetID, getNightmarePrice()))
        {
            SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "buy");
            // The counter goes up right after payment, so the Refresh below already shows the full
            // price and hides the sale marker.
            PlayerPrefs.SetInt(Config.SAVE_PURCHASE_NIGHTMARE_GACHA_COUNT_KEY, PlayerPrefs.GetInt(Config.SAVE_PURCHASE_NIGHTMARE_GACHA_COUNT_KEY, 0) + 1);

            // Computed once, before the reward pool is received, and shared by every car info
            // popup from this draw.
            bool isFirst = !DH_Singleton<CharacterManager>.Instance.IsTeamCharacers(TeamTable.GetData(5));

            List<RewardResult> result = MRUtil.ReceiveRewardPool(m_nightmareGachaShopData.RewardPoolData, 1);
            for (int i = 0; i < result.Count; i++)
            {
                var gainCar = DH_Singleton<CarManager>.Instance.GetHighUniqueKeyOneCar(result[i].ID);
                GachaResultPopupData gachaResultData = new GachaResultPopupData(gainCar,true);
                // 가차 결과 팝업
                var popup = PopupUI.ShowPopup(PopupType.GachaResultPopup, gachaResultData);
                // The car info popup opens only once the result popup is destroyed. Because
                // gainCar is declared inside the loop, each callback keeps its own car.
                popup.onDestoryCallback = delegate ()
                {
                    CarInfoPopupData carInfoData = new CarInfoPopupData(gainCar, isFirst);
                    // 차량 정보 팝업
                    PopupUI.ShowPopup(PopupType.CarInfoPopup, carInfoData);
                };
            }

            Refresh();

            if (DH_Singleton<AnalyticsManager>.Instance.isValid("nightmare_gacha_user"))
                DH_Singleton<AnalyticsManager>.Instance.Set(AnalyticsDateType.Daily, "nightmare_gacha_user");
            if (DH_Singleton<AnalyticsManager>.Instance.isValid("nightmare_gacha"))
                DH_Singleton<AnalyticsManager>.Instance.Set(AnalyticsDateType.DailyCount, "nightmare_gacha");
        }
        else
        {
            ShopInducePopupData inducePopupData = new ShopInducePopupData(LangPack.Get("ShopInducePopupDescTeamBadge"));
            PopupUI.ShowPopup(PopupType.ShopInducePopup, inducePopupData, delegate ()
            {
                ShopPopupData shopPopupData = new ShopPopupData(ShopTabMenu.Other);
                MRUtil.ShowShopPopup(shopPopupData, delegate ()
                {
                    Refresh();
                });
            });
        }
    }

    public void onClickInfo()
    {
        PopupUI.ShowPopup(PopupType.StatGradeInfoPopup);
    }
}
