/*
 * Holds the player's PvP trophy score and the cached leaderboard. PVP_SCORE is static, clamped at
 * zero, and raises OnChangePvpScore on every set; UI such as PvpMyTrophyUI listens to that event.
 * GetPvpRanking serves the cached lists if they are under three minutes old and otherwise fetches
 * from the server. Either way the stored callback runs when it is done. GetRanking looks up a
 * loaded entry by its rank number.
 */
using System;
using System.Collections.Generic;

public class PvpManager : DH_Singleton<PvpManager>
{
    public static event Action OnChangePvpScore;
    public List<PvpRank> Ranking = new List<PvpRank>();

    public static int PVP_SCORE
    {
        get { return m_pvpscore; }
        set 
        {
            // A negative value is stored as 0, so setting -15 stores 0. The event fires on every
            // set, even when the value did not change.
            m_pvpscore = Math.Max(0, value);

            if (OnChangePvpScore != null)
            {
                OnChangePvpScore();
            }
        }
    }
    private static int m_pvpscore = 0;
    public static int WINNIG_STREAK = 0;

    public PvpRank MyPvpRank;

    private DateTime m_updateRankingTime = DateTime.MinValue;
    /// <summary>
    /// Cache lifetime for the ranking: a request within 180 seconds of the last successful fetch
    /// reuses the lists.
    /// </summary>
    private const int UPDATE_RANKING_INTERVAL_SEC = 180;    

    //=================================================================================================================

    private Action m_finishedGetRanking = null;

    //=================================================================================================================

    public PvpRank GetRanking(int rank)
    {
        // Linear scan on the Rank field, not the list position. If the server repeats a rank the
        // first match wins, and a missing rank gives null.
        for (int i = 0; i < Ranking.Count; ++i)
        {
            if (Ranking[i].Rank == rank)
                return Ranking[i];
        }

        return null;
    }

    public void GetPvpRanking(Action finishedCallback)
    {
        // Only the latest callback is kept, so a call made while a fetch is in flight replaces the
        // earlier caller's callback.
        m_finishedGetRanking = finishedCallback;

        // The cache is reused only when both my rank and a non-empty list exist; otherwise the
        // code always fetches.
        if (MyPvpRank != null && 0 < Ranking.Count)
        {
            // Example: two minutes after the last fetch this is 120 s, not over 180, so the cached
            // lists are handed back.
            var elapsedSeconds = (DateTime.Now - m_updateRankingTime).TotalSeconds;

            if (UPDATE_RANKING_INTERVAL_SEC < elapsedSeconds)
            {
                getServerPvpRanking();
            }
            else
            {
                if (m_finishedGetRanking != null)
                {
                    m_finishedGetRanking();
                }
            }
        }
        else
        {
            getServerPvpRanking();
        }
    }

    private void getServerPvpRanking()
    {
        MRWWW.instance.Send(Config.URL_PVP_RANKING, null, (success, json) =>
        {
            if (success)
            {
                // Runs only when the request succeeds, so a failed request keeps the old lists.
                // The timestamp is set even when the payload turns out to lack a valid result.
                Ranking.Clear();
                MyPvpRank = null;
                m_updateRankingTime = DateTime.Now;

                if (json != null
                    && json.Get("success") != null && json.GetBoolean("success")
                    && json.Get("result") != null)
                {
                    JSONObject result = json.GetJSONObject("result");

                    if (result != null)
                    {
                        if (result.Get("myRanking") != null)
                        {
                            MyPvpRank = new PvpRank(result.GetJSONObject("myRanking"));
                           
                            // The truth test comes from PvpRank deriving from Nullable.
                            if (MyPvpRank)
                            {
                                MyPvpRank.SetMyNickname(MRUser.Instance.Nickname);
                            }
                        }

                        if (result.Get("ranking") != null)
                        {
                            var rankingList = result.GetJSONList("ranking");

                            for (int i = 0; i < rankingList.Count; ++i)
                            {
                                Ranking.Add(new PvpRank(rankingList[i]));
                            }
                        }
                    }
                }
            }

            // Runs after both success and failure, so callers should read the lists rather than
            // assume fresh data arrived.
            if (m_finishedGetRanking != null)
            {
                m_finishedGetRanking();
            }
        });
    }
}
