/*
 * Fills a cash shop cell with a tag label and the store's localized price, and on tap starts an
 * in-app purchase that hands out the reward pool and shows a reward popup when it succeeds.
 */
using UnityEngine;

public class CashShopCell : ShopCell
{
    [Header("Tag")]
    public GameObject m_tagObject;
    public UILabel m_tagLabel;

    public override void Show(ShopData data)
    {
        base.Show(data);

        if (m_tagObject)
        {
            // The tag shows only for text longer than one character, so "A" stays hidden while
            // "HOT" shows.
            m_tagObject.SetActive(1 < data.TagText.Length);
        }

        if (1 < data.TagText.Length && m_tagLabel)
        {
            m_tagLabel.text = data.TagText;
        }

        if (data && m_button)
        {
            VoxelBusters.NativePlugins.BillingProduct product = BillingManager.GetProduct(data.InappID);
            // If the billing service has no product for the id, the button keeps whatever value
            // base.Show gave it.
            if (product != null)
                m_button.SetValue(product.LocalizedPrice);
        }
    }

    public override void onClick()
    {
        base.onClick();
        if (m_data)
        {
            // Rewards are granted only inside the success callback, once per purchase, with a
            // count of 1.
            VoxelBusters.DesignPatterns.SingletonPattern<BillingManager>.Instance.BuyItem(m_data, (success) => {
                if(success){
                    MRUtil.ReceiveRewardPool(m_data.RewardPoolData, 1);
                    RewardPopupData data = new RewardPopupData(m_data.RewardPoolData, LangPack.Get("PurchaseCompleteDesc"), "Purchase Complete", false);
                    PopupUI.ShowPopup(PopupType.RewardPopup, data);
                }
            });
        }
    }
}
