/*
 * Builds the level-up popup. It plays the two sounds, shows the previous and current levels, and
 * creates one reward cell for the gold, one for cash when it is positive, and one for each entry
 * of the level's reward pool. Cells get staggered delays, and control then passes to the base
 * popup. MRUser's Level must already hold the new level, since the previous level shown is Level -
 * 1.
 */
using UnityEngine;

public class PlayerLevelUPPopup : PopupUI
{
    public ScrollViewGrid   m_grid;
    public UILabel          m_preLevelLabel;
    public UILabel          m_currentLevelLabel;

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, object param = null)
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "levelup");
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "get");

        if ( m_preLevelLabel) {
            m_preLevelLabel.text = string.Format("{0}", MRUser.Instance.Level - 1);
        }

        if( m_currentLevelLabel)
        {
            m_currentLevelLabel.text = string.Format("{0}", MRUser.Instance.Level);
        }

        // Rewards come from the row whose id equals the level just reached; with no row, no cells
        // are created and the grid is left untouched.
        PlayerLevelData data = PlayerLevelTable.GetData(MRUser.Instance.Level);
        if(data)
        {
            int delayIndex = 0;
            
            {
                PlayerLevelUpCell cell = Util.CreateObject<PlayerLevelUpCell>(m_grid.cacheTransform, m_grid.scrollViewItem);

                if( cell)
                {
                    // The gold cell is created even when RewardGold is zero.
                    cell.Show(RewardType.Gold, 0, data.RewardGold, 0.2f);
                }

                ++delayIndex;
            }

            if ( 0 < data.RewardCash)
            {
                PlayerLevelUpCell cell = Util.CreateObject<PlayerLevelUpCell>(m_grid.cacheTransform, m_grid.scrollViewItem);
                if (cell)
                {
                    cell.Show(RewardType.Diamond, 0, data.RewardCash, 0.3f);
                }

                ++delayIndex;
            }

            RewardPoolData poolData = RewardPoolTable.GetData(data.RewardPoolID);
            if( poolData)
            {
                for( int i = 0; i < poolData.RewardTypes.Length; ++i)
                {
                    PlayerLevelUpCell cell = Util.CreateObject<PlayerLevelUpCell>(m_grid.cacheTransform, m_grid.scrollViewItem);

                    if ( cell)
                    {
                        ++delayIndex;
                        // delayIndex counts the cells before this one plus this one: after gold
                        // and cash it reaches 3 here, giving a 0.5 s delay, then 0.6 s for the
                        // next entry. RewardIDs and RewardValues are indexed in step with
                        // RewardTypes.
                        cell.Show(poolData.RewardTypes[i], poolData.RewardIDs[i], poolData.RewardValues[i], 0.2f + (0.1f * delayIndex));
                    }
                }
            }

            if ( m_grid ) {
                m_grid.reposition();
                // More than three counted rewards shrink the grid to 0.8 scale.
                m_grid.cacheTransform.localScale = ( delayIndex <= 3 ) ? Vector3.one : Vector3.one * 0.8f;
            }
        }

        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }

}
