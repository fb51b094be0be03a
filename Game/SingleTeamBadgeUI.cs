/*
 * Shows one team's badge count in a rolling label, refreshing on enable and on each Wealth badge
 * change whose team id equals TeamID.
 */
using UnityEngine;

public class SingleTeamBadgeUI : RHMonoBehaviour
{
    public dhLabelRollingB m_label;

    public int TeamID = 0;

    void OnEnable()
    {
        Wealth.Instance.OnChangeTeamBadge += Instance_OnChangeTeamBadge;
        updateLabels();
    }

    void OnDisable()
    {
        // Unsubscribing here stops a disabled object from handling badge events.
        Wealth.Instance.OnChangeTeamBadge -= Instance_OnChangeTeamBadge;
    }

    void Instance_OnChangeTeamBadge(int teamID)
    {
        if (TeamID == teamID && m_label)
        {
            m_label.Show(Wealth.Instance.GetTeamBadge(teamID));
        }
    }

    void updateLabels()
    {
        if (m_label)
        {
            m_label.Show(Wealth.Instance.GetTeamBadge(TeamID));
        }
    }
}
