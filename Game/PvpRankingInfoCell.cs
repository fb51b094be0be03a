/*
 * A row in the reward-info list. It shows a rank icon for the top ranks and a name, then turns on
 * and fills the labels for each reward kind found in a reward pool. Only Diamond, Gem and
 * TeamBadge rewards have labels here, and other reward types are ignored.
 */
using UnityEngine;

public class PvpRankingInfoCell : MonoBehaviour
{
    public UISprite m_bgSprite;

    public AlignTools m_rankAlignTools;
    public UISprite m_rankIconSprite;
    public UILabel m_nameLabel;

    [Header("Reward")]
    public GameObject m_cashObject;
    public UILabel m_cashValueLabel;
    public GameObject m_gemObject;
    public UILabel m_gemValueLabel;
    public GameObject m_nightmareBadgeObject;
    public UILabel m_nightmareBadgeValueLabel;

    //=================================================================================================================

    public void Show(int rank, string name, RewardPoolData rewardData)
    {
        if (m_rankIconSprite)
        {
            // Ranks below 4 get the icon named after the rank, e.g. rank 2 uses
            // "icon_pvp_ranking_2", and rank 4 and above hide it.
            m_rankIconSprite.cachedGameObject.SetActive(4 > rank);
            if (4 > rank)
                m_rankIconSprite.spriteName = string.Format("icon_pvp_ranking_{0}", rank);
        }

        if (m_nameLabel)
        {
            m_nameLabel.text = name;
        }

        if (m_rankAlignTools)
        {
            m_rankAlignTools.SetAllign();
        }

        // Without reward data the name and icon are still shown, and the reward objects are left
        // untouched.
        if (!rewardData)
            return;
        
        // RewardValues is read at the same index as RewardTypes. Each matching type turns its
        // object on, but nothing here turns one off. If a type appears twice, the later value
        // overwrites the label.
        for (int i = 0; i < rewardData.RewardTypes.Length; ++i)
        {
            if (rewardData.RewardTypes[i] == RewardType.Diamond)
            {
                if (m_cashObject)
                {
                    m_cashObject.SetActive(true);
                }

                if (m_cashValueLabel)
                {
                    // A Diamond reward fills the cash slot. The format groups thousands, so 12500
                    // prints as 12,500 where the culture groups with commas.
                    m_cashValueLabel.text = string.Format("{0:#,##0}", rewardData.RewardValues[i]);
                }
            }
            else if (rewardData.RewardTypes[i] == RewardType.Gem)
            {
                if (m_gemObject)
                {
                    m_gemObject.SetActive(true);
                }

                if (m_gemValueLabel)
                {
                    m_gemValueLabel.text = string.Format("{0:#,##0}", rewardData.RewardValues[i]);
                }
            }
            else if (rewardData.RewardTypes[i] == RewardType.TeamBadge)
            {
                if (m_nightmareBadgeObject)
                {
                    m_nightmareBadgeObject.SetActive(true);
                }

                if (m_nightmareBadgeValueLabel)
                {
                    m_nightmareBadgeValueLabel.text = string.Format("{0:#,##0}", rewardData.RewardValues[i]);
                }
            }
        }
    }
}
