/*
 * A skill's type, trigger rate, increase rate and count. It is built from table SkillData, from
 * explicit values, or from a dictionary in the format getSaveData writes.
 */
using UnityEngine;
using System.Collections.Generic;

public class Skill : Nullable
{
	public SkillType SkillType { get { return m_skillType; } }
	public float Rate { get; protected set; }
	public float IncreaseRate { get; protected set; }
	public int Count { get; protected set; }

	public SkillData Data { get { return m_data; } }

	private SkillType m_skillType = SkillType.None;
	private SkillData m_data;

	public Skill(SkillData data)
	{
		m_data = data;
		if (data)
		{
			m_skillType = data.SkillType;

			Rate = data.SkillBaseTriggerRate;
			IncreaseRate = data.SkillBaseIncreaseValue;
			Count = data.SkillBaseSkillCount;
		}
	}

	public Skill(SkillType type, float rate, float increase = 0.0f, int count = 1)
	{
		m_skillType = type;
		Rate = rate;
		IncreaseRate = increase;
		Count = count;
	}

	/// <summary>
	/// Rates come back from strings and fall to 0 if parsing fails, and Count arrives as a MiniJSON
	/// long. The SkillData is looked up by SkillID and is null when SkillTable has no match.
	/// </summary>
	public Skill(Dictionary<string, object> dict)
	{
		m_skillType = Util.Parse<SkillType>((string)dict["SkillType"]);
		float tmp = 0;
		float.TryParse(dict["Rate"].ToString(), out tmp);
		Rate = tmp;
		tmp = 0;
		float.TryParse(dict["IncreaseRate"].ToString(), out tmp);
		IncreaseRate = tmp;
		Count = (int)((long)dict["Count"]);
		if (dict.ContainsKey("SkillID"))
		{
			m_data = SkillTable.GetData((int)((long)dict["SkillID"]));
		}
	}

	public Dictionary<string, object> getSaveData()
	{
		var data = new Dictionary<string, object>();
		data.Add("SkillType", SkillType.ToString());
		data.Add("Rate", Rate.ToString());
		data.Add("IncreaseRate", IncreaseRate.ToString());
		data.Add("Count", Count);
		if (Data)
		{
			data.Add("SkillID", Data.id);
		}
		return data;
	}

	/// <summary>
	/// Rate is compared with Random.value in [0,1], so 0.3 triggers about 30% of the time; in
	/// TimeAttackGame it is halved to 0.15.
	/// </summary>
	public bool CheckRate()
	{
		if(MRUser.Scene == Scene.TimeAttackGame)
		{
			return (Rate * 0.5f) > Random.value;
		}
		else
		{
			return Rate > Random.value;
		}
	}
}
