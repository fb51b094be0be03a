/*
 * Parses one character row from a JSONObject into typed properties: text and icon settings, the
 * TeamID and CarID links, and the base values and growth rates that Character combines with
 * enchant rows. Init and Update both run the base class first and then setDatas, so the first load
 * and every later update refresh all of these fields.
 */
using UnityEngine;

public class CharacterData : RHEntity
{
    #region Properties

    public string SubDesc { get; protected set; }
    public string UpgradeIconFileName { get; protected set; }
    public UIWidget.Pivot UpgradeIconPivot { get; protected set; }

    // like Team
    public int TeamID { get; protected set; }
    public int CarID { get; protected set; }

    // like ItemEnchant
    public float BaseSpeed { get; protected set; }
    public float BaseCornering { get; protected set; }
    public float BaseGear { get; protected set; }
    public int BaseGold { get; protected set; }

    public float IncreaseSpeedRate { get; protected set; }
    public float IncreaseCorneringRate { get; protected set; }
    public float IncreaseGearRate { get; protected set; }
    public float IncreaseGoldRate { get; protected set; }

    public string Model { get; protected set; }
    public string Skin { get; protected set; }
    
    #endregion

    #region Constructors
    
    /// <summary>
    /// Passes null to the base constructor and then fills everything through Init. This way the
    /// base fields and the fields here are set along the same call path.
    /// </summary>
    public CharacterData(JSONObject data = null) : base(null)
    {
        Init(data);
    }

    #endregion
    #region Methods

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
        SubDesc = data.GetString("SubDesc");
        UpgradeIconFileName = data.GetString("UpgradeIconFileName");
        // The pivot is stored as text and is parsed into the NGUI pivot enum.
        UpgradeIconPivot = Util.Parse<UIWidget.Pivot>(data.GetString("UpgradeIconPivot"));

        TeamID = data.GetInt("TeamID");
        CarID = data.GetInt("CarID");
        BaseSpeed = data.GetFloat("BaseSpeed");
        BaseCornering = data.GetFloat("BaseCornering");
        BaseGear = data.GetFloat("BaseGear");
        // BaseGold is read as an integer, unlike the other base stats; Character still adds a
        // float increase to it.
        BaseGold = data.GetInt("BaseGold");

        IncreaseSpeedRate = data.GetFloat("IncreaseSpeedRate");
        IncreaseCorneringRate = data.GetFloat("IncreaseCorneringRate");
        IncreaseGearRate = data.GetFloat("IncreaseGearRate");
        IncreaseGoldRate = data.GetFloat("IncreaseGoldRate");

        Model = data.GetString("Model");
        Skin = data.GetString("Skin");
    }

    #endregion
}
