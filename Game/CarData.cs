/*
 * Holds one car row from the data table: base stats, gold, art and merge visuals, and the ids that
 * link to character, team, skill and stat table.
 */
using System;
using UnityEngine;


public class CarData : RHEntity
{
	public float BaseSpeed
	{
		get;
		protected set;
	}

	public float BaseCornering
	{
		get;
		protected set;
	}

	public float BaseGear
	{
		get;
		protected set;
	}

    public int BaseGold
    {
        get;
        protected set;
    }

    public string IconFileName
	{
		get;
		protected set;
	}

	public string IngameSpriteName
	{
		get;
		protected set;
	}

	public float IconScale
	{
		get;
		protected set;
	}

	public int NextID
	{
		get;
		protected set;
	}

	public GarageType Type
	{
		get;
		protected set;
	}

	public int CharacterID
	{
		get;
		protected set;
	}

	public int TeamID
	{
		get;
		protected set;
	}

	public int MergeExp
	{
		get;
		protected set;
	}

	public Color TrailColor
	{
		get;
		protected set;
	}

	public bool TrailEnabled
	{
		get;
		protected set;
	}

    public int SellGold
    {
        get;
        protected set;
    }

	public string MergeSpineModel
	{
		get;
		protected set;
	}

	public string MergeSpineSkin
	{
		get;
		protected set;
	}

	public string MergeSpineAnimation
	{
		get;
		protected set;
	}

	public Color MergeColorTop
	{
		get;
		protected set;
	}

	public Color MergeColorBottom
	{
		get;
		protected set;
	}

	public bool CollectView
	{
		get;
		protected set;
	}

	public int SkillID
	{
		get;
		protected set;
	}

	public int CollectRewardDia
	{
		get;
		protected set;
	}

	public int Grade
	{
		get;
		protected set;
	}

	public int AtlasNum
	{
		get;
		protected set;
	}

	public CarStatsType CarStatsType
	{
		get;
		protected set;
	}

	public int StatID
	{
		get;
		protected set;
	}

	public CarData(JSONObject data = null)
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

	/// <summary>
	/// Update re-reads the row here, so optional columns that are absent keep their earlier values.
	/// </summary>
	void setDatas(JSONObject data)
	{
		BaseSpeed = data.GetFloat("BaseSpeed");
		BaseCornering = data.GetFloat("BaseCornering");
		BaseGear = data.GetFloat("BaseGear");
        BaseGold = data.GetInt("BaseGold");
        IconFileName = data.GetString("IconFileName");
		IngameSpriteName = data.GetString("IngameSpriteName");
		IconScale = data.GetFloat("IconScale");
		NextID = data.GetInt("NextID");
		Type = Util.Parse<GarageType>(data.GetString("Type"));
		CharacterID = data.GetInt("CharacterID");
		TeamID = data.GetInt("TeamID");
		MergeExp = data.GetInt("MergeExp");

		// Color columns are hex strings turned into Color by Util.hexToColor.
		if (data.Get("TrailColor") != null)
			TrailColor = Util.hexToColor(data.GetString("TrailColor"));
		
		// Flags like this and CollectView are true only when the column equals 1.
		TrailEnabled = (1 == data.GetInt("TrailEnabled"));

		SellGold = data.GetInt("SellGold");
		MergeSpineModel = data.GetString("MergeSpineModel");
		MergeSpineSkin = data.GetString("MergeSpineSkin");
		MergeSpineAnimation = data.GetString("MergeSpineAnimation");

		// A string of one character or less is ignored and keeps the previous color.
		if (data.Get("MergeColorTop") != null && 1 < data.GetString("MergeColorTop").Length)
			MergeColorTop = Util.hexToColor(data.GetString("MergeColorTop"));

		if (data.Get("MergeColorBottom") != null && 1 < data.GetString("MergeColorBottom").Length)
			MergeColorBottom = Util.hexToColor(data.GetString("MergeColorBottom"));

		CollectView = (1 == data.GetInt("CollectView"));
		SkillID = data.GetInt("SkillID");
		CollectRewardDia = data.GetInt("CollectRewardDia");
		Grade = data.GetInt("Grade");
		AtlasNum = data.GetInt("AtlasNum");

		// Car reads BaseSpeed, BaseCornering, BaseGear and BaseGold directly only for Fixed cars;
		// for Random ones it uses the stat table found by StatID.
		if (data.Get("CarStatsType") != null)
			this.CarStatsType = Util.Parse<CarStatsType>(data.GetString("CarStatsType"));
		if (data.Get("StatID") != null)
			StatID = data.GetInt("StatID");
	}
}
