/*
 * Holds the numeric values of one enchant entry, read from a JSONObject by key name into
 * properties that only this class and its subclasses can set. The constructor hands null to the
 * RHEntity base and then runs Init with the given data. Init and Update both let the base handle
 * the data first and then call setDatas, so every property is rewritten from the same JSON
 * whenever either runs. Each property is read with the getter for its own type, so character
 * prices arrive as long while track and buff values use int or float.
 */
using UnityEngine;

public class EnchantData : RHEntity
{
	/// <summary>
	/// Each Total property is read from its own key, not computed from the matching non-Total
	/// value.
	/// </summary>
	public float CharacterIncreaseSpeed { get; protected set;}
	public float CharacterIncreaseCornering { get; protected set;}
	public float CharacterIncreaseGear { get; protected set;}
	public float CharacterIncreaseGold { get; protected set;}
	public float TotalCharacterIncreaseSpeed { get; protected set;}
	public float TotalCharacterIncreaseCornering { get; protected set;}
	public float TotalCharacterIncreaseGear { get; protected set;}
	public float TotalCharacterIncreaseGold { get; protected set;}
	public long CharacterEnchantGoldPrice { get; protected set;}
	public long CharacterEnchantTeamBadgePrice { get; protected set;}
	public int TrackIncreaseGold { get; protected set;}
	public int TrackIncreaseTeamBadge { get; protected set;}
	public int TrackEnchantGoldPrice { get; protected set;}
	public int TrackEnchantTeamBadgePrice { get; protected set;}
	public float TeamBuffEnchantIncrease { get; protected set;}
	public float TotalTeamBuffEnchantIncrease { get; protected set;}
	public float OtherBuffEnchantIncrease { get; protected set;}
	public int BatteryBuffEnchantIncrease { get; protected set;}
	public float TotalOtherBuffEnchantIncrease { get; protected set;}
	public int TotalBatteryBuffEnchantIncrease { get; protected set;}
	public int OtherBuffEnchantPrice { get; protected set;}
	public int PartsBuffEnchantDiaPrice { get; protected set;}

	/// <summary>
	/// The base receives null rather than data, so the JSON reaches this object only through the
	/// Init call below.
	/// </summary>
	public EnchantData(JSONObject data = null) : base(null) {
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
		// Keys match the property names exactly, so a key renamed in the table data must be
		// renamed here too.
		CharacterIncreaseSpeed = data.GetFloat("CharacterIncreaseSpeed");
		CharacterIncreaseCornering = data.GetFloat("CharacterIncreaseCornering");
		CharacterIncreaseGear = data.GetFloat("CharacterIncreaseGear");
		CharacterIncreaseGold = data.GetFloat("CharacterIncreaseGold");
		TotalCharacterIncreaseSpeed = data.GetFloat("TotalCharacterIncreaseSpeed");
		TotalCharacterIncreaseCornering = data.GetFloat("TotalCharacterIncreaseCornering");
		TotalCharacterIncreaseGear = data.GetFloat("TotalCharacterIncreaseGear");
		TotalCharacterIncreaseGold = data.GetFloat("TotalCharacterIncreaseGold");
		CharacterEnchantGoldPrice = data.GetLong("CharacterEnchantGoldPrice");
		CharacterEnchantTeamBadgePrice = data.GetLong("CharacterEnchantTeamBadgePrice");
		TrackIncreaseGold = data.GetInt("TrackIncreaseGold");
		TrackIncreaseTeamBadge = data.GetInt("TrackIncreaseTeamBadge");
		TrackEnchantGoldPrice = data.GetInt("TrackEnchantGoldPrice");
		TrackEnchantTeamBadgePrice = data.GetInt("TrackEnchantTeamBadgePrice");
		TeamBuffEnchantIncrease = data.GetFloat("TeamBuffEnchantIncrease");
		TotalTeamBuffEnchantIncrease = data.GetFloat("TotalTeamBuffEnchantIncrease");
		OtherBuffEnchantIncrease = data.GetFloat("OtherBuffEnchantIncrease");
		BatteryBuffEnchantIncrease = data.GetInt("BatteryBuffEnchantIncrease");
		TotalOtherBuffEnchantIncrease = data.GetFloat("TotalOtherBuffEnchantIncrease");
		TotalBatteryBuffEnchantIncrease = data.GetInt("TotalBatteryBuffEnchantIncrease");
		OtherBuffEnchantPrice = data.GetInt("OtherBuffEnchantPrice");
		PartsBuffEnchantDiaPrice = data.GetInt("PartsBuffEnchantDiaPrice");
	}
}
