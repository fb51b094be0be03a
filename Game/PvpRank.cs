/*
 * One leaderboard entry parsed from the server: rank, score, nickname and user id. Decks starts
 * null and is filled later by SetDecks from a serialized info string, and PvpRankingCell checks it
 * to decide whether to fetch. SetMyNickname marks the entry as the local player's.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PvpRank : Nullable
{
    public int Rank { get; protected set; }
    public int Score { get; protected set; }
    public string Nickname { get; protected set; }
    public string uid { get; protected set; }

    public Dictionary<int, Car> Decks;
    public bool My { get; protected set; }

    public PvpRank(JSONObject json)
    {
        // With a null json every field keeps its default: rank and score 0 and both strings null.
        if (json != null)
        {
            Rank = json.GetInt("rank");
            Score = json.GetInt("score");

            if (json.Get("nickName") != null)
            {
                Nickname = json.GetString("nickName");
            }

            if (json.Get("uid") != null)
            {
                uid = json.GetString("uid");
            }
        }

        Decks = null;
    }

    public void SetMyNickname(string s)
    {
        Nickname = s;
        My = true;
    }

    public void SetDecks(string pvpinfo)
    {
        if (pvpinfo != null)
        {
            TeamBuff teamBuff;
            // The team buff output is discarded, and only the car decks are kept.
            this.Decks = MRUtil.DeserializePvpInfoB(pvpinfo, true, out teamBuff);
        }
    }
}
