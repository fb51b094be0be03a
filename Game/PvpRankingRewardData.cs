/*
 * A reward table row holding a reward pool id, a list of rank values and a list of RankOperator
 * values. Init and Update share setDatas. "Ranks" is a slash-separated integer list in which
 * unparsable parts become 0, so "1/x/10" gives {1, 0, 10}. "RankOperators" is split the same way,
 * and each part is converted with Util.Parse. An array whose key is absent keeps its previous
 * value, which is null on a first load.
 */
using System;

public class PvpRankingRewardData : RHEntity
{
    public int RewardPoolID { get; protected set; }
    public int[] Ranks { get; protected set; }
    public RankOperator[] RankOperators { get; protected set; }

    //=================================================================================================================
    // init and update

    public PvpRankingRewardData(JSONObject data = null)
        : base(null)
    {
        Init(data);
    }

    public override void Init(JSONObject data)
    {
        base.Init(data);

        setDatas(data);
    }

    public override void Update(JSONObject data)
    {
        base.Update(data);

        setDatas(data);
    }

    private void setDatas(JSONObject data)
    {
        RewardPoolID = data.GetInt("RewardPoolID");

        if (data.Get("Ranks") != null)
        {
            var parts = data.GetString("Ranks").Split('/');

            Ranks = new int[parts.Length];

            for (int i = 0; i < parts.Length; ++i)
            {
                int value = 0;
                int.TryParse(parts[i], out value);

                Ranks[i] = value;
            }
        }

        if (data.Get("RankOperators") != null)
        {
            var parts = data.GetString("RankOperators").Split('/');

            RankOperators = new RankOperator[parts.Length];

            for (int i = 0; i < parts.Length; ++i)
            {
                // Each text part goes through Util.Parse, so the operator names must be ones
                // RankOperator can be parsed from.
                RankOperators[i] = Util.Parse<RankOperator>(parts[i]);
            }
        }
    }
}
