/*
 * Holds one advertisement row from the data table with its two AdMob unit ID strings. These are
 * filled through the same Init/Update path as the other table entities.
 */
using LitJson;

public class AdvertisementData : RHEntity
{
    #region interface
    public string AdmobUnitIDAos { get; protected set; }
    public string AdmobUnitIDIos { get; protected set; }
    /// <summary>
    /// UnitID exposes AdmobUnitIDAos only.
    /// </summary>
    public string UnitID { get { return AdmobUnitIDAos; } }
    #endregion

    #region override
    /// <summary>
    /// 초기 초기화할 때에 구동하는 구간.
    /// </summary>
    public AdvertisementData(JSONObject data = null) : base(null)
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
        AdmobUnitIDAos = data.GetString("AdmobUnitIDAos");
        AdmobUnitIDIos = data.GetString("AdmobUnitIDIos");
    }

    #endregion
}
