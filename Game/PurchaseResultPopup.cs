/*
 * Shows the rewards from a purchase. SetPopupInfo plays a fireworks effect and then sorts each
 * result. Team badges fill m_teambadgeCells in order with their icon and amount, while gold,
 * diamond and car box amounts go to their own cells. The background height and which of the badge
 * and normal sections are visible follow the kinds of reward received. Leftover badge cells are
 * then hidden and the grid is laid out again.
 */
using UnityEngine;

public class PurchaseResultPopup : PopupUI 
{
    public UILabel m_titleLabel;
    public UILabel m_descLabel;
    public UISprite m_bgSprite;

    [Header("Reward")]
    public PurchaseResultCell m_goldCell;
    public PurchaseResultCell m_cashCell;
    public PurchaseResultCell m_rareCarBoxCell;
    public PurchaseResultCell[] m_teambadgeCells;
    
    public GameObject m_teamBadgeObject;
    public GameObject m_contentObject;

    public UIGrid m_grid;

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, object param = null)
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "effect_fireworks");

        PurchaseResultPopupData data = popupData as PurchaseResultPopupData;
        if (data != null && data.result != null)
        {
            if (m_titleLabel)
                m_titleLabel.text = data.title;

            // Number of badge cells used so far, which is also the index of the next free cell.
            int teambadgeNum = 0;
            bool isRewardNormal = false;
            for (int i = 0; i < data.result.Count; i++)
            {
                if (data.result[i].RewardType == RewardType.TeamBadge)
				{
					m_teambadgeCells[teambadgeNum].Show( MRUtil.GetWealthIcon( WealthType.TeamBadge , data.result[i].ID ) , string.Format("{0:#,##0}", data.result[i].Value));
                    teambadgeNum++;
                }
                else
                {
                    // Any non-badge type turns on the normal section, even a type that has no cell
                    // to show it.
                    isRewardNormal = true;
                    if (data.result[i].RewardType == RewardType.Gold)
                    {
                        if (m_goldCell)
                            m_goldCell.Show(string.Format("{0:#,##0}", data.result[i].Value));
                    }
                    else if (data.result[i].RewardType == RewardType.Diamond)
                    {
                        if (m_cashCell)
                            m_cashCell.Show(string.Format("{0:#,##0}", data.result[i].Value));
                    }
                    else if (data.result[i].RewardType == RewardType.CarBox && m_rareCarBoxCell)
                    {
                        m_rareCarBoxCell.Show(string.Format("{0:#,##0}", data.result[i].Value));
                    }
                }
            }

            if (m_bgSprite)
            {
                // Badges only gives 368 and normal rewards only gives 506; both kinds, or an empty
                // list, keep 644.
                int height = 644;
                if (0 < teambadgeNum && !isRewardNormal)
                    height = 368;
                else if (isRewardNormal && teambadgeNum == 0)
                    height = 506;
                m_bgSprite.height = height;
            }

            if (m_teamBadgeObject)
                m_teamBadgeObject.SetActive(0 < teambadgeNum);

            if (m_contentObject)
                m_contentObject.SetActive(isRewardNormal);

            // Continues from the first unused cell, so with 2 badges and 5 cells, cells 2 to 4 are
            // hidden.
            while (teambadgeNum < m_teambadgeCells.Length)
            {
                m_teambadgeCells[teambadgeNum].Hide();
                teambadgeNum++;
            }
        
            // Repositioned last, after every cell has been shown or hidden.
            if (m_grid)
                m_grid.Reposition();
        }

        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }
}
