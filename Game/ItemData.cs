/*
 * One row of the Items table: an item a reward can name (RewardType.Item), shown with its icon and
 * paid out through its reward pool.
 */
using UnityEngine;


public class ItemData : RHEntity
{
    public string IconFileName
    {
        get;
        protected set;
    }

    public int RewardPoolID
    {
        get;
        protected set;
    }

    public ItemData(JSONObject data = null)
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
        IconFileName = data.GetString("IconFileName");
        RewardPoolID = data.GetInt("RewardPoolID");
    }
}
