/*
 * A leaderboard row. The first Show binds a PvpRank and shades every other row, while the second
 * draws raw values when there is no rank object. onClick opens the player info popup, first
 * fetching that player's decks from the server if they are not loaded. Once Decks is set, later
 * clicks open the popup directly.
 */
using System.Collections.Generic;
using UnityEngine;

public class PvpRankingCell : RHMonoBehaviour
{
    public UISprite m_bgSprite;
    public PvpRankUI m_rankUI;

    //=================================================================================================================

    private PvpRank m_pvpRank = null;

    //=================================================================================================================

    public void Show(int index, PvpRank pvpRank)
    {
        m_pvpRank = pvpRank;

        if (m_bgSprite)
        {
            // Even indexes show the background, so rows 0, 2 and 4 are shaded, giving alternating
            // stripes.
            m_bgSprite.enabled = (index % 2 == 0);
        }

        if (pvpRank)
        {
            if (m_rankUI)
            {
                m_rankUI.Show(pvpRank.Rank, pvpRank.Nickname, pvpRank.Score);
            }
        }
        else
        {
            // A null rank hides the rank view instead of showing stale values.
            if (m_rankUI)
            {
                m_rankUI.Hide();
            }
        }
    }

    public void Show(bool isVisibleBG, int rank, string nickname, int score)
    {
        if (m_bgSprite)
        {
            m_bgSprite.enabled = isVisibleBG;
        }

        if (m_rankUI)
        {
            m_rankUI.Show(rank, nickname, score);
        }
    }

    //=================================================================================================================

    public void onClick()
    {
        if (m_pvpRank)
        {
            if (m_pvpRank.Decks == null)
            {
                // Copied to a local so the reply applies to the entry that was clicked, even if
                // OnUpdateItem rebinds this cell to another rank before the reply arrives.
                var pvpRank = m_pvpRank;
                MRWWW.instance.Send(Config.URL_GET_PVPINFO, new System.Collections.Generic.Dictionary<string, object>()
                {
                    { "uid", pvpRank.uid }
                },
                (success, json) =>
                {
                    // On failure or a missing pvpInfo nothing happens and Decks stays null, so the
                    // next click tries again.
                    if (success
                        && json != null
                        && json.Get("success") != null && json.GetBoolean("success")
                        && json.Get("result") != null)
                    {
                        var result = json.GetJSONObject("result");

                        if (result != null
                            && result.Get("pvpInfo") != null)
                        {
                            pvpRank.SetDecks(result.GetString("pvpInfo"));

                            var popupData = new PvpUserInfoPopupData(pvpRank);
                            PopupUI.ShowPopup(PopupType.PvpUserInfoPopup, popupData, null, null, true);
                        }
                    }
                });
            }
            else
            {
                var popupData = new PvpUserInfoPopupData(m_pvpRank);
                PopupUI.ShowPopup(PopupType.PvpUserInfoPopup, popupData, null, null, true);
            }
        }
    }
}
