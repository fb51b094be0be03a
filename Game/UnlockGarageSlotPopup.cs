/*
 * Asks to buy the next slot of a locked garage. A slot of the normal garage costs
 * ConfigTable.NormalGarageSlotDiaPrice diamonds. A team's rare garage, which starts with three
 * slots, pays the gold prices of RareGarageSlotGoldPrices for the slots bought after those, in
 * order, and RareGarageSlotDiaPrice diamonds once that list has run out. OK pays through Wealth and
 * then runs the data's OnUnlock; with too little it opens ShopInducePopup and nothing is unlocked.
 */
using UnityEngine;

public class UnlockGarageSlotPopup : PopupUI
{
    const int RareGarageStartSlotCount = 3;

    public UILabel m_priceLabel;
    public UISprite m_wealthSprite;

    UnlockGarageSlotPopupData m_data;
    WealthType m_wealthType = WealthType.Dia;
    int m_price;

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, object param = null)
    {
        m_data = popupData as UnlockGarageSlotPopupData;
        if (m_data)
        {
            m_price = ConfigTable.NormalGarageSlotDiaPrice;
            if (m_data.GarageType == GarageType.Rare)
            {
                int bought = DH_Singleton<MRUser>.Instance.GetGarageSlotCount(GarageType.Rare, m_data.TeamID) - RareGarageStartSlotCount;
                int[] goldPrices = ConfigTable.RareGarageSlotGoldPrices;
                bool gold = 0 <= bought && bought < goldPrices.Length;
                m_wealthType = gold ? WealthType.Gold : WealthType.Dia;
                m_price = gold ? goldPrices[bought] : ConfigTable.RareGarageSlotDiaPrice;
            }

            if (m_priceLabel)
            {
                m_priceLabel.text = string.Format("{0:#,##0}", m_price);
            }

            if (m_wealthSprite)
            {
                m_wealthSprite.spriteName = MRUtil.GetWealthIcon(m_wealthType);
            }
        }

        base.SetPopupInfo(popupType, popupData, buy, cancelAction, param);
    }

    void buy()
    {
        if (!m_data)
        {
            return;
        }

        if (Wealth.Instance.Use(m_wealthType, m_data.TeamID, m_price))
        {
            if (m_data.OnUnlock != null)
            {
                m_data.OnUnlock();
            }
        }
        else
        {
            ShopInducePopupData popupData = new ShopInducePopupData(MRUtil.GetLackWealthText(m_wealthType));
            PopupUI.ShowPopup(PopupType.ShopInducePopup, popupData, delegate {
                MRUtil.ShowShopPopup(new ShopPopupData(ShopTabMenu.Other));
            }, null, true);
        }
    }
}
