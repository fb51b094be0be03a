/*
 * Keeps a label showing the current PvP trophy score. It subscribes to PvpManager's change event
 * while enabled and refreshes once on enable, picking up changes made while it was off.
 */
using UnityEngine;

public class PvpMyTrophyUI : MonoBehaviour
{
    public UILabel m_label;

    //=================================================================================================================

    void OnEnable()
    {
        PvpManager.OnChangePvpScore += MRUser_OnChangePvpScore;

        MRUser_OnChangePvpScore();
    }

    void OnDisable()
    {
        PvpManager.OnChangePvpScore -= MRUser_OnChangePvpScore;
    }

    private void MRUser_OnChangePvpScore()
    {
        if (m_label)
        {
            m_label.text = string.Format("{0}", PvpManager.PVP_SCORE);
        }
    }
}
