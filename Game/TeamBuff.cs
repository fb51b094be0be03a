/*
 * Holds one team's buff: its enchant level, a value derived from the team and enchant tables, and
 * a Skill that exists only when enough of the team's cars are in play. Team data is looked up by
 * ID on first use. The value is recalculated on construction and after each enchant, and the car
 * count can be saved so a loaded buff rebuilds its skill.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamBuff : Nullable
{
    private EnchantData m_currentEnchantData = null;
    private Skill m_skill = null;
    private TeamData m_teamData = null;

    private int m_count = 0;

    public int ID { get; protected set; }
    public int EnchantLevel { get; protected set; }
    public float Value { get; protected set; }

    public bool IsMax
    {
        get
        {
            return (EnchantLevel >= Config.MAX_TEAM_BUFF_ENCHANT) ? true : false;
        }
    }

    public bool IsActive
    {
        get
        {
            return (Config.TEAMBUFF_ACTIVE_CAR_COUNT <= m_count) ? true : false;
        }
    }

    /// <summary>
    /// The cached entry is fetched again whenever its id no longer matches EnchantLevel, so it
    /// follows enchants without separate invalidation.
    /// </summary>
    public EnchantData CurrentEnchantData
    {
        get
        {
            if (m_currentEnchantData == null || m_currentEnchantData.id != this.EnchantLevel)
            {
                m_currentEnchantData = EnchantTable.GetData(this.EnchantLevel);
            }

            return m_currentEnchantData;
        }
    }

    public EnchantData NextEnchantData
    {
        get
        {
            return EnchantTable.GetData(this.EnchantLevel + 1);
        }
    }

    public Skill Skill
    {
        get { return m_skill; }
    }

    private SkillType m_skillType = SkillType.None;

    public TeamBuff(TeamData data, int enchant = 0)
    {
        m_teamData = data;

        if(data)
        {
            this.ID = data.id;
        }

        this.EnchantLevel = enchant;        

        calculateValue();
    }

    /// <summary>
    /// calculateValue runs before SetSkillData because the skill strength is built from Value.
    /// </summary>
    public TeamBuff(Dictionary<string, object> dict)
    {
        this.ID = (int)((long)dict["ID"]);
        this.EnchantLevel = (int)((long)dict["EnchantLevel"]);

        calculateValue();

        if(dict.ContainsKey("CarCount"))
        {
            SetSkillData((int)((long)dict["CarCount"]));
        }
    }

    public TeamData TeamData
    {
        get
        {
            if (m_teamData == null)
            {
                m_teamData = TeamTable.GetData(this.ID);
            }

            return m_teamData;
        }
    }

    /// <summary>
    /// Below TEAMBUFF_ACTIVE_CAR_COUNT the skill is cleared. At or above it, strength is Value plus
    /// AdditionalTeamBuffValue for each car beyond two: Value 0.1, additional 0.05 and 4 cars give
    /// 0.2. The skill type is taken from team data on the first call and kept.
    /// </summary>
    public void SetSkillData(int cnt)
    {
        m_skill = null;

        m_count = cnt;

        if (Config.TEAMBUFF_ACTIVE_CAR_COUNT <= cnt && this.TeamData)
        {
            if (m_skillType == SkillType.None)
            {
                m_skillType = this.TeamData.SkillType;
            }

            m_skill = new Skill(m_skillType, Value + this.TeamData.AdditionalTeamBuffValue * (cnt - 2), 0, 1);
        }
    }

    public Dictionary<string, object> getSaveData(bool isCount = false)
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();

        dict.Add("ID", this.ID);
        dict.Add("EnchantLevel", this.EnchantLevel);

        if(isCount)
        {
            dict.Add("CarCount", m_count);
        }

        return dict;
    }

    private void calculateValue()
    {
        // Value is the base plus the level's total enchant increase times EnchantIncrementLevel,
        // or 0 without team data. Base 0.1, total 0.04 and increment level 2 give 0.18.
        this.Value = this.TeamData ? this.TeamData.BaseTeamBuffValue + (this.CurrentEnchantData ? (this.CurrentEnchantData.TotalTeamBuffEnchantIncrease * this.TeamData.EnchantIncrementLevel) : 0) : 0;
    }

    public string GetDesc()
    {
        string desc = LangPack.Get(string.Format("{0}_desc", this.TeamData.SkillType));

        return desc;
    }

    public string GetSubDesc()
    {
       string text = string.Format(LangPack.Get("TeamBuffAdditionalDesc"), this.TeamData.AdditionalTeamBuffValue * 100);

       return text;
    }

    public int GetEnchantPrice()
    {
        // Base 100 and increment 50 at level 2 give 200. At max level, or without team data, it
        // returns -1.
        int price = (this.TeamData && EnchantLevel < Config.MAX_TEAM_BUFF_ENCHANT) ? Mathf.FloorToInt(this.TeamData.BaseEnchantPrice + this.TeamData.IncrementEnchantPrice * EnchantLevel) : -1;

        return price;
    }

    public float GetEnchantNextValue()
    {
        // Adds only the next level's own increase to the current value, or returns -1 when no
        // further level exists.
        float nextValue = this.TeamData && this.NextEnchantData && EnchantLevel < Config.MAX_TEAM_BUFF_ENCHANT ? this.Value + (this.NextEnchantData.TeamBuffEnchantIncrease * this.TeamData.EnchantIncrementLevel) : -1;

        return nextValue;
    }

    /// <summary>
    /// Raising the level recalculates Value and reports one team upgrade to quests and
    /// achievements. An existing Skill keeps its old strength until SetSkillData runs again.
    /// </summary>
    public bool OnEnchant()
    {
        if (this.TeamData && this.NextEnchantData && EnchantLevel < Config.MAX_TEAM_BUFF_ENCHANT)
        {
            EnchantLevel++;

            calculateValue();

            DH_Singleton<QuestManager>.Instance.AddQuestValue( QuestType.UpgradeTeam, 1, this.TeamData.id );
            DH_Singleton<AchievementManager>.Instance.AddAchievementValue(AchievementType.UpgradeTeam, 1, this.TeamData.id);

            Debug.Log(EnchantLevel);
            Debug.Log(Value);
            return true;
        }
        else
            return false;
    }
}
