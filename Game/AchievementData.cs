/*
 * Holds one achievement row from the data table: its type, target ID, base goal, per-claim goal
 * increase and diamond reward.
 */
using LitJson;

public class AchievementData : RHEntity
{
    #region interface
    public AchievementType Type { get; protected set; }
    public int TargetID { get; protected set; }
    public int Goal { get; protected set; }
    public int GoalIncrease { get; protected set; }
    public int RewardValue { get; protected set; }
    #endregion

    #region override

    public AchievementData(JSONObject data = null) : base(null)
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

    /// <summary>
    /// Shared by Init and Update, so a first load and a later refresh of the same row fill the same
    /// fields. The Type text must name an AchievementType for Util.Parse.
    /// </summary>
    private void setDatas(JSONObject data)
    {
        Type = Util.Parse<AchievementType>(data.GetString("Type"));
        TargetID = data.GetInt("TargetID");
        Goal = data.GetInt("Goal");
        GoalIncrease = data.GetInt("GoalIncrease");
        RewardValue = data.GetInt("RewardValue");
    }

    #endregion
}
