/// <summary>
/// Holds one Caster table row: an icon sprite name, a sound name, and a trigger type parsed from
/// its string by Util.Parse. Init and Update both run the base handling and then setDatas, which
/// overwrites all three fields each time.
/// </summary>
public class CasterData : RHEntity
{
    #region PropertyDeclaration
    public string IconFileName { get; protected set; }
    public string Sound { get; protected set; }
    public CasterTiriggerType CasterTiriggerType { get; protected set; }
    #endregion

    #region Method
    public CasterData(JSONObject data = null) : base(null)
    {
        Init(data);
    }
    #endregion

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
        IconFileName = data.GetString("IconFileName");
        Sound = data.GetString("Sound");
        this.CasterTiriggerType = Util.Parse<CasterTiriggerType>(data.GetString("CasterTiriggerType"));
    }
}
