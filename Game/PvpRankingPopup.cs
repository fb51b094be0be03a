/*
 * Leaderboard popup. Its list view asks OnGetItemCount for the row count and OnUpdateItem to fill
 * each visible row with the entry ranked index + 1 from PvpManager's cached ranking. A separate
 * cell shows the local player's own rank. When the server returned none, it falls back to rank 0
 * with the nickname and current trophies.
 */
using System.Collections.Generic;
using UnityEngine;

public class PvpRankingPopup : PopupUI
{
    public CUIListView m_ListView;
    public PvpRankingCell m_myRankCell;

    private List<PvpRank> m_data;

    //=================================================================================================================

    public void OnUpdateItem(int index, GameObject go)
    {
        PvpRankingCell script = go.GetComponent<PvpRankingCell>();

        if (script)
        {
            // Row index 0 shows rank 1. If no entry carries that rank, GetRanking returns null and
            // the cell hides its rank view.
            script.Show(index, PvpManager.Instance.GetRanking(index + 1));
        }
    }

    public int OnGetItemCount()
    {
        var count = PvpManager.Instance.Ranking.Count;
        return count;
    }

    //=================================================================================================================

    public UIScrollView m_scrollView;

    //=================================================================================================================

    // Use this for initialization
    void Start()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "wheel_out", false);

        if (m_ListView != null)
        {
            // The callbacks are wired before Init so the list can query the count and fill rows.
            m_ListView.OnUpdateItem = this.OnUpdateItem;
            m_ListView.OnGetItemCount = this.OnGetItemCount;
            m_ListView.Init();
        }

        if (m_myRankCell)
        {
            if (PvpManager.Instance.MyPvpRank)
            {
                m_myRankCell.Show(0, PvpManager.Instance.MyPvpRank);
            }
            else
            {
                m_myRankCell.Show(true, 0, MRUser.Instance.Nickname, PvpManager.PVP_SCORE);
            }
        }

        // Runs a moment after Start rather than inside it. Invoke finds the method by name, so
        // renaming scrollAlign needs this string changed too.
        Invoke("scrollAlign", 0.1f);
    }

    private void scrollAlign()
    {
        if (m_scrollView)
        {
            this.m_scrollView.panel.UpdateAnchors();

            // Restricts the content back inside the panel on the vertical axis only, animated
            // rather than instant.
            m_scrollView.RestrictWithinBounds(false, false, true);
        }
    }

    public void onClickRewardInfo()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);

        PopupUI.ShowPopup(PopupType.PvpRankingRewardInfoPopup, null, null, null, true);
    }
}
