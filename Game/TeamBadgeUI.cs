/*
 * Shows each team's badge count on a rolling label. It refreshes all labels on enable and one
 * label per change event while enabled.
 */
using UnityEngine;

public class TeamBadgeUI : RHMonoBehaviour {

    public dhLabelRollingB[] m_labels;

    void OnEnable()
    {
        Wealth.Instance.OnChangeTeamBadge += Instance_OnChangeTeamBadge;

        updateLabels();
    }

    void OnDisable()
    {
        Wealth.Instance.OnChangeTeamBadge -= Instance_OnChangeTeamBadge;
    }

    /// <summary>
    /// Team IDs start at 1, so team 1 uses label 0; IDs past the end of the array are ignored.
    /// </summary>
    private void Instance_OnChangeTeamBadge(int teamID)
    {
        if (m_labels.Length > teamID - 1)
        {
            m_labels[teamID - 1].Show(Wealth.Instance.GetTeamBadge(teamID));
        }
    }

    private void updateLabels()
    {
        for (int i = 0; m_labels.Length > i; ++i)
        {
            m_labels[i].Show(Wealth.Instance.GetTeamBadge(i + 1));
        }
    }
}
