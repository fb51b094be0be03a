/*
 * One row of the player level table: experience threshold, reward pool id, and gold and cash
 * rewards. These are read from a JSON object when the row is constructed and again on every
 * Update.
 */
using UnityEngine;

public class PlayerLevelData : RHEntity
{
    public int Exp { get; protected set; }
    public int RewardPoolID { get; protected set; }
    public int RewardGold { get; protected set; }
    public int RewardCash { get; protected set; }

    public PlayerLevelData(JSONObject data = null) : base(null)
    {
        this.Init(data);
    }

    public override void Init (JSONObject data)
    {
        base.Init (data);
        setDatas(data);
    }

    public override void Update (JSONObject data)
    {
        base.Update (data);
        setDatas(data); 
    }

    void setDatas(JSONObject data)
    {
        this.Exp = data.GetInt("Exp");
        this.RewardPoolID = data.GetInt("RewardPoolID");
        this.RewardGold = data.GetInt("RewardGold");
        this.RewardCash = data.GetInt("RewardCash");
    }
}
