/*
 * Holds a running long value for one ID, plus a flag for whether its reward has been claimed. Both
 * are saved and restored through a dictionary keyed ID, Value and OnReward, with the flag stored
 * as 1 or 0.
 */
using System.Collections.Generic;

public class Collect : Nullable
{
    public int ID { get; protected set; }
    public long Value { get; protected set; }
    public bool IsGainReward { get; protected set; }

    public Collect(int id, long value)
    {
        ID = id;
        Value = value;
        IsGainReward = false;
    }

    public Collect(Dictionary<string, object> dict)
    {
        // Every entry is unboxed as long first, so integers must arrive boxed as long, and
        // OnReward counts as claimed only when it equals 1.
        ID = (int)(long)dict["ID"];
        Value = (long)dict["Value"];
        IsGainReward = 1 == (int)(long)dict["OnReward"];
    }

    public Dictionary<string, object> getSaveData()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("ID", ID);
        data.Add("Value", Value);
        data.Add("OnReward", IsGainReward ? 1 : 0);
        return data;
    }

    public void Add(long v)
    {
        Value += v;
    }

    public void OnReward()
    {
        IsGainReward = true;
    }
}
