/*
 * Shows one goal time as "<seconds>secs" and fills one RewardCell per entry of the given reward
 * pool.
 */
using UnityEngine;

public class TimeAttackRewardCell : MonoBehaviour
{
    public UILabel m_descLabel;
    public RewardCell[] m_rewardCells;
    public UIGrid m_rewardGrid;

    public void Show(float goalSec, int rewardPoolID)
    {
        if(m_descLabel)
        {
            m_descLabel.text = string.Format("{0}secs", goalSec);
        }

        var data = RewardPoolTable.GetData(rewardPoolID);
        if(data != null)
        {
            // Indexes m_rewardCells in step with the pool's entries, so it needs at least as many
            // cells as reward types.
            for(int ii=0; ii < data.RewardTypes.Length; ++ii)
            {
                m_rewardCells[ii].Show(data.RewardTypes[ii], data.RewardIDs[ii], data.RewardValues[ii]);
            }
        }
    }
}
