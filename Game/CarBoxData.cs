/*
 * Loads one car box row from JSON, keeps its reward car ids and matching draw rates, and picks a
 * reward car at random from them.
 */
using System;
using System.Globalization;
using UnityEngine;


public class CarBoxData : RHEntity
{
    public BoxType BoxType
    {
        get;
        protected set;
    }

    public int[] RewardCarIDs
    {
        get;
        protected set;
    }

    public float[] BaseRewardCarRates
    {
        get;
        protected set;
    }

    public string IconFileName
    {
        get;
        protected set;
    }

    public CarBoxData(JSONObject data = null)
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

    void setDatas(JSONObject data)
    {
        if (data == null)
        {
            return;
        }
        BoxType = Util.Parse<BoxType>(data.GetString("BoxType"));

        if (data.Get("RewardCarIDs") != null)
        {
            // Values are '/'-separated; any entry that does not parse becomes 0.
            var idArr = data.GetString("RewardCarIDs").Split('/');
            RewardCarIDs = new int[idArr.Length];
            for (var i = 0; i < idArr.Length; ++i)
            {
                var id = 0;
                int.TryParse(idArr[i], out id);
                RewardCarIDs[i] = id;
            }
        }

        if (data.Get("BaseRewardCarRates") != null)
        {
            var rateArr = data.GetString("BaseRewardCarRates").Split('/');
            BaseRewardCarRates = new float[rateArr.Length];
            for (var i = 0; i < rateArr.Length; ++i)
            {
                var rate = 0f;
                // Invariant culture makes "0.5" parse the same on every device locale.
                float.TryParse(rateArr[i], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out rate);
                BaseRewardCarRates[i] = rate;
            }
        }

        IconFileName = data.GetString("IconFileName");
    }

    /// <summary>
    /// Walks the rates, subtracting each from a random value in [0,1]. E.g. rates 0.7/0.3 and value
    /// 0.85 skip the first, leave 0.15, and pick the second id. Returns 0 if the rates run out, and
    /// needs RewardCarIDs at least as long as BaseRewardCarRates.
    /// </summary>
    public int RandomRewradCarID()
    {
        var value = UnityEngine.Random.value;
        int i;
		for (i = 0; i < BaseRewardCarRates.Length; ++i)
		{
			if (BaseRewardCarRates[i] > value)
			{
				return RewardCarIDs[i];
				
			}
			value -= BaseRewardCarRates[i];
		}
		return 0;
    }
}
