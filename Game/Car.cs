/*
 * Builds a racing car from table data, an assigned Character and an optional graded stat table,
 * and derives from them its effective speed, cornering, gear and gold. Four constructors cover a
 * new car, a car restored from a saved dictionary, a car with a supplied character, and a car
 * whose three driving stats are fixed by the caller. All but the last two go through _set, which
 * looks up the character, team buff, skill and stat table. GetBezierRouteSpeed and
 * GetTrackFinishGold use those stats and read buffs from the car's own BuffList when it has one,
 * else from BuffManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class Car : Nullable
{
	/// <summary>
	/// Starts as Wait and changes only through SetStatus.
	/// </summary>
	CarStatus m_status = CarStatus.Wait;
	CarData m_data;
	Character m_character;
	Skill m_skill;
	TeamBuff m_teamBuff;
	/// <summary>
	/// Used instead of m_teamBuff in every scene except Game; _set clears it each time it runs.
	/// </summary>
	TeamBuff m_extraTeamBuff;
	bool m_isFixedStat;
	CarStatData m_carStatData;
	BuffList m_buffList;

	#region dynamic stat
	/// <summary>
	/// Only the four-stat constructor fills these; while m_isFixedStat is set, Speed, Cornering and
	/// Gear return them without reading data or character.
	/// </summary>
	float m_fiexdStatSpeed;
	float m_fiexdStatCornering;
	float m_fiexdStatGear;
	#endregion

	public bool isEnemy
	{
		get;
		protected set;
	}

	[HideInInspector]
	public CarStatus Status
	{
		get { return m_status; }
	}

	public CarData Data
	{
		get { return m_data; }
	}

	public Character Character
	{
		get { return m_character; }
	}

	/// <summary>
	/// Table values are percents scaled by 0.01 and summed; e.g. BaseSpeed 120 and Character.Speed
	/// 30 give 1.2 + 0.3 = 1.5.
	/// </summary>
	public float Speed
	{
		get
		{
            if (m_isFixedStat)
            {
                return m_fiexdStatSpeed;
            }

            var speed = 0f;
			if (Data != null)
			{
				speed += BaseSpeed * 0.01f;
			}
			if (Character != null)
			{
				speed += Character.Speed * 0.01f;
			}

            return speed;
        }
    }

    /// <summary>
    /// Fixed cars read the table column; Random cars read the stat table at StatGrade, or 0 without
    /// one. Data is not null-checked here, so Speed, Cornering and Gear test it before calling.
    /// </summary>
    public float BaseSpeed
    {
        get { return Data.CarStatsType == CarStatsType.Fixed ? Data.BaseSpeed : (m_carStatData == null ? 0 : m_carStatData.GetBaseSpeed(StatGrade)); }
    }

    public float Cornering
	{
		get
		{
            if (m_isFixedStat)
            {
                return m_fiexdStatCornering;
            }

            var cornering = 0f;
			if (Data != null)
			{
				cornering += BaseCornering * 0.01f;
			}
			if (Character != null)
			{
				cornering += Character.Cornering * 0.01f;
			}
            return cornering;
        }
    }

    public float BaseCornering
    {
        get { return Data.CarStatsType == CarStatsType.Fixed ? Data.BaseCornering : (m_carStatData == null ? 0 : m_carStatData.GetBaseCornering(StatGrade)); }
    }

    public float Gear
	{
		get
		{
            if (m_isFixedStat)
            {
                return m_fiexdStatGear;
            }

            var gear = 0f;
			if (Data != null)
			{
				gear += BaseGear * 0.01f;
			}
			if (Character != null)
			{
            	gear += Character.Gear * 0.01f;
			}
			return gear;
		}
	}

	public float BaseGear
	{
		get { return Data.CarStatsType == CarStatsType.Fixed ? Data.BaseGear : (m_carStatData == null ? 0 : m_carStatData.GetBaseGear(StatGrade)); }
	}

    /// <summary>
    /// Unlike the driving stats, gold is summed as whole units with no 0.01 scaling.
    /// </summary>
    public int Gold
    {
        get
        {
            var gold = 0;

            if (Data != null)
            {
                gold += BaseGold;
            }

            if (Character != null)
            {
                gold += (int)Character.Gold;
            }

            return gold;
        }
    }

    public int BaseGold
    {
        get { return Data.CarStatsType == CarStatsType.Fixed ? Data.BaseGold : (int)(m_carStatData == null ? 0 : m_carStatData.GetBaseGold(StatGrade)); }
    }

    public int SlotIndex
	{
		get;
		protected set;
	}

    public int UniqueKey
    {
        get;
        protected set;
    }

	public int SkillCount
	{
		get;
		protected set;
	}

	public bool isActiveSkill
	{
		get;
		protected set;
	}

	public bool isBooster
	{
		get;
		set;
	}

	/// <summary>
	/// Game scene uses the car's own team buff; other scenes use whatever SetExtraTeamBuff
	/// supplied.
	/// </summary>
	public TeamBuff TeamBuff 
	{
		get { return MRUser.Scene == Scene.Game ? m_teamBuff : m_extraTeamBuff; }
	}

	public bool isActiveTeamBuff
	{
		get { return TeamBuff && TeamBuff.IsActive; }
	}

	public Skill Skill
	{
		get { return m_skill; }
	}

	public bool isFixedStat
	{
		get { return m_isFixedStat; }
	}

	public int EqualsTeamCarCount
	{
		get;
		set;
	}

	public int StatGrade
	{
		get;
		protected set;
	}

	public BuffList BuffList
	{
		get { return m_buffList; }
	}

	/// <summary>
	/// StatGrade is stored before _set because _set rolls a random grade only when it is still -1.
	/// </summary>
	public Car(CarData data, int slotIndex, int statGrade = -1)
	{
		UniqueKey = MRUtil.UseUniqueKey;
		StatGrade = statGrade;
        _set(data, slotIndex, null);
    }

    /// <summary>
    /// Keys ID, SlotIndex and UniqueKey must be present and hold boxed longs, as the (int)(long)
    /// unboxing requires. If StatGrade is absent it stays 0, so _set will not roll a random grade.
    /// </summary>
    public Car(Dictionary<string, object> dict, bool isenemy = false, BuffList buffList = null, Character character = null)
	{
		isEnemy = isenemy;
        var id = (int)(long)dict["ID"];

		if (dict.ContainsKey("StatGrade"))
		{
			StatGrade = (int)(long)dict["StatGrade"];
		}

		if (character == null && dict.ContainsKey("Character"))
		{
			character = new Character((Dictionary<string, object>)dict["Character"]);
		}

		// UniqueKey and the buff list are set after _set, which does not touch them.
		_set(CarTable.GetData(id), (int)(long)dict["SlotIndex"], character);
        UniqueKey = (int)(long)dict["UniqueKey"];
        m_buffList = buffList;
    }

    /// <summary>
    /// Skips _set: the given character is kept even if null, no grade is rolled, and the car sits
    /// in slot 0 with key -1.
    /// </summary>
    public Car(CarData data, int statGrade, Character character)
    {
        m_data = data;
		m_character = character;
        UniqueKey = -1;
        StatGrade = statGrade;
        SlotIndex = 0;
		if (data)
		{
			m_teamBuff = TeamBuffManager.Instance.GetTeamBuff(data.TeamID);
			if (data.CarStatsType == CarStatsType.Random)
				m_carStatData = CarStatTable.GetData(data.StatID);
			var skillData = SkillTable.GetData(data.SkillID);
			m_skill = skillData ? new Skill(skillData) : null;
		}
	}

	/// <summary>
	/// Gold still comes from data, but StatGrade stays 0 and no stat table is loaded.
	/// </summary>
	public Car(CarData data, float speed, float cornering, float gear)
	{
		m_data = data;
		m_character = null;
		m_teamBuff = null;
		m_skill = null;
		
		m_isFixedStat = true;
		m_fiexdStatSpeed = speed;
		m_fiexdStatCornering = cornering;
		m_fiexdStatGear = gear;
	}

	/// <summary>
	/// Starts the skill only if one exists and none is running, loading SkillCount from
	/// Skill.Count.
	/// </summary>
	public bool ActiveSkill()
	{
		if (Skill && isActiveSkill == false)
		{
			isActiveSkill = true;
			SkillCount = Skill.Count;
			return true;
		}
		return false;
	}

	/// <summary>
	/// With Count 3, calls leave 2, 1, 0, and the third call ends the skill and returns true.
	/// </summary>
	public bool SkillCountDown()
	{
		SkillCount--;
		if (0 >= SkillCount)
		{
			EndSkill();
			return true;
		}
		return false;
	}

	public void EndSkill()
	{
		isActiveSkill = false;
	}

	void _set(CarData data, int slotIndex, Character character)
	{
		m_data = data;
		SlotIndex = slotIndex;

		// A car re-set with new data must not keep a team buff given for its old data.
		ClearExtraTeamBuff();

		if (data)
		{
			// A supplied character wins; otherwise the shared one for the data's CharacterID is
			// used.
			m_character = character ? character : CharacterManager.Instance.GetCharacter(data.CharacterID);
			m_teamBuff = TeamBuffManager.Instance.GetTeamBuff(data.TeamID);
			var skillData = SkillTable.GetData(data.SkillID);
			m_skill = skillData ? new Skill(skillData) : null;

			if (data.CarStatsType == CarStatsType.Random)
			{
				m_carStatData = CarStatTable.GetData(data.StatID);
				// -1 marks "no grade chosen", so a grade passed in or restored is kept.
				if (StatGrade == -1)
				{
					StatGrade = ConfigTable.GetMergeRareRandomStatGrade();
				}
			}
		}
		else
		{
			m_character = null;
			m_teamBuff = null;
			StatGrade = -1;
            m_carStatData = null;
        }
	}

	/// <summary>
	/// Replaces any character passed in with the manager's current one for this car's CharacterID.
	/// </summary>
	public void RefreshCharacter()
	{
		if (m_data)
		{
			m_character = CharacterManager.Instance.GetCharacter(m_data.CharacterID);
		}
	}

	public void SetExtraTeamBuff(TeamBuff buff)
	{
		m_extraTeamBuff = buff;
	}

	public void ClearExtraTeamBuff()
	{
		m_extraTeamBuff = null;
	}

	public void SetSlotIndex(int index)
    {
        SlotIndex = index;
    }

    public void SetStatus(CarStatus s)
	{
		m_status = s;
	}

    /// <summary>
    /// Produces exactly the keys the dictionary constructor reads; ID is 0 when there is no data.
    /// </summary>
    public Dictionary<string, object> getSaveData(bool isCharacter = false)
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("ID", Data ? Data.id : 0);
        dict.Add("SlotIndex", SlotIndex);
        dict.Add("UniqueKey", UniqueKey);
        dict.Add("StatGrade", StatGrade);
        if (isCharacter && m_character)
        {
            dict.Add("Character", m_character.getSaveData());
        }

        return dict;
    }

    /// <summary>
    /// Returns DistanceRate times (Speed + gear + motor buff), multiplied by gear, cornering,
    /// track, booster, scene and team factors.
    /// </summary>
    public float GetBezierRouteSpeed(BezierRoute route, Track track, bool ignoreSkill = false)
	{
		var corneringRate = 1.0f;
		var gear = 0.0f;
		var gearRate = 1.0f;
		var enginePercentRate = 0.0f;

		// At CornerResistance 1 or more, the gear stat and Gear buff join the speed sum and
		// cornering is left at 1.
		if (1f <= route.CornerResistance)
		{
			gear += Gear;
			var bevelGearBuff = BuffList == null ? BuffManager.Instance.GetBuff(SkillType.Gear) : BuffList.GetBuff(SkillType.Gear);
			if (bevelGearBuff)
			{
				gear += bevelGearBuff.Value;
			}

			gearRate += isActiveTeamBuff && TeamBuff.TeamData.SkillType == SkillType.TeamSpeedUpStraight ? TeamBuff.Skill.Rate : 0;
		}
		else
		{
			var bearingBuff = BuffList == null ? BuffManager.Instance.GetBuff(SkillType.Bearing) : BuffList.GetBuff(SkillType.Bearing);
			// Blends 1 with the cornering total by resistance; e.g. resistance 0.5 and Cornering
			// 0.8 give 0.5 + 0.5 × 0.8 = 0.9.
			corneringRate = (1.0f - route.CornerResistance) + (route.CornerResistance * (Cornering + (isActiveTeamBuff && TeamBuff.TeamData.SkillType == SkillType.TeamSpeedUpCornering ? TeamBuff.Skill.Rate : 0) + (bearingBuff ? bearingBuff.Value : 0)));
		}

		var engine = BuffList == null ? BuffManager.Instance.GetBuff(SkillType.Motor) : BuffList.GetBuff(SkillType.Motor);
		if (engine)
		{
			enginePercentRate = engine.Value;
		}

		var trackResistanceRate = 1.0f;
		if (track)
		{
			var trackResistancePercent = 0.0f;
            if (Skill != null && ((Skill.SkillType == SkillType.SpeedUpIceTrack && track.Data.Elemental == Elemental.Ice) || (Skill.SkillType == SkillType.SpeedUpEarthTrack && track.Data.Elemental == Elemental.Earth)))
			{
				trackResistancePercent += Skill.IncreaseRate;
			}

			Buff electricalGoodsBuff = null;
			switch (track.Data.Elemental)
			{
				case Elemental.Neutal: electricalGoodsBuff = BuffList == null ? BuffManager.Instance.GetBuff(SkillType.NeutalTrackResistance) : BuffList.GetBuff(SkillType.NeutalTrackResistance); break;
				case Elemental.Earth: electricalGoodsBuff = BuffList == null ? BuffManager.Instance.GetBuff(SkillType.OffroadTrackResistance) : BuffList.GetBuff(SkillType.OffroadTrackResistance); break;
				case Elemental.Ice: electricalGoodsBuff = BuffList == null ? BuffManager.Instance.GetBuff(SkillType.IceTrackResistance) : BuffList.GetBuff(SkillType.IceTrackResistance); break;
			}

			if (electricalGoodsBuff)
			{
				trackResistancePercent += electricalGoodsBuff.Value;
			}

			// E.g. ElementalResistance 0.3 with a matching-track skill at 0.2 gives 1 - 0.3 + 0.2
			// = 0.9.
			trackResistanceRate = 1.0f - track.Data.ElementalResistance + trackResistancePercent;
		}

		// The booster factor needs a skill, isBooster and no ignoreSkill. The factor is 2 in
		// TimeAttackGame or Pvp or while the user's speed-up is on, else 1.
		var result = route.DistanceRate * (Speed + gear + enginePercentRate) * gearRate * corneringRate * trackResistanceRate * (ignoreSkill || Skill == null || isBooster == false ? 1.0f : 1.0f + Skill.IncreaseRate) * (MRUser.Scene != Scene.TimeAttackGame && MRUser.Scene != Scene.Pvp && DH_Singleton<MRUser>.Instance.isSpeedUp() == false ? 1 : 2) * (isActiveTeamBuff && TeamBuff.TeamData.SkillType == SkillType.TeamSpeedUp ? 1.0f + TeamBuff.Skill.Rate : 1.0f);

		return result;
	}

	public int GetTrackFinishGold()
	{
		var extraRate = 1f;
		if (isActiveTeamBuff && TeamBuff && TeamBuff.TeamData.SkillType == SkillType.TeamIncreaseGold)
		{
			extraRate += TeamBuff.Skill.Rate;
		}

		// E.g. Gold 100, track 50, battery 10 and team rate 0.2 give floor(160 × 1.2) = 192, then
		// 384 under double gold.
		var gold = Gold + TrackManager.Instance.selectTrack.GoldValue;

		var batteryBuff = BuffList == null ? BuffManager.Instance.GetBuff(SkillType.Battery) : BuffList.GetBuff(SkillType.Battery);
		if (batteryBuff)
		{
			gold += (int)batteryBuff.Value;
		}

		// Flooring only happens when a gold team buff raised the rate.
		if (1 < extraRate)
			gold = Mathf.FloorToInt(gold * extraRate);

		if (DH_Singleton<MRUser>.Instance.isDoubleGoldBuff())
		{
			gold *= 2;
		}

		return gold;
	}
}
