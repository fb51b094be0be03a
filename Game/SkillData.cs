/*
 * Holds one skill table row: effect image file names, display rate, type, base trigger and
 * increase values, count and description kind. Init and Update both hand the JSON to the base
 * entity and then to setDatas. Descript builds the localized text from these values.
 */
using UnityEngine;

public class SkillData : RHEntity
{
	public string EffectCharacterIconFileName { get; protected set; }
	public string EffectFrameBGFileName { get; protected set; }
	public string EffectFrameDecoFileName1 { get; protected set; }
	public string EffectFrameDecoFileName2 { get; protected set; }
	public float ViewAnimationRate { get; protected set; }
	public SkillType SkillType { get; protected set; }
	public float SkillBaseTriggerRate { get; protected set; }
	public float SkillBaseIncreaseValue { get; protected set; }
	public int SkillBaseSkillCount { get; protected set; }
	public SkillDescType SkillDescType { get; protected set; }

	/// <summary>
	/// The format is looked up under Desc_ plus the skill type, with rates shown as percentages: a
	/// trigger rate of 0.25 fills in 25. For TriggerIncrease, TransformationBall puts a fixed 300
	/// in the second slot instead of the increase value. Other description kinds give an empty
	/// string.
	/// </summary>
	public string Descript {
		get
		{
			switch(SkillDescType)
			{
			case SkillDescType.Trigger:
							return string.Format(LangPack.Get(string.Format("Desc_{0}",SkillType)), SkillBaseTriggerRate * 100);
			case SkillDescType.Increase:
							return string.Format(LangPack.Get(string.Format("Desc_{0}",SkillType)), SkillBaseIncreaseValue * 100);
			case SkillDescType.TriggerIncrease:
				if(SkillType == SkillType.TransformationBall)
					return  string.Format(LangPack.Get(string.Format("Desc_{0}",SkillType)), SkillBaseTriggerRate * 100, 300);
				else
                 return  string.Format(LangPack.Get(string.Format("Desc_{0}",SkillType)), SkillBaseTriggerRate * 100, SkillBaseIncreaseValue * 100);
			default: return string.Empty;
			}
		}
	}

	public SkillData (JSONObject data = null) : base (null) {
		Init(data);
	}
	
	public override void Init (JSONObject data)
	{ 
		base.Init(data); 
		setDatas(data);
	}
	
	public override void Update (JSONObject data)
	{
		base.Update(data);
		setDatas(data);
	}
	
	/// <summary>
	/// A null row leaves every property as it was.
	/// </summary>
	void setDatas(JSONObject data)
	{
		if(data != null)
		{
			EffectCharacterIconFileName = data.GetString("EffectCharacterIconFileName");
			EffectFrameBGFileName = data.GetString("EffectFrameBGFileName");
			EffectFrameDecoFileName1 = data.GetString("EffectFrameDecoFileName1");
			EffectFrameDecoFileName2 = data.GetString("EffectFrameDecoFileName2");
			ViewAnimationRate = data.GetFloat("ViewAnimationRate");
			SkillType = Util.Parse<SkillType>(data.GetString("SkillType"));
			SkillBaseTriggerRate = data.GetFloat("SkillBaseTriggerRate");
			SkillBaseIncreaseValue = data.GetFloat("SkillBaseIncreaseValue");
			SkillBaseSkillCount = data.GetInt("SkillBaseSkillCount");
			SkillDescType = Util.Parse<SkillDescType>(data.GetString("SkillDescType"));
		}
	}
}
